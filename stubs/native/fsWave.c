/* Stand-in (outside code) for fsWave.dll, the maker's wave renderer behind Editor.CFsWaveDraw.
 * It keeps what it is given (the project file, the window to notify, the wave XML with its
 * segments and volume segments, the visible range) and draws plainly: a grey centre line across
 * the given area, where the real renderer drew the project's sound wave. */
#include "standin.h"

typedef struct
{
    char *fs_path;
    void *hwnd_notify;
    char *xml;
    int visible_begin;
    int visible_end;
} wave_draw;

void *CreateWaveDraw(const uint16_t *strFsPath, void *hWndNotify)
{
    wave_draw *w = calloc(1, sizeof(wave_draw));
    w->fs_path = standin_utf8(strFsPath);
    w->hwnd_notify = hWndNotify;
    w->xml = strdup("");
    return w;
}

void ReleaseWaveDraw(void *pThis)
{
    wave_draw *w = pThis;
    if (!w)
        return;
    free(w->fs_path);
    free(w->xml);
    free(w);
}

void WaveDrawLoadXmlFromBuff(void *pThis, const uint16_t *strBuff)
{
    wave_draw *w = pThis;
    if (!w)
        return;
    free(w->xml);
    w->xml = standin_utf8(strBuff);
}

static void draw_line(void *hdc, int left, int top, int right, int bottom)
{
    standin_fill_rect(hdc, 0xFF808080u, left, top + (bottom - top) / 2, right - left, 1);
}

void WaveDrawDrawWave(void *pThis, void *hdc, int nBeginLeft, int nBeginTop, int nBeginRight, int nBeginBottom)
{
    if (!pThis)
        return;
    draw_line(hdc, nBeginLeft, nBeginTop, nBeginRight, nBeginBottom);
}

void WaveDrawSetVisibleRange(void *pThis, int nVisibleBegin, int nVisibleEnd)
{
    wave_draw *w = pThis;
    if (!w)
        return;
    w->visible_begin = nVisibleBegin;
    w->visible_end = nVisibleEnd;
}

void WaveDrawDrawVisibleWave(void *pThis, void *hdc, int nBeginLeft, int nBeginTop, int nBeginRight, int nBeginBottom)
{
    wave_draw *w = pThis;
    if (!w || w->visible_begin >= w->visible_end)
        return;
    draw_line(hdc, nBeginLeft, nBeginTop, nBeginRight, nBeginBottom);
}

/* The media changed: the wave information read so far is dropped. */
void WaveDrawResetWaveInfo(void *pThis)
{
    wave_draw *w = pThis;
    if (!w)
        return;
    free(w->xml);
    w->xml = strdup("");
}
