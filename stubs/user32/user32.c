/*
 * Plain stand-in for the user32 calls ElroTo's borderless windows make: ReleaseCapture and
 * SendMessage (dragging a window by its top strip) and GetWindowLong and SetWindowLong (the path
 * box's extended style). They do nothing here, so a window cannot be dragged by its top strip.
 * Built as libuser32.so beside ElroTo.exe; ElroTo.exe.config maps "user32.dll" to it.
 */
#include <stdint.h>

int ReleaseCapture(void) { return 1; }

int SendMessage(void *hwnd, int msg, int wparam, int lparam) { return 0; }

int GetWindowLong(void *hwnd, int index) { return 0; }

int64_t SetWindowLong(void *hwnd, int index, intptr_t value) { return 0; }
