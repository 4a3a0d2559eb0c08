/* Native stand-in for the AlienFX device library LightFX.dll (built as LightFX.dll.so, which .NET finds for
 * DllImport("LightFX.dll") on Linux). It answers as a machine with one device, a keyboard with four lit zones,
 * and remembers the colour of each zone: LFX_GetLightColor reads back what LFX_Light, LFX_SetLightColor or
 * LFX_Reset last wrote. Every call but LFX_Initialize fails until LFX_Initialize has been called (and again
 * after LFX_Release). Return values, location bits and the device type match LightFX.cs beside this file. */
#include <string.h>

#define LFX_SUCCESS 0
#define LFX_FAILURE 1

#define LOC_LEFT 0x1u
#define LOC_RIGHT 0x2u
#define LOC_UPPER 0x4u
#define LOC_LOWER 0x8u

#define DEVTYPE_KEYBOARD 1

typedef struct {
    unsigned char red;
    unsigned char green;
    unsigned char blue;
    unsigned char brightness;
} lfx_color;

static const char device_name[] = "Keyboard";

/* The keyboard's zones: the front row is the lower part, the back row the upper part. */
static const struct {
    const char *name;
    unsigned int location;
} zones[] = {
    { "Keyboard front left", LOC_LEFT | LOC_LOWER },
    { "Keyboard front right", LOC_RIGHT | LOC_LOWER },
    { "Keyboard back left", LOC_LEFT | LOC_UPPER },
    { "Keyboard back right", LOC_RIGHT | LOC_UPPER },
};

#define ZONE_COUNT (sizeof zones / sizeof zones[0])

static lfx_color colors[ZONE_COUNT];
static int initialised;

static int valid_light(unsigned int dev, unsigned int light) {
    return initialised && dev == 0 && light < ZONE_COUNT;
}

/* Copies text into a caller's buffer of size bytes; fails when it does not fit with its end mark. */
static int copy_text(const char *text, char *buffer, int size) {
    if (buffer == NULL || size <= 0 || strlen(text) + 1 > (size_t)size) {
        return LFX_FAILURE;
    }
    memcpy(buffer, text, strlen(text) + 1);
    return LFX_SUCCESS;
}

int LFX_Initialize(void) {
    initialised = 1;
    return LFX_SUCCESS;
}

int LFX_Release(void) {
    if (!initialised) {
        return LFX_FAILURE;
    }
    initialised = 0;
    return LFX_SUCCESS;
}

/* Turns every zone off. */
int LFX_Reset(void) {
    if (!initialised) {
        return LFX_FAILURE;
    }
    memset(colors, 0, sizeof colors);
    return LFX_SUCCESS;
}

/* The colours are held already; sending them to the hardware has nothing more to do. */
int LFX_Update(void) {
    return initialised ? LFX_SUCCESS : LFX_FAILURE;
}

int LFX_UpdateDefault(void) {
    return initialised ? LFX_SUCCESS : LFX_FAILURE;
}

/* Sets every zone whose location shares a bit with the mask; the colour is packed as 0xAARRGGBB, the alpha
 * byte being the brightness. */
int LFX_Light(unsigned int location_mask, unsigned int color) {
    size_t i;
    if (!initialised) {
        return LFX_FAILURE;
    }
    for (i = 0; i < ZONE_COUNT; i++) {
        if (zones[i].location & location_mask) {
            colors[i].red = (unsigned char)((color >> 16) & 0xFFu);
            colors[i].green = (unsigned char)((color >> 8) & 0xFFu);
            colors[i].blue = (unsigned char)(color & 0xFFu);
            colors[i].brightness = (unsigned char)((color >> 24) & 0xFFu);
        }
    }
    return LFX_SUCCESS;
}

int LFX_GetNumDevices(unsigned int *num_devices) {
    if (!initialised || num_devices == NULL) {
        return LFX_FAILURE;
    }
    *num_devices = 1;
    return LFX_SUCCESS;
}

int LFX_GetDeviceDescription(unsigned int dev, char *description, int size, int *type) {
    if (!initialised || dev != 0 || type == NULL) {
        return LFX_FAILURE;
    }
    *type = DEVTYPE_KEYBOARD;
    return copy_text(device_name, description, size);
}

int LFX_GetNumLights(unsigned int dev, unsigned int *num_lights) {
    if (!initialised || dev != 0 || num_lights == NULL) {
        return LFX_FAILURE;
    }
    *num_lights = ZONE_COUNT;
    return LFX_SUCCESS;
}

int LFX_GetLightDescription(unsigned int dev, unsigned int light, char *description, int size) {
    if (!valid_light(dev, light)) {
        return LFX_FAILURE;
    }
    return copy_text(zones[light].name, description, size);
}

int LFX_GetLightLocation(unsigned int dev, unsigned int light, unsigned int *location) {
    if (!valid_light(dev, light) || location == NULL) {
        return LFX_FAILURE;
    }
    *location = zones[light].location;
    return LFX_SUCCESS;
}

int LFX_GetLightColor(unsigned int dev, unsigned int light, lfx_color *color) {
    if (!valid_light(dev, light) || color == NULL) {
        return LFX_FAILURE;
    }
    *color = colors[light];
    return LFX_SUCCESS;
}

int LFX_SetLightColor(unsigned int dev, unsigned int light, const lfx_color *color) {
    if (!valid_light(dev, light) || color == NULL) {
        return LFX_FAILURE;
    }
    colors[light] = *color;
    return LFX_SUCCESS;
}
