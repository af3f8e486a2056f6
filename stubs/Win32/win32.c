/* Stand-in for the Windows API functions the program calls (user32, kernel32, gdi32), for running under Mono on Linux.
   BelsaTra.exe.config maps user32.dll, kernel32.dll and gdi32.dll to this library.
   Clipboard: what is put on it is kept per format in memory and, when CLIPBOARD_STANDIN_DIR names a folder, written
   there one file per format, named after the format (CF_UNICODETEXT, CF_BITMAP as a .bmp image, or the registered name).
   Global memory: malloc-backed handles. GDI: memory DCs and bitmaps of 32-bit pixels; BitBlt from a DC of Mono's
   System.Drawing reads the bitmap selected into it through libgdiplus; DeleteDC and DeleteObject free them.
   SendMessage: no window messages here, returns 0. */
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define GMEM_MAGIC 0x474d454dU
#define DC_MAGIC 0x44435f5fU
#define BMP_MAGIC 0x424d505fU
#define CF_BITMAP 2
#define CF_UNICODETEXT 13

typedef struct { uint32_t magic; size_t size; unsigned char data[]; } gmem;
typedef struct { uint32_t magic; void *selected; } memdc;
typedef struct { uint32_t magic; int width, height; uint32_t pixels[]; } bitmap;
typedef struct { unsigned format; unsigned char *data; size_t size; } clip_entry;
typedef struct { void *dc, *obj; } foreign_selection;

static clip_entry clip[64];
static int clip_count;
static char *format_names[256];
static int format_count;
static foreign_selection foreign[64];

static int is(void *p, uint32_t magic) { return p && *(uint32_t *)p == magic; }

/* ---- kernel32: global memory ---- */
void *GlobalAlloc(unsigned flags, unsigned bytes)
{
    gmem *m = calloc(1, sizeof(gmem) + bytes);
    (void)flags;
    m->magic = GMEM_MAGIC;
    m->size = bytes;
    return m;
}
void *GlobalLock(void *h) { return is(h, GMEM_MAGIC) ? ((gmem *)h)->data : NULL; }
int GlobalUnlock(void *h) { (void)h; return 1; }

/* ---- user32 ---- */
intptr_t SendMessage(void *hwnd, int msg, int wparam, int lparam) { (void)hwnd; (void)msg; (void)wparam; (void)lparam; return 0; }
intptr_t SendMessageW(void *hwnd, int msg, int wparam, int lparam) { return SendMessage(hwnd, msg, wparam, lparam); }

unsigned RegisterClipboardFormatA(const char *name)
{
    for (int i = 0; i < format_count; i++)
        if (strcasecmp(format_names[i], name) == 0) return 0xC000 + i;
    if (format_count == 256) return 0;
    format_names[format_count] = strdup(name);
    return 0xC000 + format_count++;
}

static void format_file(unsigned format, char *path, size_t len)
{
    const char *dir = getenv("CLIPBOARD_STANDIN_DIR");
    if (!dir || !*dir) { path[0] = 0; return; }
    if (format == CF_BITMAP) snprintf(path, len, "%s/CF_BITMAP", dir);
    else if (format == CF_UNICODETEXT) snprintf(path, len, "%s/CF_UNICODETEXT", dir);
    else if (format >= 0xC000 && format < 0xC000U + format_count) snprintf(path, len, "%s/%s", dir, format_names[format - 0xC000]);
    else snprintf(path, len, "%s/%u", dir, format);
}

int OpenClipboard(void *owner) { (void)owner; return 1; }
int CloseClipboard(void) { return 1; }

int EmptyClipboard(void)
{
    char path[4096];
    for (int i = 0; i < clip_count; i++)
    {
        format_file(clip[i].format, path, sizeof path);
        if (path[0]) remove(path);
        free(clip[i].data);
    }
    clip_count = 0;
    return 1;
}

/* A bitmap becomes a 32-bit top-down BMP file image. */
static unsigned char *bitmap_file(bitmap *b, size_t *size)
{
    size_t pixels = (size_t)b->width * b->height * 4;
    unsigned char *f = calloc(1, 54 + pixels);
    uint32_t v;
    int32_t h = -b->height;
    f[0] = 'B'; f[1] = 'M';
    v = 54 + pixels; memcpy(f + 2, &v, 4);
    v = 54; memcpy(f + 10, &v, 4);
    v = 40; memcpy(f + 14, &v, 4);
    memcpy(f + 18, &b->width, 4);
    memcpy(f + 22, &h, 4);
    f[26] = 1; f[28] = 32;
    v = pixels; memcpy(f + 34, &v, 4);
    memcpy(f + 54, b->pixels, pixels);
    *size = 54 + pixels;
    return f;
}

void *SetClipboardData(unsigned format, void *h)
{
    clip_entry *e = NULL;
    char path[4096];
    for (int i = 0; i < clip_count; i++)
        if (clip[i].format == format) { e = &clip[i]; free(e->data); }
    if (!e)
    {
        if (clip_count == 64) return NULL;
        e = &clip[clip_count++];
    }
    e->format = format;
    if (is(h, BMP_MAGIC)) e->data = bitmap_file(h, &e->size);
    else if (is(h, GMEM_MAGIC))
    {
        e->size = ((gmem *)h)->size;
        e->data = malloc(e->size ? e->size : 1);
        memcpy(e->data, ((gmem *)h)->data, e->size);
    }
    else { e->size = 0; e->data = NULL; }
    format_file(format, path, sizeof path);
    if (path[0])
    {
        FILE *f = fopen(path, "wb");
        if (f) { fwrite(e->data ? (void *)e->data : (void *)"", 1, e->size, f); fclose(f); }
    }
    return h;
}

/* ---- gdi32 ---- */
void *CreateCompatibleDC(void *hdc)
{
    memdc *dc = calloc(1, sizeof(memdc));
    (void)hdc;
    dc->magic = DC_MAGIC;
    return dc;
}

void *CreateCompatibleBitmap(void *hdc, int width, int height)
{
    bitmap *b;
    (void)hdc;
    if (width < 0) width = 0;
    if (height < 0) height = 0;
    b = calloc(1, sizeof(bitmap) + (size_t)width * height * 4);
    b->magic = BMP_MAGIC;
    b->width = width;
    b->height = height;
    return b;
}

void *SelectObject(void *hdc, void *obj)
{
    void *old = NULL;
    int i;
    if (is(hdc, DC_MAGIC)) { old = ((memdc *)hdc)->selected; ((memdc *)hdc)->selected = obj; return old; }
    for (i = 0; i < 64 && foreign[i].dc && foreign[i].dc != hdc; i++) ;
    if (i == 64) i = 63;
    old = foreign[i].obj;
    foreign[i].dc = hdc;
    foreign[i].obj = obj;
    return old;
}

/* Bitmaps of Mono's System.Drawing (its GetHbitmap) are libgdiplus images: they are read and freed through it. */
static void *gdiplus(const char *symbol)
{
    const char *names[] = { "libgdiplus.so.0", "libgdiplus.so" };
    for (int i = 0; i < 2; i++)
    {
        void *lib = dlopen(names[i], RTLD_LAZY | RTLD_NOLOAD);
        if (!lib) lib = dlopen(names[i], RTLD_LAZY);
        if (lib) return dlsym(lib, symbol);
    }
    return NULL;
}

static int gdiplus_pixel(void *image, int x, int y, uint32_t *argb)
{
    static int (*get_pixel)(void *, int, int, uint32_t *);
    static int looked;
    if (!looked)
    {
        looked = 1;
        get_pixel = (int (*)(void *, int, int, uint32_t *))gdiplus("GdipBitmapGetPixel");
    }
    return get_pixel && get_pixel(image, x, y, argb) == 0;
}

int DeleteDC(void *hdc)
{
    if (!is(hdc, DC_MAGIC)) return 0;
    ((memdc *)hdc)->magic = 0;
    free(hdc);
    return 1;
}

int DeleteObject(void *obj)
{
    int (*dispose)(void *);
    if (!obj) return 0;
    for (int i = 0; i < 64 && foreign[i].dc; i++)
        if (foreign[i].obj == obj) foreign[i].obj = NULL;
    if (is(obj, BMP_MAGIC)) { ((bitmap *)obj)->magic = 0; free(obj); return 1; }
    dispose = (int (*)(void *))gdiplus("GdipDisposeImage");
    return dispose && dispose(obj) == 0;
}

int BitBlt(void *dest, int x, int y, int width, int height, void *src, int sx, int sy, unsigned rop)
{
    bitmap *d, *s = NULL;
    void *foreign_obj = NULL;
    (void)rop;
    if (!is(dest, DC_MAGIC) || !is(((memdc *)dest)->selected, BMP_MAGIC)) return 0;
    d = ((memdc *)dest)->selected;
    if (is(src, DC_MAGIC)) s = is(((memdc *)src)->selected, BMP_MAGIC) ? ((memdc *)src)->selected : NULL;
    else
        for (int i = 0; i < 64 && foreign[i].dc; i++)
            if (foreign[i].dc == src) foreign_obj = foreign[i].obj;
    for (int j = 0; j < height; j++)
        for (int i = 0; i < width; i++)
        {
            int dx = x + i, dy = y + j, px = sx + i, py = sy + j;
            uint32_t argb = 0xFFFFFFFFU;
            if (dx < 0 || dy < 0 || dx >= d->width || dy >= d->height) continue;
            if (s) { if (px >= 0 && py >= 0 && px < s->width && py < s->height) argb = s->pixels[py * s->width + px]; }
            else if (foreign_obj && !gdiplus_pixel(foreign_obj, px, py, &argb)) { argb = 0xFFFFFFFFU; foreign_obj = NULL; }
            d->pixels[dy * d->width + dx] = argb;
        }
    return 1;
}
