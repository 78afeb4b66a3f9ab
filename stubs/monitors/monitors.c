/*
 * Stand-in for the Windows monitor API (user32 EnumDisplayMonitors and the dxva2 physical
 * monitor functions) that MonitorService calls. It simulates two monitors, each with one
 * physical monitor whose DDC/CI brightness runs 0..100 and is kept in memory. Each physical
 * monitor handed out and each SetMonitorBrightness is printed to stderr. Mono maps user32.dll
 * and dxva2.dll here through EyeSaviorCommon.dll.config.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define MONITORS 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87

typedef int BOOL;
typedef BOOL (*MonitorEnumProc)(void *hMonitor, void *hdc, void *rect, void *data);

typedef struct {
    void *hPhysicalMonitor;
    uint16_t szPhysicalMonitorDescription[128];
} PHYSICAL_MONITOR;

static unsigned int brightness[MONITORS] = { 50, 50 };

/* HMONITOR and physical handles are 1 and 2; 0 is never a valid handle. */
static int physical_index(void *handle)
{
    uintptr_t h = (uintptr_t)handle;
    if (h < 1 || h > MONITORS) {
        errno = ERROR_INVALID_HANDLE;
        return -1;
    }
    return (int)h - 1;
}

BOOL EnumDisplayMonitors(void *hdc, void *clip, MonitorEnumProc proc, void *data)
{
    for (uintptr_t h = 1; h <= MONITORS; h++) {
        if (!proc((void *)h, hdc, NULL, data))
            break;
    }
    return 1;
}

BOOL GetNumberOfPhysicalMonitorsFromHMONITOR(void *hMonitor, uint32_t *count)
{
    if (physical_index(hMonitor) < 0)
        return 0;
    *count = 1;
    return 1;
}

BOOL GetPhysicalMonitorsFromHMONITOR(void *hMonitor, uint32_t size, PHYSICAL_MONITOR *monitors)
{
    int i = physical_index(hMonitor);
    if (i < 0 || size < 1)
        return 0;
    char text[32];
    snprintf(text, sizeof text, "Simulated Monitor %d", i + 1);
    memset(monitors[0].szPhysicalMonitorDescription, 0, sizeof monitors[0].szPhysicalMonitorDescription);
    for (size_t c = 0; text[c]; c++)
        monitors[0].szPhysicalMonitorDescription[c] = (uint16_t)text[c];
    monitors[0].hPhysicalMonitor = hMonitor;
    fprintf(stderr, "monitor %d found: %s\n", i + 1, text);
    return 1;
}

BOOL DestroyPhysicalMonitors(uint32_t size, PHYSICAL_MONITOR *monitors)
{
    return 1;
}

BOOL GetMonitorBrightness(void *hMonitor, uint32_t *minimum, uint32_t *current, uint32_t *maximum)
{
    int i = physical_index(hMonitor);
    if (i < 0)
        return 0;
    *minimum = 0;
    *current = brightness[i];
    *maximum = 100;
    return 1;
}

BOOL SetMonitorBrightness(void *hMonitor, uint32_t value)
{
    int i = physical_index(hMonitor);
    if (i < 0)
        return 0;
    if (value > 100) {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    brightness[i] = value;
    fprintf(stderr, "monitor %d brightness %u\n", i + 1, value);
    fflush(stderr);
    return 1;
}
