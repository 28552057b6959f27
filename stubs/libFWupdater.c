/*
 * Stand-in for the native library libFWupdater and the wireless controller behind it; neither the
 * device nor its library can be had here. Written from the callers in this project (the bindings in
 * src/LibFWupdater.cs and the update that src/FWUpdater/Controller.cs drives), with only the entry
 * points that the program calls.
 *
 * It simulates controllers in the four slots that PadOpen opens, set by environment variables that
 * PadInit reads:
 *   FWUPDATER_STUB_CONTROLLERS  how many slots hold a connected controller, from slot 1 (default 1)
 *   FWUPDATER_STUB_BATTERY      their battery level (default 100)
 *   FWUPDATER_STUB_FW_VERSION   their firmware version, in hex (default 0100)
 *
 * Linux:   gcc -shared -fPIC -o libFWupdater.so libFWupdater.c
 * Windows: x86_64-w64-mingw32-gcc -shared -o libFWupdater.dll libFWupdater.c
 *          (or MSVC: cl /LD libFWupdater.c /Fe:libFWupdater.dll)
 */
#include <stdbool.h>
#include <stdlib.h>
#include <string.h>

#ifdef _WIN32
#define API __declspec(dllexport)
#else
#define API __attribute__((visibility("default")))
#endif

/* Sizes and result codes as the program has them (Const.cs, LibFWupdater.cs). */
#define SLOTS 4
#define FW_BIN_SIZE 950272
#define BLOCK_SIZE 0x8000
#define BTADDRESS_SIZE 6
#define HEADER_COMMON_PARAM_ERROR (-2144337903)
#define WRITE_UPDATE_NOT_STARTED (-2144333820)
#define WRITE_IMAGE_COMMON_PARAM_ERROR (-2144333807)
#define VERIFY_FW_BODY_CMAC_CHECK_ERROR (-2144329724)
#define FINALIZE_REPORT_ERROR (-2144325375)

enum update_stage { IDLE, STARTED, VERIFIED };

struct controller {
    bool connected;
    int battery;
    unsigned short fw_version;
    enum update_stage stage;
    unsigned short new_version;
    int written;
};

static struct controller slots[SLOTS];

static int env_int(const char *name, int fallback, int base)
{
    const char *value = getenv(name);
    return value && *value ? (int)strtol(value, NULL, base) : fallback;
}

/* Handles are the user ids 1 to 4; any other handle has no controller. */
static struct controller *find(int handle)
{
    return 0 < handle && handle <= SLOTS ? &slots[handle - 1] : NULL;
}

static struct controller *connected(int handle)
{
    struct controller *c = find(handle);
    return c && c->connected ? c : NULL;
}

API int PadInit(void)
{
    int count = env_int("FWUPDATER_STUB_CONTROLLERS", 1, 10);
    for (int i = 0; i < SLOTS; i++) {
        memset(&slots[i], 0, sizeof slots[i]);
        slots[i].connected = i < count;
        slots[i].battery = env_int("FWUPDATER_STUB_BATTERY", 100, 10);
        slots[i].fw_version = (unsigned short)env_int("FWUPDATER_STUB_FW_VERSION", 0x0100, 16);
    }
    return 0;
}

API int PadOpen(int userId)
{
    return find(userId) ? userId : -1;
}

API bool IsConnected(int handle)
{
    return connected(handle) != NULL;
}

API bool IsWirelessController(int handle)
{
    return connected(handle) != NULL;
}

API unsigned short GetFWVersion(int handle)
{
    struct controller *c = connected(handle);
    return c ? c->fw_version : 0;
}

API int GetBatteryLevel(int handle)
{
    struct controller *c = connected(handle);
    return c ? c->battery : 0;
}

API int GetBTAddress(int handle, unsigned char *addr)
{
    static const unsigned char base[BTADDRESS_SIZE] = { 0x00, 0x11, 0x22, 0x33, 0x44, 0x00 };
    if (!connected(handle)) {
        return -1;
    }
    memcpy(addr, base, BTADDRESS_SIZE);
    addr[BTADDRESS_SIZE - 1] = (unsigned char)handle;
    return 0;
}

/* The header carries the image's version at 0x78-0x79, low byte first. */
API int StartUpdate(int handle, const unsigned char *updateImage)
{
    struct controller *c = connected(handle);
    if (!c) {
        return HEADER_COMMON_PARAM_ERROR;
    }
    c->stage = STARTED;
    c->new_version = (unsigned short)(updateImage[0x78] | updateImage[0x79] << 8);
    c->written = 0;
    return 0;
}

/* Takes the next BLOCK_SIZE bytes of the image. */
API int WriteUpdateImage(int handle, const unsigned char *updateImage)
{
    struct controller *c = connected(handle);
    (void)updateImage;
    if (!c || c->stage != STARTED) {
        return WRITE_UPDATE_NOT_STARTED;
    }
    if (c->written + BLOCK_SIZE > FW_BIN_SIZE) {
        return WRITE_IMAGE_COMMON_PARAM_ERROR;
    }
    c->written += BLOCK_SIZE;
    return 0;
}

API int VerifyUpdateImage(int handle)
{
    struct controller *c = connected(handle);
    if (!c || c->stage != STARTED || c->written != FW_BIN_SIZE) {
        return VERIFY_FW_BODY_CMAC_CHECK_ERROR;
    }
    c->stage = VERIFIED;
    return 0;
}

/* Restarts the controller: a verified image becomes its firmware, anything else changes nothing. */
API int FinalizeUpdate(int handle)
{
    struct controller *c = connected(handle);
    if (!c) {
        return FINALIZE_REPORT_ERROR;
    }
    if (c->stage == VERIFIED) {
        c->fw_version = c->new_version;
    }
    c->stage = IDLE;
    return 0;
}
