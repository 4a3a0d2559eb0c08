/* Native stand-in for the AlienFX device library LightFX.dll (built as LightFX.dll.so, which .NET finds for
 * DllImport("LightFX.dll") on Linux), with the entry points the game and its tests call. It answers as one
 * keyboard with four lit zones and remembers the colour of each zone: LFX_GetLightColor reads back what
 * LFX_Light or LFX_Reset last wrote. Return values and location bits match LightFX.cs beside this file. */
#include <string.h>

#define LFX_SUCCESS 0
#define LFX_FAILURE 1

#define LOC_LEFT 0x1u
#define LOC_RIGHT 0x2u
#define LOC_UPPER 0x4u
#define LOC_LOWER 0x8u

typedef struct {
    unsigned char red;
    unsigned char green;
    unsigned char blue;
    unsigned char brightness;
} lfx_color;

/* The keyboard's zones: front left, front right, back left, back right (the front row is the lower part). */
static const unsigned int zones[] = {
    LOC_LEFT | LOC_LOWER, LOC_RIGHT | LOC_LOWER, LOC_LEFT | LOC_UPPER, LOC_RIGHT | LOC_UPPER,
};

#define ZONE_COUNT (sizeof zones / sizeof zones[0])

static lfx_color colors[ZONE_COUNT];

int LFX_Initialize(void) {
    return LFX_SUCCESS;
}

int LFX_Release(void) {
    return LFX_SUCCESS;
}

/* Turns every zone off. */
int LFX_Reset(void) {
    memset(colors, 0, sizeof colors);
    return LFX_SUCCESS;
}

/* The colours are held already; sending them to the hardware has nothing more to do. */
int LFX_Update(void) {
    return LFX_SUCCESS;
}

/* Sets every zone whose location shares a bit with the mask; the colour is packed as 0xAARRGGBB, the alpha
 * byte being the brightness. */
int LFX_Light(unsigned int location_mask, unsigned int color) {
    size_t i;
    for (i = 0; i < ZONE_COUNT; i++) {
        if (zones[i] & location_mask) {
            colors[i].red = (unsigned char)((color >> 16) & 0xFFu);
            colors[i].green = (unsigned char)((color >> 8) & 0xFFu);
            colors[i].blue = (unsigned char)(color & 0xFFu);
            colors[i].brightness = (unsigned char)((color >> 24) & 0xFFu);
        }
    }
    return LFX_SUCCESS;
}

int LFX_GetLightColor(unsigned int dev, unsigned int light, lfx_color *color) {
    if (dev != 0 || light >= ZONE_COUNT) {
        return LFX_FAILURE;
    }
    *color = colors[light];
    return LFX_SUCCESS;
}
