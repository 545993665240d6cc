/* Stand-in (outside code) for fsAdvEditEx.dll, the maker's audio/video helper of the advanced
 * editor. Each entry point hands its work to Debian's ffmpeg:
 *   fsWaveSampling / fsGetWaveSamplingProgress: the peaks of the sound of a source file (or of
 *     a project's media, for project.fsp) over a time range, read through popen;
 *   GenerateFreezeFrameVideo: a video showing one frame of a file for a given time;
 *   advFs2Wav: a WAV of a stretch of the play list: each FS_AudioSegment takes its part from one
 *     of the listed source files at its volume; stretches without a file stay silent. */
#include "standin.h"

/* Must match PowerCam.FS_AudioSegment (sequential, in the order it declares its fields). */
typedef struct
{
    uint32_t pos;
    uint32_t posEnd;
    int32_t fileIndex;
    uint32_t srcPos;
    uint32_t srcPosEnd;
    int32_t volPercent;
} FS_AudioSegment;

#define SAMPLING_RATE 8000
#define WAV_RATE 44100
#define WAV_CHANNELS 1

static volatile int g_sampling_progress;

/* ffmpeg decoding [media_ms, media_ms + len_ms) of file to raw 16-bit samples on its output. */
static FILE *open_pcm(const char *file, long media_ms, long len_ms, int rate, int channels, int vol_percent)
{
    char from[32], len[32], *q = standin_quote(file), *cmd;
    size_t size = strlen(q) + 400;
    FILE *p;
    standin_sec(from, sizeof from, media_ms);
    standin_sec(len, sizeof len, len_ms);
    cmd = malloc(size);
    snprintf(cmd, size, STANDIN_FFMPEG " -nostdin -v error -ss %s -t %s -i %s -vn -af volume=%d/100 -ac %d -ar %d -f s16le - 2>/dev/null",
        from, len, q, vol_percent, channels, rate);
    p = popen(cmd, "r");
    free(cmd);
    free(q);
    return p;
}

/* A part of a source to decode: source positions [src, src_end) at media time media. */
typedef struct
{
    const char *file;
    long src;
    long src_end;
    long media;
} chunk;

/* The parts of [from, to) of a source: of its media files for a project.fsp, else of the file
 * itself. Returns their number (-1 when a file is missing); free(*out). */
static int source_chunks(const char *file, long from, long to, standin_piece *pieces, int piece_count, chunk **out)
{
    int n = 0, i;
    *out = NULL;
    if (!standin_is_fsp(file))
    {
        if (!standin_file_exists(file))
            return -1;
        *out = malloc(sizeof(chunk));
        (*out)[0].file = file;
        (*out)[0].src = from;
        (*out)[0].src_end = to;
        (*out)[0].media = from;
        return 1;
    }
    if (piece_count <= 0)
        return -1;
    *out = malloc(sizeof(chunk) * piece_count);
    for (i = 0; i < piece_count; i++)
    {
        long a = from > pieces[i].src ? from : pieces[i].src;
        long b = to < pieces[i].src_end ? to : pieces[i].src_end;
        if (a >= b)
            continue;
        (*out)[n].file = pieces[i].path;
        (*out)[n].src = a;
        (*out)[n].src_end = b;
        (*out)[n].media = a - pieces[i].src;
        n++;
    }
    return n;
}

int fsWaveSampling(const uint16_t *strFs, int16_t *samples, int nStartTime, int nEndTime, int nSampleNum, int bIsFs)
{
    char *file = standin_utf8(strFs);
    standin_piece *pieces = NULL;
    int piece_count = 0, chunk_count, i, failed = 0;
    long total = (long)(nEndTime - nStartTime) * SAMPLING_RATE / 1000;
    chunk *chunks;
    (void)bIsFs;
    g_sampling_progress = 0;
    if (nSampleNum > 0)
        memset(samples, 0, sizeof(int16_t) * nSampleNum);
    if (standin_is_fsp(file))
        piece_count = standin_project_pieces(file, &pieces);
    chunk_count = source_chunks(file, nStartTime, nEndTime, pieces, piece_count, &chunks);
    if (chunk_count < 0 || nSampleNum <= 0 || total <= 0)
        failed = chunk_count < 0;
    else
    {
        for (i = 0; i < chunk_count; i++)
        {
            /* Sample k of the range (from nStartTime on) goes to bucket k * nSampleNum / total,
             * which keeps its largest magnitude. */
            long k = (chunks[i].src - nStartTime) * SAMPLING_RATE / 1000;
            long k_end = (chunks[i].src_end - nStartTime) * SAMPLING_RATE / 1000;
            FILE *p = open_pcm(chunks[i].file, chunks[i].media, chunks[i].src_end - chunks[i].src, SAMPLING_RATE, 1, 100);
            int16_t buf[4096];
            size_t got;
            while (p && k < k_end && (got = fread(buf, sizeof(int16_t), sizeof buf / sizeof buf[0], p)) > 0)
            {
                size_t j;
                for (j = 0; j < got && k < k_end; j++, k++)
                {
                    long bucket = k * nSampleNum / total;
                    int v = buf[j] < 0 ? -(int)buf[j] : buf[j];
                    if (v > 32767)
                        v = 32767;
                    if (bucket < nSampleNum && v > samples[bucket])
                        samples[bucket] = (int16_t)v;
                }
            }
            if (p)
                pclose(p);
            g_sampling_progress = (i + 1) * 99 / chunk_count;
        }
    }
    g_sampling_progress = failed ? -1 : 100;
    free(chunks);
    standin_free_pieces(pieces, piece_count);
    free(file);
    return failed ? -1 : 0;
}

int fsGetWaveSamplingProgress(void)
{
    return g_sampling_progress;
}

void GenerateFreezeFrameVideo(const uint16_t *strSrc, const uint16_t *strDst, int nMediaTime, int nDuration)
{
    char *src = standin_utf8(strSrc), *dst = standin_utf8(strDst);
    char *qs = standin_quote(src), *qd = standin_quote(dst), at[32], dur[32], *cmd;
    size_t size = strlen(qs) + strlen(qd) + 600;
    int attempt;
    standin_sec(dur, sizeof dur, nDuration > 0 ? nDuration : 100);
    standin_sec(at, sizeof at, nMediaTime);
    cmd = malloc(size);
    /* The frame at nMediaTime, else (past the end) the last one, held for nDuration. */
    for (attempt = 0; attempt < 2; attempt++)
    {
        snprintf(cmd, size,
            STANDIN_FFMPEG " -nostdin -y -v error %s %s -i %s -an"
            " -vf \"trim=end_frame=1,tpad=stop_mode=clone:stop_duration=%s,scale=trunc(iw/2)*2:trunc(ih/2)*2\""
            " -t %s -c:v libx264 -pix_fmt yuv420p -f mp4 %s >/dev/null 2>&1",
            attempt == 0 ? "-ss" : "-sseof", attempt == 0 ? at : "-0.5", qs, dur, dur, qd);
        if (system(cmd) == 0 && standin_duration_ms(dst) > 0)
            break;
    }
    free(cmd);
    free(qs);
    free(qd);
    free(src);
    free(dst);
}

/* Writes zero frames until frame upto. */
static void wav_silence(FILE *out, long *written, long upto)
{
    static const int16_t zeros[1024 * WAV_CHANNELS];
    while (*written < upto)
    {
        long n = upto - *written;
        if (n > 1024)
            n = 1024;
        fwrite(zeros, sizeof(int16_t) * WAV_CHANNELS, n, out);
        *written += n;
    }
}

/* Copies decoded frames until frame upto (missing ones stay silent). */
static void wav_copy(FILE *out, long *written, long upto, FILE *pcm)
{
    int16_t buf[4096 * WAV_CHANNELS];
    size_t got;
    while (pcm && *written < upto)
    {
        long want = upto - *written;
        if (want > 4096)
            want = 4096;
        got = fread(buf, sizeof(int16_t) * WAV_CHANNELS, want, pcm);
        if (got == 0)
            break;
        fwrite(buf, sizeof(int16_t) * WAV_CHANNELS, got, out);
        *written += got;
    }
    wav_silence(out, written, upto);
}

static void put_u32(unsigned char *p, uint32_t v)
{
    p[0] = v & 0xFF;
    p[1] = (v >> 8) & 0xFF;
    p[2] = (v >> 16) & 0xFF;
    p[3] = (v >> 24) & 0xFF;
}

static int cmp_seg(const void *a, const void *b)
{
    const FS_AudioSegment *x = a, *y = b;
    return x->pos < y->pos ? -1 : x->pos > y->pos;
}

/* Frame of play list time t (ms from nPos). */
static long frame_at(long ms)
{
    return ms * WAV_RATE / 1000;
}

void advFs2Wav(int nPos, int nPosEnd, const uint16_t *strSrcFileList, int nSrcFileCount, const uint16_t *strDstFile,
    const FS_AudioSegment *audioSeg, int audioSegNum)
{
    char *list = standin_utf8(strSrcFileList), *dst = standin_utf8(strDstFile);
    char **files = calloc(nSrcFileCount > 0 ? nSrcFileCount : 1, sizeof(char *));
    int file_count = 0, i, j;
    standin_piece *pieces = NULL;
    int piece_count = -1;
    FS_AudioSegment *segs = malloc(sizeof(FS_AudioSegment) * (audioSegNum > 0 ? audioSegNum : 1));
    long written = 0;
    unsigned char header[44];
    FILE *out = fopen(dst, "wb");
    if (!out)
        goto done;
    /* The source files, joined by "?". */
    for (char *c = list; c && file_count < nSrcFileCount; )
    {
        char *next = strchr(c, '?');
        if (next)
            *next++ = 0;
        files[file_count++] = c;
        c = next;
    }
    if (audioSegNum > 0)
    {
        memcpy(segs, audioSeg, sizeof(FS_AudioSegment) * audioSegNum);
        qsort(segs, audioSegNum, sizeof(FS_AudioSegment), cmp_seg);
    }
    memset(header, 0, sizeof header);
    fwrite(header, 1, sizeof header, out);
    for (i = 0; i < audioSegNum; i++)
    {
        long a = (long)segs[i].pos > nPos ? (long)segs[i].pos : nPos;
        long b = (long)segs[i].posEnd < nPosEnd ? (long)segs[i].posEnd : nPosEnd;
        long src;
        chunk *chunks = NULL;
        int chunk_count;
        if (a >= b)
            continue;
        wav_silence(out, &written, frame_at(a - nPos));
        if (segs[i].fileIndex < 0 || segs[i].fileIndex >= file_count)
        {
            wav_silence(out, &written, frame_at(b - nPos));
            continue;
        }
        if (standin_is_fsp(files[segs[i].fileIndex]) && piece_count < 0)
            piece_count = standin_project_pieces(files[segs[i].fileIndex], &pieces);
        /* Source position of play list time a, and the parts of the source it reads. */
        src = (long)segs[i].srcPos + (a - (long)segs[i].pos);
        chunk_count = source_chunks(files[segs[i].fileIndex], src, src + (b - a), pieces, piece_count, &chunks);
        for (j = 0; j < chunk_count; j++)
        {
            long t = a + (chunks[j].src - src), t_end = a + (chunks[j].src_end - src);
            FILE *pcm;
            wav_silence(out, &written, frame_at(t - nPos));
            pcm = open_pcm(chunks[j].file, chunks[j].media, chunks[j].src_end - chunks[j].src, WAV_RATE, WAV_CHANNELS, segs[i].volPercent);
            wav_copy(out, &written, frame_at(t_end - nPos), pcm);
            if (pcm)
                pclose(pcm);
        }
        free(chunks);
        wav_silence(out, &written, frame_at(b - nPos));
    }
    wav_silence(out, &written, frame_at((long)nPosEnd - nPos));
    /* The WAV header: PCM, 16 bits, mono (WAV_CHANNELS) at WAV_RATE. */
    memcpy(header, "RIFF", 4);
    put_u32(header + 4, (uint32_t)(36 + written * WAV_CHANNELS * 2));
    memcpy(header + 8, "WAVEfmt ", 8);
    put_u32(header + 16, 16);
    header[20] = 1;
    header[22] = WAV_CHANNELS;
    put_u32(header + 24, WAV_RATE);
    put_u32(header + 28, WAV_RATE * WAV_CHANNELS * 2);
    header[32] = WAV_CHANNELS * 2;
    header[34] = 16;
    memcpy(header + 36, "data", 4);
    put_u32(header + 40, (uint32_t)(written * WAV_CHANNELS * 2));
    fseek(out, 0, SEEK_SET);
    fwrite(header, 1, sizeof header, out);
    fclose(out);
done:
    if (piece_count > 0)
        standin_free_pieces(pieces, piece_count);
    free(segs);
    free(files);
    free(list);
    free(dst);
}
