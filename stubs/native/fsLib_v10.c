/* Stand-in (outside code) for fsLib_v10.dll, the maker's helper library; the project calls only
 * fsUpdateLayeredWindow (per-pixel alpha windows, frmBaseLayerWnd). X11 under Mono has no layered
 * windows: the bitmap (under Mono an HBITMAP is a libgdiplus GpBitmap) is shown instead as the
 * background of an X child window laid over the window's client area, its alpha blended over
 * white. The child takes no input, so clicks reach the window itself. libX11 is reached through
 * dlopen, as Mono's WinForms loads it. */
#include "standin.h"

#define MAX_WINDOWS 64
#define ZPIXMAP 2

typedef unsigned long xid_t;
typedef int (*x_error_handler_t)(void *, void *);

typedef struct
{
    void *hwnd;
    xid_t child;
} layered_window;

static layered_window g_windows[MAX_WINDOWS];
static void *g_display;
static int g_xerror;

static void *x11(const char *name)
{
    static void *lib;
    if (!lib)
        lib = dlopen("libX11.so.6", RTLD_LAZY);
    return lib ? dlsym(lib, name) : NULL;
}

static int ignore_x_error(void *display, void *event)
{
    (void)display;
    (void)event;
    g_xerror = 1;
    return 0;
}

/* The bitmap's pixels as 0x00RRGGBB, alpha (times nAlpha / 255) blended over white; free() it. */
static uint32_t *blended_pixels(void *hBitmap, unsigned w, unsigned h, int nAlpha)
{
    typedef int (*get_pixel_t)(void *, int, int, uint32_t *);
    get_pixel_t get_pixel = (get_pixel_t)standin_gdiplus("GdipBitmapGetPixel");
    uint32_t *pixels = malloc((size_t)w * h * 4);
    unsigned x, y;
    if (!pixels || !get_pixel)
    {
        free(pixels);
        return NULL;
    }
    for (y = 0; y < h; y++)
    {
        for (x = 0; x < w; x++)
        {
            uint32_t argb = 0, out = 0;
            int shift;
            get_pixel(hBitmap, (int)x, (int)y, &argb);
            unsigned a = (argb >> 24) * (unsigned)nAlpha / 255;
            for (shift = 0; shift <= 16; shift += 8)
            {
                unsigned c = (argb >> shift) & 0xFF;
                out |= ((c * a + 255 * (255 - a)) / 255) << shift;
            }
            pixels[y * w + x] = out;
        }
    }
    return pixels;
}

void fsUpdateLayeredWindow(void *hWnd, void *hBitmap, int32_t nAlpha)
{
    typedef int (*get_size_t)(void *, unsigned *);
    get_size_t get_width = (get_size_t)standin_gdiplus("GdipGetImageWidth");
    get_size_t get_height = (get_size_t)standin_gdiplus("GdipGetImageHeight");
    void *(*open_display)(const char *) = x11("XOpenDisplay");
    x_error_handler_t (*set_error_handler)(x_error_handler_t) = x11("XSetErrorHandler");
    int (*default_screen)(void *) = x11("XDefaultScreen");
    void *(*default_visual)(void *, int) = x11("XDefaultVisual");
    int (*default_depth)(void *, int) = x11("XDefaultDepth");
    xid_t (*create_window)(void *, xid_t, int, int, unsigned, unsigned, unsigned, unsigned long, unsigned long) = x11("XCreateSimpleWindow");
    xid_t (*create_pixmap)(void *, xid_t, unsigned, unsigned, unsigned) = x11("XCreatePixmap");
    void *(*create_gc)(void *, xid_t, unsigned long, void *) = x11("XCreateGC");
    void *(*create_image)(void *, void *, unsigned, int, int, char *, unsigned, unsigned, int, int) = x11("XCreateImage");
    int (*put_image)(void *, xid_t, void *, void *, int, int, int, int, unsigned, unsigned) = x11("XPutImage");
    int (*set_bg_pixmap)(void *, xid_t, xid_t) = x11("XSetWindowBackgroundPixmap");
    int (*resize_window)(void *, xid_t, unsigned, unsigned) = x11("XResizeWindow");
    int (*map_window)(void *, xid_t) = x11("XMapWindow");
    int (*clear_window)(void *, xid_t) = x11("XClearWindow");
    int (*free_pixmap)(void *, xid_t) = x11("XFreePixmap");
    int (*free_gc)(void *, void *) = x11("XFreeGC");
    int (*x_free)(void *) = x11("XFree");
    int (*x_sync)(void *, int) = x11("XSync");
    layered_window *lw = NULL;
    unsigned w = 0, h = 0;
    uint32_t *pixels;
    x_error_handler_t old_handler;
    int screen, depth, i;
    xid_t pixmap;
    void *gc, *image;

    if (!hWnd || !hBitmap || !get_width || !get_height || !open_display || !set_error_handler || !x_sync)
        return;
    get_width(hBitmap, &w);
    get_height(hBitmap, &h);
    if (w == 0 || h == 0)
        return;
    if (!g_display)
        g_display = open_display(NULL);
    if (!g_display)
        return;
    for (i = 0; i < MAX_WINDOWS && !lw; i++)
    {
        if (g_windows[i].hwnd == hWnd)
            lw = &g_windows[i];
    }
    for (i = 0; i < MAX_WINDOWS && !lw; i++)
    {
        if (g_windows[i].hwnd == NULL)
            lw = &g_windows[i];
    }
    pixels = blended_pixels(hBitmap, w, h, nAlpha);
    if (!lw || !pixels)
    {
        free(pixels);
        return;
    }

    /* Errors (a window gone meanwhile) are only noted, and the process's handler is put back. */
    x_sync(g_display, 0);
    g_xerror = 0;
    old_handler = set_error_handler(ignore_x_error);
    screen = default_screen(g_display);
    depth = default_depth(g_display, screen);
    if (lw->hwnd != hWnd || lw->child == 0)
    {
        lw->hwnd = hWnd;
        lw->child = create_window(g_display, (xid_t)hWnd, 0, 0, w, h, 0, 0, 0xFFFFFF);
    }
    resize_window(g_display, lw->child, w, h);
    pixmap = create_pixmap(g_display, lw->child, w, h, (unsigned)depth);
    gc = create_gc(g_display, pixmap, 0, NULL);
    image = create_image(g_display, default_visual(g_display, screen), (unsigned)depth, ZPIXMAP, 0, (char *)pixels, w, h, 32, (int)w * 4);
    if (image)
    {
        put_image(g_display, pixmap, gc, image, 0, 0, 0, 0, w, h);
        x_free(image);
    }
    set_bg_pixmap(g_display, lw->child, pixmap);
    free_pixmap(g_display, pixmap);
    free_gc(g_display, gc);
    map_window(g_display, lw->child);
    clear_window(g_display, lw->child);
    x_sync(g_display, 0);
    set_error_handler(old_handler);
    if (g_xerror)
    {
        lw->hwnd = NULL;
        lw->child = 0;
    }
    free(pixels);
}
