/* Stand-in for the user32.dll functions the add-in calls by P/Invoke (GetCursorPos,
   HideCaret), for Mono on Linux. Mapped by SeldeRia.dll.config. */
#include <dlfcn.h>
#include <stddef.h>

typedef struct { int x, y; } POINT;
typedef unsigned long XWindow;

/* The mouse position in screen pixels, asked of the X server named by DISPLAY (the one
   Mono's Windows Forms draws on). libX11 is opened at run time; FALSE without a display. */
int GetCursorPos(POINT *pt)
{
    static void *dpy;
    static int (*query)(void *, XWindow, XWindow *, XWindow *, int *, int *, int *, int *, unsigned *);
    static XWindow (*root)(void *);
    if (!dpy) {
        void *x11 = dlopen("libX11.so.6", RTLD_NOW);
        void *(*open)(const char *) = x11 ? (void *(*)(const char *))dlsym(x11, "XOpenDisplay") : NULL;
        query = x11 ? dlsym(x11, "XQueryPointer") : NULL;
        root = x11 ? dlsym(x11, "XDefaultRootWindow") : NULL;
        dpy = open && query && root ? open(NULL) : NULL;
        if (!dpy) return 0;
    }
    XWindow r, child;
    int rx, ry, wx, wy;
    unsigned mask;
    if (!pt || !query(dpy, root(dpy), &r, &child, &rx, &ry, &wx, &wy, &mask)) return 0;
    pt->x = rx;
    pt->y = ry;
    return 1;
}

/* Mono's Windows Forms draws the text caret itself, not through a native window, so there
   is no caret owned by hWnd to hide: FALSE, as Windows answers for such a window. */
int HideCaret(void *hWnd)
{
    (void)hWnd;
    return 0;
}
