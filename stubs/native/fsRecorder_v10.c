/* Stand-in (outside code) for fsRecorder_v10.dll, the maker's screen and microphone recorder (a
 * device). It records nothing: between ScreenRecorder_InitRecordScreen and ReleaseScreenRecorder
 * it only counts the time, and on release writes, through ffmpeg, a recording of that length to
 * the path it was given: a black picture of the screen area's size and, when the microphone or
 * the system sound is on, silence. */
#include "standin.h"
#include <time.h>

typedef struct
{
    int initialized;
    char *path;
    int width;
    int height;
    int bitrate;
    float fps;
    int audio;
    char *mic_name;
    int keyframe_interval;
    struct timespec start;
} screen_recorder;

void *CreateScreenRecorder(void)
{
    return calloc(1, sizeof(screen_recorder));
}

void ScreenRecorder_InitRecordScreen(void *pScreenRecorder, const uint16_t *strRecordPath, int nScreenLeft, int nScreenTop,
    int nScreenWidth, int nScreenHeight, int nBitrate, float fFps, int bEnableMic, int bEnableSystemAudio,
    const uint16_t *strMicDeviceName, int nKeyframeInterval)
{
    screen_recorder *r = pScreenRecorder;
    (void)nScreenLeft;
    (void)nScreenTop;
    if (!r)
        return;
    free(r->path);
    free(r->mic_name);
    r->path = standin_utf8(strRecordPath);
    r->mic_name = standin_utf8(strMicDeviceName);
    /* H.264 wants even sizes. */
    r->width = nScreenWidth > 1 ? nScreenWidth & ~1 : 2;
    r->height = nScreenHeight > 1 ? nScreenHeight & ~1 : 2;
    r->bitrate = nBitrate;
    r->fps = fFps > 0 ? fFps : 10;
    r->audio = bEnableMic || bEnableSystemAudio;
    r->keyframe_interval = nKeyframeInterval;
    clock_gettime(CLOCK_MONOTONIC, &r->start);
    r->initialized = 1;
}

int ScreenRecorder_IsInitFinished(void *pScreenRecorder)
{
    screen_recorder *r = pScreenRecorder;
    return r ? r->initialized : 0;
}

void ReleaseScreenRecorder(void *pScreenRecorder)
{
    screen_recorder *r = pScreenRecorder;
    if (!r)
        return;
    if (r->initialized && r->path[0])
    {
        struct timespec now;
        long ms;
        char sec[32], *q = standin_quote(r->path), *cmd;
        size_t len = strlen(q) + 512;
        int fps = (int)(r->fps + 0.5f);
        clock_gettime(CLOCK_MONOTONIC, &now);
        ms = (now.tv_sec - r->start.tv_sec) * 1000L + (now.tv_nsec - r->start.tv_nsec) / 1000000L;
        standin_sec(sec, sizeof sec, ms > 0 ? ms : 1);
        cmd = malloc(len);
        snprintf(cmd, len,
            STANDIN_FFMPEG " -nostdin -y -v error -f lavfi -i color=black:s=%dx%d:r=%d%s -t %s"
            " -c:v libx264 -pix_fmt yuv420p -b:v %d -g %d%s -f mp4 %s >/dev/null 2>&1",
            r->width, r->height, fps > 0 ? fps : 1,
            r->audio ? " -f lavfi -i anullsrc=r=44100:cl=mono" : "", sec,
            r->bitrate > 0 ? r->bitrate : 76800, r->keyframe_interval > 0 ? r->keyframe_interval * (fps > 0 ? fps : 1) : 250,
            r->audio ? " -c:a aac" : "", q);
        if (system(cmd) != 0)
            fprintf(stderr, "fsRecorder stand-in: ffmpeg could not write %s\n", r->path);
        free(cmd);
        free(q);
    }
    free(r->path);
    free(r->mic_name);
    free(r);
}
