/* Stand-in for the Windows kernel32 named file mappings that 005 CSharedMemory.BindMemory calls
   (CreateFileMapping on the paging file, MapViewOfFile of the whole mapping): a POSIX shared
   memory object of the same name, so every process that binds the name shares the region.
   As on Windows, the region starts zeroed when no process holds it: each process keeps a shared
   lock on it, and the first one in clears it. Built as libKernel32.so (DllImport("Kernel32")). */
#include <fcntl.h>
#include <stdint.h>
#include <stdlib.h>
#include <sys/file.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <unistd.h>

typedef struct { int fd; size_t size; } mapping;

void *CreateFileMapping(intptr_t hFile, void *attributes, uint32_t protect,
                        uint32_t sizeHigh, uint32_t sizeLow, const char *name)
{
    char path[256] = "/";
    size_t size = ((size_t)sizeHigh << 32) | sizeLow;
    int i;
    for (i = 0; name[i] && i < 250; i++)
        path[i + 1] = name[i] == '/' || name[i] == '\\' ? '_' : name[i];
    path[i + 1] = 0;
    int fd = shm_open(path, O_RDWR | O_CREAT, 0600);
    if (fd < 0) return NULL;
    if (flock(fd, LOCK_EX | LOCK_NB) == 0) /* nobody holds it: start from zero */
        ftruncate(fd, 0);
    flock(fd, LOCK_SH);
    struct stat st;
    if (fstat(fd, &st) == 0 && (size_t)st.st_size > size) size = st.st_size;
    if (ftruncate(fd, size) != 0) { close(fd); return NULL; }
    mapping *m = malloc(sizeof *m);
    m->fd = fd;
    m->size = size;
    return m;
}

void *MapViewOfFile(mapping *m, uint32_t access, uint32_t offsetHigh, uint32_t offsetLow, size_t bytes)
{
    if (m == NULL) return NULL;
    off_t offset = ((off_t)offsetHigh << 32) | offsetLow;
    void *p = mmap(NULL, bytes ? bytes : m->size - offset, PROT_READ | PROT_WRITE, MAP_SHARED, m->fd, offset);
    return p == MAP_FAILED ? NULL : p;
}
