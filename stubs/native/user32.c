/* Stand-in for Windows' user32.dll: the two calls with which tv_module's borderless window is
 * dragged by its title. There is no Windows window manager to hand the move to: ReleaseCapture
 * answers that it released the capture, DefWindowProc takes the message and answers 0, and each
 * call is written to standard error. */
#include <stdint.h>
#include <stdio.h>

int ReleaseCapture(void)
{
    fprintf(stderr, "[user32] ReleaseCapture\n");
    return 1;
}

intptr_t DefWindowProc(intptr_t hwnd, int msg, int wparam, intptr_t lparam)
{
    fprintf(stderr, "[user32] DefWindowProc(%ld, %d, 0x%x, %ld)\n", (long)hwnd, msg, wparam, (long)lparam);
    return 0;
}
