/*
 * Stand-in for the phone's GPS Intermediate Driver (gpsapi.dll), for running BikeDashboard on
 * Linux. Mono finds it as libgpsapi.so beside BikeDashboard.exe:
 *   gcc -shared -fPIC -o <outdir>/libgpsapi.so stubs/native/gpsapi.c
 *
 * Fixes are read at GPSOpenDevice from the text file named by the environment variable
 * GPSAPI_FIXES_FILE, one fix a line:
 *   latitude longitude speed_kmh heading altitude_m satellites [snr_db]
 * latitude and longitude in decimal degrees (north and east positive), speed in km/h, heading in
 * degrees from true north, altitude in metres above sea level, satellites in view (at most 12),
 * all heard at snr_db signal-to-noise ratio (40 when left out). Lines that do not start with six
 * numbers (blank lines, # comments) are skipped.
 *
 * Line i is the fix from i seconds after GPSOpenDevice, stamped with the UTC time it came in.
 * After the last line the receiver stops receiving: the last fix keeps its time and, once older
 * than GPSGetPosition's dwMaximumAge, is no longer valid. Without the variable or the file there
 * is never a fix (no valid fields).
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define ERROR_SUCCESS 0
#define ERROR_INVALID_PARAMETER 87
#define GPS_VERSION_1 1
#define GPS_MAX_SATELLITES 12

typedef struct {
    uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

/* GPS_POSITION as in gpsapi.h (344 bytes). */
typedef struct {
    uint32_t dwVersion;
    uint32_t dwSize;
    uint32_t dwValidFields;
    uint32_t dwFlags;
    SYSTEMTIME stUTCTime;
    double dblLatitude;
    double dblLongitude;
    float flSpeed; /* knots */
    float flHeading;
    double dblMagneticVariation;
    float flAltitudeWRTSeaLevel;
    float flAltitudeWRTEllipsoid;
    int32_t FixQuality;
    int32_t FixType;
    int32_t SelectionType;
    float flPositionDilutionOfPrecision;
    float flHorizontalDilutionOfPrecision;
    float flVerticalDilutionOfPrecision;
    uint32_t dwSatelliteCount;
    uint32_t rgdwSatellitesUsedPRNs[GPS_MAX_SATELLITES];
    uint32_t dwSatellitesInView;
    uint32_t rgdwSatellitesInViewPRNs[GPS_MAX_SATELLITES];
    uint32_t rgdwSatellitesInViewElevation[GPS_MAX_SATELLITES];
    uint32_t rgdwSatellitesInViewAzimuth[GPS_MAX_SATELLITES];
    uint32_t rgdwSatellitesInViewSignalToNoiseRatio[GPS_MAX_SATELLITES];
} GPS_POSITION;

#define GPS_VALID_UTC_TIME 0x00000001
#define GPS_VALID_LATITUDE 0x00000002
#define GPS_VALID_LONGITUDE 0x00000004
#define GPS_VALID_SPEED 0x00000008
#define GPS_VALID_HEADING 0x00000010
#define GPS_VALID_ALTITUDE_WRT_SEA_LEVEL 0x00000040
#define GPS_VALID_SATELLITE_COUNT 0x00000800
#define GPS_VALID_SATELLITES_USED_PRNS 0x00001000
#define GPS_VALID_SATELLITES_IN_VIEW 0x00002000
#define GPS_VALID_SATELLITES_IN_VIEW_PRNS 0x00004000
#define GPS_VALID_SATELLITES_IN_VIEW_ELEVATION 0x00008000
#define GPS_VALID_SATELLITES_IN_VIEW_AZIMUTH 0x00010000
#define GPS_VALID_SATELLITES_IN_VIEW_SIGNAL_TO_NOISE_RATIO 0x00020000

typedef struct {
    double latitude, longitude, speedKmh, heading, altitude, snr;
    int satellites;
} Fix;

typedef struct {
    Fix *fixes;
    int count;
    long long openedMs;
} Device;

static long long NowMs(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_REALTIME, &ts);
    return (long long)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

void *GPSOpenDevice(void *hNewLocationData, void *hDeviceStateChange, const void *szDeviceName, uint32_t dwFlags)
{
    Device *device = calloc(1, sizeof(Device));
    const char *path = getenv("GPSAPI_FIXES_FILE");
    FILE *file = path ? fopen(path, "r") : NULL;
    char line[256];
    Fix fix;

    while (file && fgets(line, sizeof line, file)) {
        fix.snr = 40;
        if (sscanf(line, "%lf %lf %lf %lf %lf %d %lf", &fix.latitude, &fix.longitude, &fix.speedKmh,
                   &fix.heading, &fix.altitude, &fix.satellites, &fix.snr) < 6)
            continue;
        device->fixes = realloc(device->fixes, (device->count + 1) * sizeof(Fix));
        device->fixes[device->count++] = fix;
    }
    if (file)
        fclose(file);
    device->openedMs = NowMs();
    return device;
}

uint32_t GPSGetPosition(void *hGPSDevice, GPS_POSITION *pGPSPosition, uint32_t dwMaximumAge, uint32_t dwFlags)
{
    Device *device = hGPSDevice;
    long long now = NowMs(), fixMs;
    int index, i;
    time_t seconds;
    struct tm utc;
    Fix *fix;

    if (!device || !pGPSPosition || pGPSPosition->dwVersion != GPS_VERSION_1 || pGPSPosition->dwSize < sizeof(GPS_POSITION))
        return ERROR_INVALID_PARAMETER;

    pGPSPosition->dwValidFields = 0;
    if (device->count == 0)
        return ERROR_SUCCESS;
    index = (int)((now - device->openedMs) / 1000);
    if (index >= device->count)
        index = device->count - 1;
    fixMs = device->openedMs + (long long)index * 1000;
    if (now - fixMs > dwMaximumAge)
        return ERROR_SUCCESS;

    fix = &device->fixes[index];
    seconds = (time_t)(fixMs / 1000);
    gmtime_r(&seconds, &utc);
    pGPSPosition->stUTCTime.wYear = utc.tm_year + 1900;
    pGPSPosition->stUTCTime.wMonth = utc.tm_mon + 1;
    pGPSPosition->stUTCTime.wDayOfWeek = utc.tm_wday;
    pGPSPosition->stUTCTime.wDay = utc.tm_mday;
    pGPSPosition->stUTCTime.wHour = utc.tm_hour;
    pGPSPosition->stUTCTime.wMinute = utc.tm_min;
    pGPSPosition->stUTCTime.wSecond = utc.tm_sec;
    pGPSPosition->stUTCTime.wMilliseconds = fixMs % 1000;
    pGPSPosition->dblLatitude = fix->latitude;
    pGPSPosition->dblLongitude = fix->longitude;
    pGPSPosition->flSpeed = fix->speedKmh / 1.852;
    pGPSPosition->flHeading = fix->heading;
    pGPSPosition->flAltitudeWRTSeaLevel = fix->altitude;
    pGPSPosition->FixQuality = 1; /* GPS_FIX_QUALITY_GPS */
    pGPSPosition->FixType = 2;    /* GPS_FIX_3D */
    pGPSPosition->SelectionType = 1; /* GPS_FIX_SELECTION_AUTO */
    pGPSPosition->dwSatelliteCount = pGPSPosition->dwSatellitesInView =
        fix->satellites < 0 ? 0 : fix->satellites > GPS_MAX_SATELLITES ? GPS_MAX_SATELLITES : fix->satellites;
    for (i = 0; i < (int)pGPSPosition->dwSatellitesInView; i++) {
        pGPSPosition->rgdwSatellitesUsedPRNs[i] = pGPSPosition->rgdwSatellitesInViewPRNs[i] = i + 1;
        pGPSPosition->rgdwSatellitesInViewElevation[i] = 45;
        pGPSPosition->rgdwSatellitesInViewAzimuth[i] = i * 30;
        pGPSPosition->rgdwSatellitesInViewSignalToNoiseRatio[i] = (uint32_t)fix->snr;
    }
    pGPSPosition->dwValidFields = GPS_VALID_UTC_TIME | GPS_VALID_LATITUDE | GPS_VALID_LONGITUDE | GPS_VALID_SPEED
        | GPS_VALID_HEADING | GPS_VALID_ALTITUDE_WRT_SEA_LEVEL | GPS_VALID_SATELLITE_COUNT
        | GPS_VALID_SATELLITES_USED_PRNS | GPS_VALID_SATELLITES_IN_VIEW | GPS_VALID_SATELLITES_IN_VIEW_PRNS
        | GPS_VALID_SATELLITES_IN_VIEW_ELEVATION | GPS_VALID_SATELLITES_IN_VIEW_AZIMUTH
        | GPS_VALID_SATELLITES_IN_VIEW_SIGNAL_TO_NOISE_RATIO;
    return ERROR_SUCCESS;
}

uint32_t GPSCloseDevice(void *hGPSDevice)
{
    Device *device = hGPSDevice;

    if (!device)
        return ERROR_INVALID_PARAMETER;
    free(device->fixes);
    free(device);
    return ERROR_SUCCESS;
}
