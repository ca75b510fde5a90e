/*
 * Stand-in for the native device SDK that src/Client.cs imports as dhnetsdk.dll, together with the
 * one network video recorder behind it. It is written from what Client.cs passes and reads, not
 * from the real SDK's headers or documents, and exports only the functions that Client's public
 * methods call. The recorder records every channel without a break, in one-hour files. Nothing is
 * drawn or streamed: window handles and callbacks go unused, where the real library renders into
 * the window. dhnetsdk.targets builds it beside the program as libdhnetsdk.dll.so.
 */
#define _DEFAULT_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <time.h>

#define RECORDER_IP "127.0.0.1"
#define RECORDER_PORT 37777
#define RECORDER_USER "admin"
#define RECORDER_PASSWORD "admin"
#define RECORDER_CHANNELS 4
#define RECORDER_ALARM_INPUTS 8
#define RECORDER_ALARM_OUTPUTS 4
#define RECORDER_DISKS 2
#define RECORDER_TYPE 1

#define SLOTS 64

/* Error codes, as Client.GetLastErrorName names them */
#define ERR_HANDLE 0x80000004u
#define ERR_CHANNEL 0x80000005u
#define ERR_ARGUMENT 0x80000007u
#define ERR_PASSWORD 0x80000064u
#define ERR_USER 0x80000065u
#define ERR_BUSY 0x8000006Au
#define ERR_CONNECT 0x8000006Bu

typedef int BOOL;

/* In the field order of the C# structs */
typedef struct { int year, month, day, hour, minute, second; } NET_TIME;
typedef struct { unsigned char alarm_inputs, alarm_outputs, channels, disks, type; } NET_DEVICEINFO;
typedef struct { int channel; char file_name[128]; NET_TIME start, end; } NET_RECORDFILE_INFO;

/* IDs in use (0 is a free slot), each with the login it belongs to */
typedef struct { int id[SLOTS]; int login[SLOTS]; } Table;

static Table logins, live_views, playbacks;
static int last_id;
static unsigned int last_error;

/* Sets the error that CLIENT_GetLastError returns next; a failure returns 0. */
static int fail(unsigned int code)
{
    last_error = code;
    return 0;
}

static int find(const Table *t, int id)
{
    for (int i = 0; id > 0 && i < SLOTS; i++)
        if (t->id[i] == id) return i;
    return -1;
}

/* A new ID in a free slot of t, belonging to login */
static int add(Table *t, int login)
{
    for (int i = 0; i < SLOTS; i++)
        if (t->id[i] == 0) {
            t->id[i] = ++last_id;
            t->login[i] = login;
            last_error = 0;
            return last_id;
        }
    return fail(ERR_BUSY);
}

static BOOL drop(Table *t, int id)
{
    int i = find(t, id);
    if (i < 0) return fail(ERR_HANDLE);
    t->id[i] = 0;
    last_error = 0;
    return 1;
}

static void drop_login(Table *t, int login)
{
    for (int i = 0; i < SLOTS; i++)
        if (t->login[i] == login) t->id[i] = 0;
}

static BOOL check(int login, int channel, unsigned int bad_channel)
{
    if (find(&logins, login) < 0) return fail(ERR_HANDLE);
    if (channel < 0 || channel >= RECORDER_CHANNELS) return fail(bad_channel);
    last_error = 0;
    return 1;
}

static time_t seconds(const NET_TIME *t)
{
    struct tm tm = { .tm_year = t->year - 1900, .tm_mon = t->month - 1, .tm_mday = t->day,
                     .tm_hour = t->hour, .tm_min = t->minute, .tm_sec = t->second };
    return timegm(&tm);
}

static NET_TIME net_time(time_t s)
{
    struct tm tm;
    gmtime_r(&s, &tm);
    NET_TIME t = { tm.tm_year + 1900, tm.tm_mon + 1, tm.tm_mday, tm.tm_hour, tm.tm_min, tm.tm_sec };
    return t;
}

static BOOL check_span(int login, int channel, const NET_TIME *start, const NET_TIME *end)
{
    if (!check(login, channel, ERR_ARGUMENT)) return 0;
    if (seconds(end) <= seconds(start)) return fail(ERR_ARGUMENT);
    return 1;
}

/* The controls act on a live playback handle. */
static BOOL control(int handle)
{
    if (find(&playbacks, handle) < 0) return fail(ERR_HANDLE);
    last_error = 0;
    return 1;
}

int CLIENT_Init(void *disconnect, void *user)
{
    last_error = 0;
    return 1;
}

void CLIENT_Cleanup(void)
{
    memset(&logins, 0, sizeof logins);
    memset(&live_views, 0, sizeof live_views);
    memset(&playbacks, 0, sizeof playbacks);
    last_error = 0;
}

int CLIENT_GetLastError(void)
{
    return (int)last_error;
}

int CLIENT_Login(const char *ip, unsigned short port, const char *user, const char *password,
                 NET_DEVICEINFO *info, int *error)
{
    int id = 0;
    memset(info, 0, sizeof *info);
    if (!ip || strcmp(ip, RECORDER_IP) || port != RECORDER_PORT) fail(ERR_CONNECT);
    else if (!user || strcmp(user, RECORDER_USER)) fail(ERR_USER);
    else if (!password || strcmp(password, RECORDER_PASSWORD)) fail(ERR_PASSWORD);
    else if ((id = add(&logins, 0)) != 0) {
        info->alarm_inputs = RECORDER_ALARM_INPUTS;
        info->alarm_outputs = RECORDER_ALARM_OUTPUTS;
        info->channels = RECORDER_CHANNELS;
        info->disks = RECORDER_DISKS;
        info->type = RECORDER_TYPE;
    }
    *error = (int)last_error;
    return id;
}

BOOL CLIENT_Logout(int login)
{
    if (!drop(&logins, login)) return 0;
    drop_login(&live_views, login);
    drop_login(&playbacks, login);
    return 1;
}

int CLIENT_RealPlay(int login, int channel, void *window)
{
    return check(login, channel, ERR_CHANNEL) ? add(&live_views, login) : 0;
}

BOOL CLIENT_StopRealPlay(int handle)
{
    return drop(&live_views, handle);
}

/* Writes the one-hour files that the span touches, from the start's on, at most maxlen of them. */
BOOL CLIENT_QueryRecordFile(int login, int channel, int type, NET_TIME *start, NET_TIME *end,
                            const char *card, NET_RECORDFILE_INFO *file, int maxlen, int *count,
                            int wait, BOOL by_time)
{
    *count = 0;
    if (!check_span(login, channel, start, end)) return 0;
    for (time_t hour = seconds(start) / 3600 * 3600; hour < seconds(end) && *count < maxlen;
         hour += 3600, file++, ++*count) {
        memset(file, 0, sizeof *file);
        file->channel = channel;
        file->start = net_time(hour);
        file->end = net_time(hour + 3600);
        snprintf(file->file_name, sizeof file->file_name, "ch%d_%04d%02d%02d_%02d.rec", channel,
                 file->start.year, file->start.month, file->start.day, file->start.hour);
    }
    return 1;
}

int64_t CLIENT_PlayBackByRecordFile(int login, NET_RECORDFILE_INFO *file, void *window,
                                    void *position, void *user)
{
    return check(login, file->channel, ERR_ARGUMENT) ? add(&playbacks, login) : 0;
}

int CLIENT_PlayBackByTime(int login, int channel, NET_TIME *start, NET_TIME *end, void *window,
                          void *position, void *user)
{
    return check_span(login, channel, start, end) ? add(&playbacks, login) : 0;
}

BOOL CLIENT_PausePlayBack(int handle, int pause)
{
    return control(handle);
}

BOOL CLIENT_FastPlayBack(int handle)
{
    return control(handle);
}

BOOL CLIENT_SlowPlayBack(int handle)
{
    return control(handle);
}

BOOL CLIENT_StepPlayBack(int handle, BOOL stop)
{
    return control(handle);
}

BOOL CLIENT_SeekPlayBack(int handle, unsigned int offset_time, unsigned int offset_byte)
{
    return control(handle);
}

BOOL CLIENT_StopPlayBack(int handle)
{
    return drop(&playbacks, handle);
}

BOOL CLIENT_DHPTZControl(int login, int channel, int command, unsigned char param1,
                         unsigned char param2, unsigned char param3, BOOL stop)
{
    return check(login, channel, ERR_ARGUMENT);
}
