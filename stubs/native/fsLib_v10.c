/* Stand-in (outside code) for fsLib_v10.dll, the maker's helper library; the project calls only
 * fsUpdateLayeredWindow (per-pixel alpha windows, frmBaseLayerWnd). X11 under Mono has no layered
 * windows, so nothing is shown: the stand-in keeps, per window, the alpha and the size of the
 * bitmap it was last given (under Mono an HBITMAP is a libgdiplus GpBitmap). */
#include "standin.h"

#define MAX_WINDOWS 64

typedef struct
{
    void *hwnd;
    int alpha;
    unsigned width;
    unsigned height;
} layered_window;

static layered_window g_windows[MAX_WINDOWS];

void fsUpdateLayeredWindow(void *hWnd, void *hBitmap, int32_t nAlpha)
{
    typedef int (*get_size_t)(void *, unsigned *);
    get_size_t get_width = (get_size_t)standin_gdiplus("GdipGetImageWidth");
    get_size_t get_height = (get_size_t)standin_gdiplus("GdipGetImageHeight");
    layered_window *w = NULL;
    int i;
    for (i = 0; i < MAX_WINDOWS && !w; i++)
    {
        if (g_windows[i].hwnd == hWnd)
            w = &g_windows[i];
    }
    for (i = 0; i < MAX_WINDOWS && !w; i++)
    {
        if (g_windows[i].hwnd == NULL)
            w = &g_windows[i];
    }
    if (!w || !hWnd)
        return;
    w->hwnd = hWnd;
    w->alpha = nAlpha;
    w->width = 0;
    w->height = 0;
    if (hBitmap && get_width && get_height)
    {
        get_width(hBitmap, &w->width);
        get_height(hBitmap, &w->height);
    }
}
