/* The suite's native text-file and global-configuration library, called through DllImport as
 * "TorreRa" (005 Common, 012 TextBoxEditingControl) and "LimestoneInternational" (012, 014); the
 * build makes libTorreRa.so and libLimestoneInternational.so from this one file.
 * Text crosses to the callers as UTF-16 (uint16_t: wchar_t is 4 bytes here). Encodings take the
 * values of Common.TEXTENCODING; ANSI is Windows-1252. Buffer sizes the callers pass are in bytes,
 * like the sizes given to CTextFile_Malloc, so no caller's buffer can be overrun.
 * The cipher of the session-encryption flag is not known and none is invented: files are written
 * plain and CTextFile_Encrypted reports false. */
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

enum { TE_INVALID = -1, TE_ANSI = 0, TE_UNI16_BE = 1, TE_UNI16_LE = 2, TE_UTF_8 = 3 };

/* Windows-1252 at 0x80..0x9F; 0 where it defines nothing (the byte then stands for itself). */
static const uint16_t cp1252[32] = {
    0x20AC, 0, 0x201A, 0x0192, 0x201E, 0x2026, 0x2020, 0x2021, 0x02C6, 0x2030, 0x0160, 0x2039, 0x0152, 0, 0x017D, 0,
    0, 0x2018, 0x2019, 0x201C, 0x201D, 0x2022, 0x2013, 0x2014, 0x02DC, 0x2122, 0x0161, 0x203A, 0x0153, 0, 0x017E, 0x0178};

/* One object for reader and writer, as CTextFile_IsOpen/GetEncoding take either. */
typedef struct {
    int encoding, open;
    FILE *out;      /* writer */
    uint16_t *text; /* reader: the whole file as UTF-16 */
    size_t len, pos;
} CTextFile;

static size_t wlen(const uint16_t *s) { size_t n = 0; if (s) while (s[n]) n++; return n; }

/* UTF-16 to bytes in an encoding; o holds at least 3 * n bytes. */
static size_t encode(const uint16_t *s, size_t n, int enc, unsigned char *o)
{
    size_t k = 0;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (enc == TE_UNI16_LE) { o[k++] = c & 0xFF; o[k++] = c >> 8; }
        else if (enc == TE_UNI16_BE) { o[k++] = c >> 8; o[k++] = c & 0xFF; }
        else if (enc == TE_ANSI) {
            int b = (c < 0x80 || (c >= 0xA0 && c < 0x100)) ? (int)c : '?';
            for (int j = 0; j < 32 && c >= 0x80; j++)
                if (cp1252[j] ? cp1252[j] == c : c == 0x80u + j) b = 0x80 + j;
            o[k++] = b;
        } else {
            if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
                c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
            if (c < 0x80) o[k++] = c;
            else if (c < 0x800) { o[k++] = 0xC0 | c >> 6; o[k++] = 0x80 | (c & 0x3F); }
            else if (c < 0x10000) { o[k++] = 0xE0 | c >> 12; o[k++] = 0x80 | (c >> 6 & 0x3F); o[k++] = 0x80 | (c & 0x3F); }
            else { o[k++] = 0xF0 | c >> 18; o[k++] = 0x80 | (c >> 12 & 0x3F); o[k++] = 0x80 | (c >> 6 & 0x3F); o[k++] = 0x80 | (c & 0x3F); }
        }
    }
    return k;
}

/* Bytes in an encoding to UTF-16; w holds at least n units. */
static size_t decode(const unsigned char *b, size_t n, int enc, uint16_t *w)
{
    size_t k = 0, i = 0;
    while (i < n) {
        uint32_t c = b[i];
        if (enc == TE_UNI16_LE || enc == TE_UNI16_BE) {
            if (i + 1 >= n) break;
            w[k++] = enc == TE_UNI16_LE ? (b[i] | b[i + 1] << 8) : (b[i] << 8 | b[i + 1]);
            i += 2;
        } else if (enc == TE_ANSI || c < 0x80) {
            w[k++] = (c >= 0x80 && c < 0xA0 && cp1252[c - 0x80]) ? cp1252[c - 0x80] : c;
            i++;
        } else {
            int extra = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0, ok = extra > 0;
            uint32_t u = c & (0x3F >> extra);
            for (int j = 1; ok && j <= extra; j++) {
                if (i + j >= n || (b[i + j] & 0xC0) != 0x80) ok = 0;
                else u = u << 6 | (b[i + j] & 0x3F);
            }
            if (!ok || u > 0x10FFFF) { w[k++] = 0xFFFD; i++; continue; }
            if (u >= 0x10000) { w[k++] = 0xD800 + ((u - 0x10000) >> 10); w[k++] = 0xDC00 + ((u - 0x10000) & 0x3FF); }
            else w[k++] = u;
            i += extra + 1;
        }
    }
    return k;
}

static char *utf8(const uint16_t *s)
{
    size_t n = wlen(s);
    char *p = s ? malloc(3 * n + 1) : NULL;
    if (p) p[encode(s, n, TE_UTF_8, (unsigned char *)p)] = 0;
    return p;
}

/* A caller's path as a file name; the callers build Windows paths, so '\' becomes '/'. */
static char *path_utf8(const uint16_t *s)
{
    char *p = utf8(s);
    for (char *q = p; q && *q; q++) if (*q == '\\') *q = '/';
    return p;
}

void *CTextFile_Malloc(int32_t nBuffSize) { return calloc(nBuffSize > 0 ? nBuffSize : 1, 1); }
void CTextFile_Free(void *p) { free(p); }
uint8_t CTextFile_IsOpen(CTextFile *f) { return f && f->open; }
int32_t CTextFile_GetEncoding(CTextFile *f) { return f ? f->encoding : TE_INVALID; }
uint8_t CTextFile_Encrypted(CTextFile *f) { (void)f; return 0; }

/* Always gives an object (NULL only without memory): a file that cannot be read is not open. */
void *CTextFileRead_Create(const uint16_t *fileName)
{
    CTextFile *f = calloc(1, sizeof *f);
    char *p = path_utf8(fileName);
    FILE *in = p ? fopen(p, "rb") : NULL;
    free(p);
    if (f) f->encoding = TE_INVALID;
    if (f && in && fseek(in, 0, SEEK_END) == 0) {
        long n = ftell(in);
        unsigned char *b = n >= 0 ? malloc(n + 1) : NULL;
        rewind(in);
        if (b && fread(b, 1, n, in) == (size_t)n && (f->text = malloc((n + 1) * sizeof(uint16_t)))) {
            size_t skip = 0;
            if (n >= 2 && b[0] == 0xFF && b[1] == 0xFE) f->encoding = TE_UNI16_LE, skip = 2;
            else if (n >= 2 && b[0] == 0xFE && b[1] == 0xFF) f->encoding = TE_UNI16_BE, skip = 2;
            else if (n >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) f->encoding = TE_UTF_8, skip = 3;
            else f->encoding = TE_ANSI;
            f->len = decode(b + skip, n - skip, f->encoding, f->text);
            f->open = 1;
        }
        free(b);
    }
    if (in) fclose(in);
    return f;
}

/* The next line without its end (CR LF, LF or CR) into buffer, or NULL at the end of the file.
 * A line longer than the buffer goes on in the next call. */
uint16_t *CTextFileRead_ReadLine(CTextFile *f, uint16_t *buffer, int32_t nBuffSize)
{
    size_t max = nBuffSize > 0 ? (size_t)nBuffSize / sizeof(uint16_t) : 0, k = 0;
    if (!f || !f->open || f->pos >= f->len || !buffer || max < 1) return NULL;
    while (f->pos < f->len && k + 1 < max && f->text[f->pos] != '\r' && f->text[f->pos] != '\n')
        buffer[k++] = f->text[f->pos++];
    buffer[k] = 0;
    if (f->pos < f->len && f->text[f->pos] == '\r') f->pos++;
    if (f->pos < f->len && f->text[f->pos] == '\n') f->pos++;
    return buffer;
}

uint8_t CTextFileRead_Eof(CTextFile *f) { return !f || !f->open || f->pos >= f->len; }

static void text_close(CTextFile *f)
{
    if (!f) return;
    if (f->out) fclose(f->out);
    free(f->text);
    f->out = NULL, f->text = NULL, f->len = f->pos = 0, f->open = 0;
}

void CTextFileRead_Close(CTextFile *f) { text_close(f); }
void CTextFileRead_Release(CTextFile *f) { text_close(f); free(f); }

/* NULL when the file cannot be made (the callers then throw) or the encoding is unknown. UTF-16
 * and UTF-8 files start with their byte order mark, so the reader knows them again. */
void *CTextFileWrite_Create(const uint16_t *fileName, int32_t encoding, uint8_t bUseCryptography)
{
    static const unsigned char bom[4][3] = {{0}, {0xFE, 0xFF}, {0xFF, 0xFE}, {0xEF, 0xBB, 0xBF}};
    static const size_t bomlen[4] = {0, 2, 2, 3};
    (void)bUseCryptography; /* written plain: the cipher is not known */
    if (encoding < TE_ANSI || encoding > TE_UTF_8) return NULL;
    char *p = path_utf8(fileName);
    FILE *out = p ? fopen(p, "wb") : NULL;
    CTextFile *f = out ? calloc(1, sizeof *f) : NULL;
    free(p);
    if (!f) { if (out) fclose(out); return NULL; }
    f->encoding = encoding, f->out = out, f->open = 1;
    fwrite(bom[encoding], 1, bomlen[encoding], out);
    return f;
}

static void text_put(CTextFile *f, const uint16_t *s, size_t n)
{
    unsigned char *b = (f && f->out && s) ? malloc(3 * n + 1) : NULL;
    if (b) fwrite(b, 1, encode(s, n, f->encoding, b), f->out);
    free(b);
}

void CTextFileWrite_Write(CTextFile *f, const uint16_t *sData) { text_put(f, sData, wlen(sData)); }
void CTextFileWrite_WriteEndl(CTextFile *f) { static const uint16_t crlf[2] = {'\r', '\n'}; text_put(f, crlf, 2); }
void CTextFileWrite_Close(CTextFile *f) { text_close(f); }
void CTextFileWrite_Release(CTextFile *f) { text_close(f); free(f); }

/* The configuration folder UtilitiesLibrary.Utilities names: "My PolygraphPro/Configuration" in
 * the home folder (Mono's documents folder), made when missing. */
const char *LS_GLOBAL_GetConfigurationDirectory(void)
{
    static char dir[4096];
    const char *home = getenv("HOME");
    struct passwd *pw;
    if (!home && (pw = getpwuid(getuid()))) home = pw->pw_dir;
    snprintf(dir, sizeof dir, "%s/My PolygraphPro", home ? home : "");
    mkdir(dir, 0777);
    strncat(dir, "/Configuration", sizeof dir - strlen(dir) - 1);
    mkdir(dir, 0777);
    return dir;
}

/* The global configuration, kept as UTF-8 key=value lines in LTGlobalConfig.ini there. */
typedef struct {
    char *folder, *voice;
    int rate, ttsEnable, encryption;
} LTConfig;

static FILE *config_file(const char *mode)
{
    char path[4200];
    snprintf(path, sizeof path, "%s/LTGlobalConfig.ini", LS_GLOBAL_GetConfigurationDirectory());
    return fopen(path, mode);
}

static void config_load(LTConfig *c)
{
    char line[8192];
    FILE *in = config_file("r");
    while (in && fgets(line, sizeof line, in)) {
        char *v = strchr(line, '=');
        if (!v) continue;
        *v++ = 0;
        v[strcspn(v, "\r\n")] = 0;
        if (!strcmp(line, "UserDefinedExaminationsFolder")) free(c->folder), c->folder = strdup(v);
        else if (!strcmp(line, "TextToSpeechVoice")) free(c->voice), c->voice = strdup(v);
        else if (!strcmp(line, "TextToSpeechRate")) c->rate = atoi(v);
        else if (!strcmp(line, "TextToSpeechEnable")) c->ttsEnable = atoi(v) != 0;
        else if (!strcmp(line, "EnableSessionEncryption")) c->encryption = atoi(v) != 0;
    }
    if (in) fclose(in);
}

void LTConfigSaveConfiguration(LTConfig *c)
{
    FILE *out = c ? config_file("w") : NULL;
    if (!out) return;
    fprintf(out, "EnableSessionEncryption=%d\nUserDefinedExaminationsFolder=%s\nTextToSpeechVoice=%s\n"
                 "TextToSpeechRate=%d\nTextToSpeechEnable=%d\n",
            c->encryption, c->folder ? c->folder : "", c->voice ? c->voice : "", c->rate, c->ttsEnable);
    fclose(out);
}

void *LTConfig_Create(void)
{
    LTConfig *c = calloc(1, sizeof *c);
    if (c) config_load(c);
    return c;
}

void LTConfig_Release(LTConfig *c)
{
    if (c) free(c->folder), free(c->voice), free(c);
}

/* A value into the caller's buffer (size in bytes) as UTF-16. */
static uint16_t *config_get(LTConfig *c, const char *v, uint16_t *buffer, int32_t nBuffSize)
{
    size_t max = nBuffSize > 0 ? (size_t)nBuffSize / sizeof(uint16_t) : 0, n = v ? strlen(v) : 0;
    uint16_t *w = c && buffer && max > 0 ? malloc((n + 1) * sizeof *w) : NULL;
    if (!w) return NULL;
    size_t k = decode((const unsigned char *)(v ? v : ""), n, TE_UTF_8, w);
    if (k > max - 1) k = max - 1;
    memcpy(buffer, w, k * sizeof *w);
    buffer[k] = 0;
    free(w);
    return buffer;
}

/* Setters take the file as it stands, change one value and write it back at once: the 005 and
 * 014 callers have no SaveConfiguration, and a setting lasts beyond their instance. */
static void config_set(LTConfig *c, char **field, const uint16_t *s, int *num, int value)
{
    if (!c) return;
    config_load(c);
    if (field) free(*field), *field = utf8(s);
    if (num) *num = value;
    LTConfigSaveConfiguration(c);
}

uint8_t LTConfigGetEnableSessionEncryption(LTConfig *c) { return c && c->encryption; }
uint16_t *LTConfigGetUserDefinedExaminationsFolder(LTConfig *c, uint16_t *buffer, int32_t nBuffSize) { return config_get(c, c ? c->folder : NULL, buffer, nBuffSize); }
void LTConfigSetUserDefinedExaminationsFolder(LTConfig *c, const uint16_t *folderPath) { config_set(c, c ? &c->folder : NULL, folderPath, NULL, 0); }
uint16_t *LTConfigGetTextToSpeechVoice(LTConfig *c, uint16_t *buffer, int32_t nBuffSize) { return config_get(c, c ? c->voice : NULL, buffer, nBuffSize); }
void LTConfigSetTextToSpeechVoice(LTConfig *c, const uint16_t *sVoice) { config_set(c, c ? &c->voice : NULL, sVoice, NULL, 0); }
int32_t LTConfigGetTextToSpeechRate(LTConfig *c) { return c ? c->rate : 0; }
void LTConfigSetTextToSpeechRate(LTConfig *c, int32_t rate) { config_set(c, NULL, NULL, c ? &c->rate : NULL, rate); }
uint8_t LTConfigGetTextToSpeechEnable(LTConfig *c) { return c && c->ttsEnable; }
void LTConfigSetTextToSpeechEnable(LTConfig *c, int32_t bValue) { config_set(c, NULL, NULL, c ? &c->ttsEnable : NULL, bValue != 0); }
