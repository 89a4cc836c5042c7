/*
 * Stand-in for the Windows API functions that EnlightHostBase imports from kernel32 (local time,
 * time zone, computer name) and for the GPIO driver sp125GPIO.dll that GpioController imports.
 * Mono's dllmap in LanraTix.Instrumentation.HostEnvironment.dll.config points both imports here.
 * It keeps what is set and gives it back, in this process only: it never changes this machine's
 * clock, time zone, name, GPIO lines or power.
 */
#include <stdint.h>
#include <string.h>
#include <time.h>
#include <sys/time.h>
#include <unistd.h>

typedef struct { uint16_t year, month, dayOfWeek, day, hour, minute, second, milliseconds; } SYSTEMTIME;

typedef struct {
    int32_t bias;
    uint16_t standardName[32];
    SYSTEMTIME standardDate;
    int32_t standardBias;
    uint16_t daylightName[32];
    SYSTEMTIME daylightDate;
    int32_t daylightBias;
} TIME_ZONE_INFORMATION;

static int64_t localTimeOffsetMs;      /* the local time set, less the real clock's local time */
static TIME_ZONE_INFORMATION timeZone;
static int timeZoneSet;
static char computerName[256];
static unsigned char gpioBits;
static unsigned char modulePower;

static int64_t NowMs(void)
{
    struct timeval now;
    gettimeofday(&now, NULL);
    return (int64_t)now.tv_sec * 1000 + now.tv_usec / 1000;
}

/* kernel32: local time */
void GetLocalTime(SYSTEMTIME *systemTime)
{
    int64_t ms = NowMs() + localTimeOffsetMs;
    time_t seconds = (time_t)(ms / 1000);
    struct tm local;
    localtime_r(&seconds, &local);
    systemTime->year = local.tm_year + 1900;
    systemTime->month = local.tm_mon + 1;
    systemTime->dayOfWeek = local.tm_wday;
    systemTime->day = local.tm_mday;
    systemTime->hour = local.tm_hour;
    systemTime->minute = local.tm_min;
    systemTime->second = local.tm_sec;
    systemTime->milliseconds = ms % 1000;
}

int SetLocalTime(const SYSTEMTIME *systemTime)
{
    struct tm local = { 0 };
    local.tm_year = systemTime->year - 1900;
    local.tm_mon = systemTime->month - 1;
    local.tm_mday = systemTime->day;
    local.tm_hour = systemTime->hour;
    local.tm_min = systemTime->minute;
    local.tm_sec = systemTime->second;
    local.tm_isdst = -1;
    time_t seconds = mktime(&local);
    if (seconds == (time_t)-1)
        return 0;
    localTimeOffsetMs = (int64_t)seconds * 1000 + systemTime->milliseconds - NowMs();
    return 1;
}

/* kernel32: time zone; until one is set, this machine's zone as the C library sees it */
static void CopyName(uint16_t *target, const char *source)
{
    int i;
    for (i = 0; i < 31 && source != NULL && source[i] != 0; i++)
        target[i] = (unsigned char)source[i];
    target[i] = 0;
}

int GetTimeZoneInformation(TIME_ZONE_INFORMATION *timeZoneInformation)
{
    if (!timeZoneSet)
    {
        tzset();
        memset(&timeZone, 0, sizeof timeZone);
        timeZone.bias = (int32_t)(timezone / 60);
        CopyName(timeZone.standardName, tzname[0]);
        CopyName(timeZone.daylightName, tzname[1]);
        timeZone.daylightBias = daylight ? -60 : 0;
    }
    *timeZoneInformation = timeZone;
    return 0;   /* TIME_ZONE_ID_UNKNOWN: no transition dates are kept */
}

int SetTimeZoneInformation(const TIME_ZONE_INFORMATION *timeZoneInformation)
{
    timeZone = *timeZoneInformation;
    timeZoneSet = 1;
    return 1;
}

/* kernel32: computer name (every name format gives the same name); until one is set, this
   machine's host name */
int GetComputerNameEx(int nameType, char *buffer, uint32_t *size)
{
    char name[256];
    size_t length;
    if (computerName[0] != 0)
        strcpy(name, computerName);
    else if (gethostname(name, sizeof name) != 0)
        return 0;
    name[sizeof name - 1] = 0;
    length = strlen(name);
    if (buffer == NULL || *size < length + 1)
    {
        *size = (uint32_t)length + 1;
        return 0;
    }
    memcpy(buffer, name, length + 1);
    *size = (uint32_t)length;
    return 1;
}

int SetComputerNameEx(int nameType, const char *name)
{
    if (name == NULL)
        return 0;
    strncpy(computerName, name, sizeof computerName - 1);
    return 1;
}

/* sp125GPIO.dll: output lines and module power; 0 is success */
unsigned char sp125GPIOConfig(unsigned char value)
{
    return 0;
}

unsigned char sp125GPIOWriteBit(unsigned char bitNumber, unsigned char bitValue)
{
    if (bitNumber > 7)
        return 1;
    if (bitValue)
        gpioBits |= (unsigned char)(1 << bitNumber);
    else
        gpioBits &= (unsigned char)~(1 << bitNumber);
    return 0;
}

unsigned char sm125Power(unsigned char bitValue)
{
    modulePower = bitValue != 0;
    return 0;
}

/* not in the driver: reads back the output lines (bits 0-7) and module power (bit 8) */
int sp125StandInState(void)
{
    return gpioBits | (modulePower << 8);
}
