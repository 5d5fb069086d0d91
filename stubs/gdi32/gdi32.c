/*
 * Stands in for gdi32.dll's GetDeviceCaps under Mono, where the screen is an X display: only
 * the two indices that ImageHelper.MillimetersToPixelsWidth asks for, HORZSIZE (4), the screen's
 * width in millimetres, and HORZRES (8), its width in pixels. Any other index, or no display,
 * gives 0. The device context is not used.
 */
#include <X11/Xlib.h>

int GetDeviceCaps(void *hdc, int index)
{
    Display *display = XOpenDisplay(NULL);
    int value = 0;
    (void)hdc;
    if (display == NULL)
        return 0;
    if (index == 4)
        value = DisplayWidthMM(display, DefaultScreen(display));
    else if (index == 8)
        value = DisplayWidth(display, DefaultScreen(display));
    XCloseDisplay(display);
    return value;
}
