/* Helpers shared by the native stand-ins in this folder (not a stand-in itself): UTF-16 strings
 * as Mono passes CharSet.Unicode strings, shell quoting for popen, Debian's ffmpeg/ffprobe, the
 * media of a project (project.fsp) and drawing into an HDC (under Mono an HDC is libgdiplus's
 * GpGraphics, reached through the libgdiplus the process has loaded). */
#ifndef STANDIN_H
#define STANDIN_H

#define _GNU_SOURCE
#include <stdint.h>
#include <stdlib.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <dlfcn.h>
#include <dirent.h>
#include <unistd.h>

#define STANDIN_FFMPEG "/usr/bin/ffmpeg"
#define STANDIN_FFPROBE "/usr/bin/ffprobe"

/* A UTF-16 string (0-ended) as a new UTF-8 string; free() it. */
static inline char *standin_utf8(const uint16_t *s)
{
    size_t n = 0, o = 0, i;
    char *out;
    if (!s)
        return strdup("");
    while (s[n])
        n++;
    out = malloc(n * 3 + 1);
    for (i = 0; i < n; i++)
    {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[i + 1] - 0xDC00);
            i++;
        }
        if (c < 0x80)
            out[o++] = (char)c;
        else if (c < 0x800)
        {
            out[o++] = (char)(0xC0 | (c >> 6));
            out[o++] = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            out[o++] = (char)(0xE0 | (c >> 12));
            out[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[o++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            out[o++] = (char)(0xF0 | (c >> 18));
            out[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
            out[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[o++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[o] = 0;
    return out;
}

/* s between single quotes for the shell; free() it. */
static inline char *standin_quote(const char *s)
{
    size_t n = strlen(s), i, o = 0;
    char *out = malloc(n * 4 + 3);
    out[o++] = '\'';
    for (i = 0; i < n; i++)
    {
        if (s[i] == '\'')
        {
            memcpy(out + o, "'\\''", 4);
            o += 4;
        }
        else
            out[o++] = s[i];
    }
    out[o++] = '\'';
    out[o] = 0;
    return out;
}

/* Milliseconds as seconds for ffmpeg ("12.345"), independent of the locale. */
static inline void standin_sec(char *buf, size_t size, long ms)
{
    if (ms < 0)
        ms = 0;
    snprintf(buf, size, "%ld.%03ld", ms / 1000, ms % 1000);
}

static inline int standin_file_exists(const char *path)
{
    return access(path, R_OK) == 0;
}

/* Duration of a media file in ms through ffprobe; 0 when unknown. */
static inline long standin_duration_ms(const char *path)
{
    char *q = standin_quote(path);
    size_t len = strlen(q) + 200;
    char *cmd = malloc(len);
    double sec = 0;
    FILE *p;
    snprintf(cmd, len, STANDIN_FFPROBE " -v error -show_entries format=duration -of default=noprint_wrappers=1:nokey=1 %s 2>/dev/null", q);
    p = popen(cmd, "r");
    if (p)
    {
        char line[64] = "";
        if (fgets(line, sizeof line, p))
        {
            /* strtod follows the locale; the digits are read by hand. */
            long whole = 0, frac = 0, scale = 1;
            char *c = line;
            while (*c >= '0' && *c <= '9')
                whole = whole * 10 + (*c++ - '0');
            if (*c == '.')
            {
                c++;
                while (*c >= '0' && *c <= '9' && scale < 1000000)
                {
                    frac = frac * 10 + (*c++ - '0');
                    scale *= 10;
                }
            }
            sec = whole + (double)frac / scale;
        }
        pclose(p);
    }
    free(cmd);
    free(q);
    return (long)(sec * 1000 + 0.5);
}

/* One media file of a project: source positions [src, src_end) are its times from 0 on. */
typedef struct
{
    char *path;
    long src;
    long src_end;
} standin_piece;

static int standin_cmp_str(const void *a, const void *b)
{
    return strcmp(*(char *const *)a, *(char *const *)b);
}

/* The media of a project: the Fs###.mp4 files that project.fsp names, in that order (else those
 * in its folder, sorted), one after the other on the source timeline. Returns their number;
 * free with standin_free_pieces. */
static inline int standin_project_pieces(const char *fsp, standin_piece **out)
{
    char dir[4096];
    char **names = NULL;
    int count = 0, i;
    long pos = 0;
    const char *slash = strrchr(fsp, '/');
    FILE *f;
    if (slash)
        snprintf(dir, sizeof dir, "%.*s", (int)(slash - fsp), fsp);
    else
        snprintf(dir, sizeof dir, ".");
    f = fopen(fsp, "rb");
    if (f)
    {
        char *text;
        long size;
        fseek(f, 0, SEEK_END);
        size = ftell(f);
        fseek(f, 0, SEEK_SET);
        text = malloc(size + 1);
        size = (long)fread(text, 1, size, f);
        text[size] = 0;
        fclose(f);
        for (char *c = text; (c = strstr(c, "Fs")) != NULL; c += 2)
        {
            char *d = c + 2, name[64], path[4200];
            int dup = 0;
            while (*d >= '0' && *d <= '9')
                d++;
            if (d == c + 2 || strncmp(d, ".mp4", 4) != 0 || d + 4 - c >= (long)sizeof name)
                continue;
            snprintf(name, sizeof name, "%.*s", (int)(d + 4 - c), c);
            snprintf(path, sizeof path, "%s/%s", dir, name);
            for (i = 0; i < count; i++)
                dup |= strcmp(names[i], name) == 0;
            if (dup || !standin_file_exists(path))
                continue;
            names = realloc(names, sizeof(char *) * (count + 1));
            names[count++] = strdup(name);
        }
        free(text);
    }
    if (count == 0)
    {
        DIR *d = opendir(dir);
        struct dirent *e;
        while (d && (e = readdir(d)) != NULL)
        {
            size_t n = strlen(e->d_name);
            if (strncmp(e->d_name, "Fs", 2) == 0 && n > 4 && strcmp(e->d_name + n - 4, ".mp4") == 0)
            {
                names = realloc(names, sizeof(char *) * (count + 1));
                names[count++] = strdup(e->d_name);
            }
        }
        if (d)
            closedir(d);
        if (count > 1)
            qsort(names, count, sizeof(char *), standin_cmp_str);
    }
    *out = count ? calloc(count, sizeof(standin_piece)) : NULL;
    for (i = 0; i < count; i++)
    {
        size_t len = strlen(dir) + strlen(names[i]) + 2;
        (*out)[i].path = malloc(len);
        snprintf((*out)[i].path, len, "%s/%s", dir, names[i]);
        (*out)[i].src = pos;
        pos += standin_duration_ms((*out)[i].path);
        (*out)[i].src_end = pos;
        free(names[i]);
    }
    free(names);
    return count;
}

static inline void standin_free_pieces(standin_piece *pieces, int count)
{
    int i;
    for (i = 0; i < count; i++)
        free(pieces[i].path);
    free(pieces);
}

static inline int standin_is_fsp(const char *path)
{
    size_t n = strlen(path);
    return n >= 4 && strcasecmp(path + n - 4, ".fsp") == 0;
}

/* libgdiplus, as loaded by Mono's System.Drawing; NULL when it is not there. */
static inline void *standin_gdiplus(const char *name)
{
    static void *lib;
    if (!lib)
        lib = dlopen("libgdiplus.so.0", RTLD_LAZY | RTLD_NOLOAD);
    if (!lib)
        lib = dlopen("libgdiplus.so", RTLD_LAZY | RTLD_NOLOAD);
    return lib ? dlsym(lib, name) : NULL;
}

/* Fills a rectangle (ARGB colour) on an HDC. The Graphics that gave out the HDC refuses drawing
 * until it is released, so the drawing goes through a Graphics made from the HDC, as
 * Graphics.FromHdc does. */
static inline void standin_fill_rect(void *hdc, uint32_t argb, int x, int y, int w, int h)
{
    typedef int (*from_hdc_t)(void *, void **);
    typedef int (*delete_graphics_t)(void *);
    typedef int (*create_fill_t)(uint32_t, void **);
    typedef int (*fill_rect_t)(void *, void *, int, int, int, int);
    typedef int (*delete_brush_t)(void *);
    from_hdc_t from_hdc = (from_hdc_t)standin_gdiplus("GdipCreateFromHDC");
    delete_graphics_t delete_graphics = (delete_graphics_t)standin_gdiplus("GdipDeleteGraphics");
    create_fill_t create_fill = (create_fill_t)standin_gdiplus("GdipCreateSolidFill");
    fill_rect_t fill_rect = (fill_rect_t)standin_gdiplus("GdipFillRectangleI");
    delete_brush_t delete_brush = (delete_brush_t)standin_gdiplus("GdipDeleteBrush");
    void *graphics = NULL, *brush = NULL;
    if (!hdc || !from_hdc || !delete_graphics || !create_fill || !fill_rect || !delete_brush || w <= 0 || h <= 0)
        return;
    if (from_hdc(hdc, &graphics) != 0 || !graphics)
        return;
    if (create_fill(argb, &brush) == 0 && brush)
    {
        fill_rect(graphics, brush, x, y, w, h);
        delete_brush(brush);
    }
    delete_graphics(graphics);
}

#endif
