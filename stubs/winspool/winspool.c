/* Stand-in for the Windows winspool.drv default-printer calls of 009 PrintingModule: they read
   and set the CUPS default printer (lpstat -d, lpoptions -d), the one Mono's PrinterSettings
   starts from. Names pass as UTF-8 (CharSet.Auto under Mono); failures set the Windows error
   codes the caller reads through GetLastWin32Error. Built as libwinspool.drv.so. */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122

int GetDefaultPrinter(char *buffer, int *size)
{
    char line[512], name[256] = "";
    FILE *p = popen("LC_ALL=C lpstat -d 2>/dev/null", "r");
    if (p == NULL) { errno = ERROR_FILE_NOT_FOUND; return 0; }
    while (fgets(line, sizeof line, p))
        if (strncmp(line, "system default destination: ", 28) == 0)
            sscanf(line + 28, "%255s", name);
    pclose(p);
    if (name[0] == 0) { errno = ERROR_FILE_NOT_FOUND; return 0; }
    int needed = (int)strlen(name) + 1;
    if (buffer == NULL || *size < needed) {
        *size = needed;
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    strcpy(buffer, name);
    *size = needed;
    return 1;
}

int SetDefaultPrinter(const char *name)
{
    char command[512];
    if (name == NULL || name[0] == 0 || strpbrk(name, "'\\/ #") || strlen(name) > 255) {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    snprintf(command, sizeof command, "lpoptions -d '%s' >/dev/null 2>&1", name);
    if (system(command) != 0) { errno = ERROR_INVALID_PARAMETER; return 0; }
    return 1;
}
