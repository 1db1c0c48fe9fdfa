// Stand-in for Windows user32.dll: one pretend window whose title, rectangle, show state and style are kept and every call is logged to stderr.
#include <stdint.h>
#include <stdio.h>
#include <string.h>

typedef struct { int32_t left, top, right, bottom; } RECT;

static char title[1024];
static RECT rect = { 0, 0, 1920, 1080 };
static int32_t show_state = 1;
static int32_t style = 0x10CF0000;
#define HWND_MAIN ((void *)(intptr_t)1)

static int is_main(void *hwnd) { return hwnd == HWND_MAIN; }

void *FindWindow(const char *class_name, const char *window_name)
{
    void *found = (window_name == NULL || title[0] == 0 || strcmp(window_name, title) == 0) ? HWND_MAIN : NULL;
    if (found && window_name && title[0] == 0)
        snprintf(title, sizeof title, "%s", window_name);
    fprintf(stderr, "user32: FindWindow(%s, \"%s\") -> %p\n", class_name ? class_name : "NULL", window_name ? window_name : "NULL", found);
    return found;
}

int32_t SetWindowText(void *hwnd, const char *text)
{
    fprintf(stderr, "user32: SetWindowText(%p, \"%s\")\n", hwnd, text ? text : "");
    if (!is_main(hwnd))
        return 0;
    snprintf(title, sizeof title, "%s", text ? text : "");
    return 1;
}

int32_t GetWindowText(void *hwnd, char *buffer, int32_t max_count)
{
    if (!is_main(hwnd) || buffer == NULL || max_count <= 0)
        return 0;
    snprintf(buffer, (size_t)max_count, "%s", title);
    return (int32_t)strlen(buffer);
}

void *GetActiveWindow(void)
{
    return HWND_MAIN;
}

int32_t GetWindowRect(void *hwnd, RECT *r)
{
    if (!is_main(hwnd) || r == NULL)
        return 0;
    *r = rect;
    return 1;
}

int32_t MoveWindow(void *hwnd, int32_t x, int32_t y, int32_t width, int32_t height, int32_t repaint)
{
    fprintf(stderr, "user32: MoveWindow(%p, %d, %d, %d, %d, %d)\n", hwnd, x, y, width, height, repaint);
    if (!is_main(hwnd))
        return 0;
    rect.left = x;
    rect.top = y;
    rect.right = x + width;
    rect.bottom = y + height;
    return 1;
}

int32_t ShowWindow(void *hwnd, int32_t cmd)
{
    fprintf(stderr, "user32: ShowWindow(%p, %d)\n", hwnd, cmd);
    int32_t was_visible = show_state != 0;
    if (is_main(hwnd))
        show_state = cmd;
    return was_visible;
}

int32_t SetWindowLong(void *hwnd, int32_t index, uint32_t value)
{
    fprintf(stderr, "user32: SetWindowLong(%p, %d, 0x%08X)\n", hwnd, index, value);
    if (!is_main(hwnd) || index != -16)
        return 0;
    int32_t old = style;
    style = (int32_t)value;
    return old;
}
