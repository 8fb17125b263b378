/* Stand-in for the camera library videoInputDLL (007 VideoInput.cs, 002 and 013 count devices).
   It has one camera, giving a colour-bar test pattern, and one microphone, giving silence.
   Recordings go to the file the caller names, in this stand-in's own format, which its playback
   calls read back:
     "VISTUB1" and a zero byte, then int32 width, height, bytes per pixel (3 camera, 4 frames
     handed in by the caller, 0 sound only), then records of double seconds from the start,
     int32 byte count and the frame run-length coded (a count byte, then one pixel); a record
     with count 0 ends the file and gives its duration.
   Rows are kept bottom-up as the callers hand them; flip=true returns them top-down.
   Device index: camera 0; sound alone is addressed after the cameras (1). Built as
   libvideoInputDLL.so. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

enum { OFF, PREVIEW, CAPTURE, WRITER, AUDIO, PLAY };
#define SLOTS 4
#define AUDIO_BYTES (4410 * 4) /* 0.1 s of 16-bit stereo at 44.1 kHz */

typedef struct {
    int mode, width, height, fps, audio, bpp, ready, shown, frames, running;
    double start, last, position, run_start, duration;
    uint8_t *frame;   /* bottom-up rows, bpp bytes a pixel: camera picture or decoded file frame */
    uint8_t *pixels;  /* what GetPixels hands out: 24-bit rows padded to 4 bytes */
    FILE *file;
    long *offsets;
    double *stamps;
} slot;

typedef struct { slot s[SLOTS]; uint8_t silence[AUDIO_BYTES]; double last_audio; } vi;

static double now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec + t.tv_nsec / 1e9;
}

static slot *get(vi *v, int id) { return v && id >= 0 && id < SLOTS ? &v->s[id] : NULL; }

void iMemCopy(void *src, void *dst, int size) { memmove(dst, src, size); }

vi *VI_Create(void)
{
    vi *v = calloc(1, sizeof *v);
    for (int i = 0; i < SLOTS; i++) { v->s[i].width = 640; v->s[i].height = 480; v->s[i].fps = 20; v->s[i].audio = -1; }
    return v;
}

int VI_GetCameraCount(vi *v) { return 1; }
int VI_GetAudioCount(vi *v) { return 1; }
const char *VI_GetCameraName(vi *v, int id) { return id == 0 ? "Test pattern camera" : NULL; }
const char *VI_GetAudioName(vi *v, int id) { return id == 0 ? "Silent microphone" : NULL; }

static void write_record(slot *s, const uint8_t *data, int size)
{
    double t = now() - s->start;
    int32_t n = 0;
    long at = ftell(s->file);
    fwrite(&t, sizeof t, 1, s->file);
    fwrite(&n, sizeof n, 1, s->file);
    for (int i = 0; i < size; ) {
        int run = 1;
        while (run < 255 && i + run * s->bpp < size && !memcmp(data + i, data + i + run * s->bpp, s->bpp)) run++;
        fputc(run, s->file);
        fwrite(data + i, 1, s->bpp, s->file);
        n += 1 + s->bpp;
        i += run * s->bpp;
    }
    long end = ftell(s->file);
    fseek(s->file, at + sizeof t, SEEK_SET);
    fwrite(&n, sizeof n, 1, s->file);
    fseek(s->file, end, SEEK_SET);
}

void VI_Stop(vi *v, int id)
{
    slot *s = get(v, id);
    if (s == NULL) return;
    if (s->file && s->mode != PLAY) write_record(s, NULL, 0);
    if (s->file) fclose(s->file);
    free(s->frame); free(s->pixels); free(s->offsets); free(s->stamps);
    int w = s->width, h = s->height, fps = s->fps;
    memset(s, 0, sizeof *s);
    s->width = w; s->height = h; s->fps = fps; s->audio = -1;
}

void VI_Release(vi *v)
{
    for (int i = 0; i < SLOTS; i++) VI_Stop(v, i);
    free(v);
}

/* The callers name files the Windows way; '\\' is taken as the folder separator. */
static FILE *open_path(const char *name, const char *mode)
{
    char path[4096];
    snprintf(path, sizeof path, "%s", name);
    for (char *c = path; *c; c++) if (*c == '\\') *c = '/';
    return fopen(path, mode);
}

static int open_file(slot *s, const char *name, int bpp)
{
    s->file = open_path(name, "wb");
    if (s->file == NULL) return 0;
    int32_t header[3] = { s->width, s->height, bpp };
    fwrite("VISTUB1", 8, 1, s->file);
    fwrite(header, sizeof header, 1, s->file);
    s->bpp = bpp;
    return 1;
}

/* Eight colour bars over the top three quarters, a grey ramp below (rows kept bottom-up). */
static void test_pattern(slot *s)
{
    static const uint8_t bars[8][3] = { {255,255,255}, {0,255,255}, {255,255,0}, {0,255,0},
                                        {255,0,255}, {0,0,255}, {255,0,0}, {0,0,0} }; /* B,G,R */
    for (int y = 0; y < s->height; y++)
        for (int x = 0; x < s->width; x++) {
            uint8_t *p = s->frame + ((size_t)y * s->width + x) * 3;
            if (y < s->height / 4) memset(p, x * 255 / s->width, 3);
            else memcpy(p, bars[x * 8 / s->width], 3);
        }
}

static int start_camera(vi *v, int cam, int audio, int width, int height, int mode, const char *file)
{
    slot *s = get(v, cam);
    if (s == NULL || cam != 0 || audio < -1 || audio > 0) return 0;
    VI_Stop(v, cam);
    if (width > 0 && height > 0) { s->width = width; s->height = height; }
    s->frame = malloc((size_t)s->width * s->height * 3);
    s->pixels = malloc((size_t)((s->width * 3 + 3) & ~3) * s->height);
    test_pattern(s);
    s->bpp = 3;
    if (file && !open_file(s, file, 3)) { VI_Stop(v, cam); return 0; }
    s->mode = mode; s->audio = audio; s->start = now(); s->last = 0;
    return 1;
}

int VI_StartPreviewA(vi *v, int cam, int audio) { return start_camera(v, cam, audio, 0, 0, PREVIEW, NULL); }
int VI_StartPreviewB(vi *v, int cam, int audio, int w, int h) { return start_camera(v, cam, audio, w, h, PREVIEW, NULL); }
int VI_StartCaptureToFileA(vi *v, int cam, int audio, const char *file) { return start_camera(v, cam, audio, 0, 0, CAPTURE, file); }
int VI_StartCaptureToFileB(vi *v, int cam, int audio, const char *file, int w, int h) { return start_camera(v, cam, audio, w, h, CAPTURE, file); }

int VI_StartBmpToFile(vi *v, int id, int audio, const char *file, int w, int h, int fps, int quality)
{
    slot *s = get(v, id);
    if (s == NULL || w <= 0 || h <= 0 || audio < -1 || audio > 0) return 0;
    VI_Stop(v, id);
    s->width = w; s->height = h; s->fps = fps;
    if (!open_file(s, file, 4)) return 0;
    s->frame = calloc((size_t)w * h, 4);
    s->mode = WRITER; s->audio = audio; s->start = now();
    return 1;
}

int VI_GetBmpToFile_Width(vi *v, int id) { slot *s = get(v, id); return s && s->mode == WRITER ? s->width : 0; }
int VI_GetBmpToFile_Height(vi *v, int id) { slot *s = get(v, id); return s && s->mode == WRITER ? s->height : 0; }
int VI_GetBmpToFile_BufferSize(vi *v, int id) { slot *s = get(v, id); return s && s->mode == WRITER ? s->width * s->height * 4 : 0; }
uint8_t *VI_GetBmpToFile_Buffer(vi *v, int id) { slot *s = get(v, id); return s && s->mode == WRITER ? s->frame : NULL; }
int VI_GetBmpToFile_DataReady(vi *v, int id) { slot *s = get(v, id); return s && s->ready; }

/* The frame handed in is written at once, so the buffer is free again on return. */
void VI_SetBmpToFile_DataReady(vi *v, int id)
{
    slot *s = get(v, id);
    if (s == NULL || s->mode != WRITER) return;
    s->ready = 1;
    write_record(s, s->frame, s->width * s->height * 4);
    s->ready = 0;
}

static int start_sound(vi *v, int id, int audio, const char *file)
{
    slot *s = get(v, id);
    if (s == NULL || audio != 0) return 0;
    VI_Stop(v, id);
    if (file && !open_file(s, file, 0)) return 0;
    s->mode = AUDIO; s->audio = audio; s->start = now();
    return 1;
}

int VI_StartAudioToFile(vi *v, int id, int audio, const char *file) { return start_sound(v, id, audio, file); }
int VI_StartAudioPreview(vi *v, int id, int audio) { return start_sound(v, id, audio, NULL); }

int VI_StartPlayFromFile(vi *v, int id, const char *name)
{
    slot *s = get(v, id);
    char magic[8];
    int32_t header[3], n;
    double t;
    if (s == NULL) return 0;
    VI_Stop(v, id);
    FILE *f = open_path(name, "rb");
    if (f == NULL) return 0;
    if (fread(magic, 8, 1, f) != 1 || memcmp(magic, "VISTUB1", 8) || fread(header, sizeof header, 1, f) != 1
        || header[2] < 0 || header[2] > 4 || (header[2] && (header[0] <= 0 || header[1] <= 0))) { fclose(f); return 0; }
    s->file = f;
    s->bpp = header[2];
    if (s->bpp) { s->width = header[0]; s->height = header[1]; }
    while (fread(&t, sizeof t, 1, f) == 1 && fread(&n, sizeof n, 1, f) == 1) {
        s->duration = t;
        if (n == 0) break;
        s->offsets = realloc(s->offsets, (s->frames + 1) * sizeof(long));
        s->stamps = realloc(s->stamps, (s->frames + 1) * sizeof(double));
        s->offsets[s->frames] = ftell(f);
        s->stamps[s->frames++] = t;
        fseek(f, n, SEEK_CUR);
    }
    if (s->bpp) {
        s->frame = calloc((size_t)s->width * s->height, s->bpp);
        s->pixels = calloc((size_t)((s->width * 3 + 3) & ~3), s->height);
    }
    s->mode = PLAY; s->shown = -1; s->running = 1; s->run_start = now();
    return 1;
}

int VI_StartAudioFromFile(vi *v, int id, const char *name) { return VI_StartPlayFromFile(v, id, name); }

double VI_MediaPosition(vi *v, int id)
{
    slot *s = get(v, id);
    if (s == NULL || s->mode != PLAY) return 0;
    double p = s->position + (s->running ? now() - s->run_start : 0);
    return p < s->duration ? p : s->duration;
}
double VI_MediaDuration(vi *v, int id) { slot *s = get(v, id); return s && s->mode == PLAY ? s->duration : 0; }

int VI_RunMedia(vi *v, int id)
{
    slot *s = get(v, id);
    if (s == NULL || s->mode != PLAY) return 0;
    if (!s->running) { s->running = 1; s->run_start = now(); }
    return 1;
}
int VI_PauseMedia(vi *v, int id)
{
    slot *s = get(v, id);
    if (s == NULL || s->mode != PLAY) return 0;
    s->position = VI_MediaPosition(v, id);
    s->running = 0;
    return 1;
}
int VI_StopMedia(vi *v, int id)
{
    if (!VI_PauseMedia(v, id)) return 0;
    v->s[id].position = 0;
    return 1;
}
int VI_MediaSeek(vi *v, int id, double position)
{
    slot *s = get(v, id);
    if (s == NULL || s->mode != PLAY) return 0;
    s->position = position < 0 ? 0 : position > s->duration ? s->duration : position;
    s->run_start = now();
    return 1;
}

void VI_ShowSettingsWindow(vi *v, int id) {}
void VI_SetIdealFramerate(vi *v, int id, int rate) { slot *s = get(v, id); if (s && rate > 0) s->fps = rate; }
int VI_GetWidth(vi *v, int id) { slot *s = get(v, id); return s && (id == 0 || s->mode == PLAY) ? s->width : 0; }
int VI_GetHeight(vi *v, int id) { slot *s = get(v, id); return s && (id == 0 || s->mode == PLAY) ? s->height : 0; }
int VI_GetSize(vi *v, int id) { return VI_GetWidth(v, id) * VI_GetHeight(v, id) * 3; }

/* Camera: a new frame at the frame rate (recorded when capturing). Playback: the frame at the
   play position, read from the file when it changes. */
int VI_IsNewFrame(vi *v, int id)
{
    slot *s = get(v, id);
    if (s == NULL) return 0;
    if (s->mode == PREVIEW || s->mode == CAPTURE) {
        double t = now();
        if (t - s->last < 1.0 / s->fps) return 0;
        s->last = t;
        if (s->mode == CAPTURE) write_record(s, s->frame, s->width * s->height * 3);
        return 1;
    }
    if (s->mode != PLAY || s->frames == 0 || s->bpp == 0) return 0;
    double p = VI_MediaPosition(v, id);
    int i = 0;
    while (i + 1 < s->frames && s->stamps[i + 1] <= p) i++;
    if (i == s->shown) return 0;
    size_t size = (size_t)s->width * s->height * s->bpp;
    fseek(s->file, s->offsets[i], SEEK_SET);
    for (size_t at = 0; at < size; ) {
        int run = fgetc(s->file);
        uint8_t pixel[4];
        if (run <= 0 || fread(pixel, s->bpp, 1, s->file) != 1) break;
        for (; run > 0 && at < size; run--, at += s->bpp) memcpy(s->frame + at, pixel, s->bpp);
    }
    s->shown = i;
    return 1;
}

static uint8_t *pixels(vi *v, int id, int flip, int rgb)
{
    slot *s = get(v, id);
    if (s == NULL || s->frame == NULL || s->pixels == NULL) return NULL;
    int stride = (s->width * 3 + 3) & ~3;
    for (int y = 0; y < s->height; y++) {
        const uint8_t *from = s->frame + (size_t)(flip ? s->height - 1 - y : y) * s->width * s->bpp;
        uint8_t *to = s->pixels + (size_t)y * stride;
        for (int x = 0; x < s->width; x++, from += s->bpp, to += 3) {
            to[0] = from[rgb ? 2 : 0]; to[1] = from[1]; to[2] = from[rgb ? 0 : 2];
        }
    }
    return s->pixels;
}
uint8_t *VI_GetPixelsBGR(vi *v, int id, int flip) { return pixels(v, id, flip, 0); }
uint8_t *VI_GetPixelsRGB(vi *v, int id, int flip) { return pixels(v, id, flip, 1); }

/* Sound: silence every 0.1 s while any device of this object takes sound. */
static int hearing(vi *v)
{
    for (int i = 0; i < SLOTS; i++)
        if (v->s[i].mode != OFF && v->s[i].mode != PLAY && v->s[i].audio == 0) return 1;
    return 0;
}
int VI_IsNewAudioFrame(vi *v, int id)
{
    double t = now();
    if (v == NULL || !hearing(v) || t - v->last_audio < 0.1) return 0;
    v->last_audio = t;
    return 1;
}
uint8_t *VI_GetAudio(vi *v, int id) { return v ? v->silence : NULL; }
int VI_GetAudioSize(vi *v, int id) { return AUDIO_BYTES; }
