/*
 * Stand-in for the user32 functions that the program P/Invokes and that Mono on Linux does not
 * have, built into libwin32stub.so (see win32stub.c) and mapped in by
 * <dllmap dll="user32" ... os="!windows"/> in JukeDoX.exe.config.
 *
 * A window handle (HWND) is an X11 window id. The top-level windows are the children of the root
 * window that carry a title and are mapped or minimised (WM_STATE IconicState), or, under a window
 * manager that frames them, such titled windows inside those frames, mapped or not (a window
 * manager unmaps a minimised window's frame). Each call opens its own connection to $DISPLAY and
 * ignores the X errors of windows that vanish meanwhile.
 *
 *   EnumWindows        calls the callback for each top-level window until it returns FALSE
 *   GetWindowTextW     the title (_NET_WM_NAME, else WM_NAME) as UTF-16
 *   IsIconic           WM_STATE is IconicState, or _NET_WM_STATE holds _NET_WM_STATE_HIDDEN
 *   ShowWindow         SW_HIDE unmaps, any other command maps and raises (a window manager
 *                      restores a minimised window so); returns whether the window was visible before
 *   SetForegroundWindow  raises the window, asks the window manager to activate it
 *                      (_NET_ACTIVE_WINDOW) and gives it the input focus
 *   LockWindowUpdate   no drawing to hold back here: succeeds and does nothing
 */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

typedef int (*WNDENUMPROC)(void *hwnd, intptr_t lparam);

static int ignore_error(Display *d, XErrorEvent *e) { (void)d; (void)e; return 0; }

typedef struct { Display *d; XErrorHandler old; } conn;

static int open_conn(conn *c)
{
    c->d = XOpenDisplay(NULL);
    if (!c->d) return 0;
    c->old = XSetErrorHandler(ignore_error);
    return 1;
}

static void close_conn(conn *c)
{
    XSync(c->d, False);
    XSetErrorHandler(c->old);
    XCloseDisplay(c->d);
}

/* The title as malloc'd UTF-8, or NULL. */
static char *get_title(Display *d, Window w)
{
    Atom net_name = XInternAtom(d, "_NET_WM_NAME", False), utf8 = XInternAtom(d, "UTF8_STRING", False);
    Atom type; int format; unsigned long n, after; unsigned char *data = NULL;
    if (XGetWindowProperty(d, w, net_name, 0, 4096, False, utf8, &type, &format, &n, &after, &data) == Success && data && n > 0) {
        char *s = strndup((char *)data, n);
        XFree(data);
        return s;
    }
    if (data) XFree(data);
    char *name = NULL;
    if (XFetchName(d, w, &name) && name) {
        char *s = strdup(name);
        XFree(name);
        return s;
    }
    return NULL;
}

static int is_viewable(Display *d, Window w)
{
    XWindowAttributes a;
    return XGetWindowAttributes(d, w, &a) && a.map_state == IsViewable;
}

/* The window's WM_STATE (set by the window manager), or -1 when it has none. */
static long wm_state(Display *d, Window w)
{
    Atom wm_state = XInternAtom(d, "WM_STATE", False), type; int format; unsigned long n, after; unsigned char *data = NULL;
    long state = -1;
    if (XGetWindowProperty(d, w, wm_state, 0, 2, False, wm_state, &type, &format, &n, &after, &data) == Success && data && n > 0)
        state = ((long *)data)[0];
    if (data) XFree(data);
    return state;
}

/* Calls cb for the titled windows at or below w (up to depth levels); 0 when cb asked to stop. */
static int walk(Display *d, Window w, int depth, WNDENUMPROC cb, intptr_t lparam)
{
    Window root, parent, *children = NULL;
    unsigned int n = 0;
    if (!XQueryTree(d, w, &root, &parent, &children, &n)) return 1;
    int go = 1;
    for (unsigned int i = 0; i < n && go; i++) {
        char *t = get_title(d, children[i]);
        if (t && *t) go = is_viewable(d, children[i]) || wm_state(d, children[i]) == IconicState ? cb((void *)(uintptr_t)children[i], lparam) : 1;
        else if (depth > 1) go = walk(d, children[i], depth - 1, cb, lparam);
        free(t);
    }
    if (children) XFree(children);
    return go;
}

EXPORT int EnumWindows(WNDENUMPROC cb, intptr_t lparam)
{
    conn c;
    if (!cb || !open_conn(&c)) return 0;
    walk(c.d, DefaultRootWindow(c.d), 3, cb, lparam);
    close_conn(&c);
    return 1;
}

/* UTF-8 to UTF-16 into out (max units including the terminator); returns the units written. */
static int utf8_to_utf16(const unsigned char *s, uint16_t *out, int max)
{
    int n = 0;
    while (*s && n < max - 1) {
        uint32_t c = *s++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more) c &= 0x3F >> more;
        while (more-- > 0 && (*s & 0xC0) == 0x80) c = (c << 6) | (*s++ & 0x3F);
        if (c >= 0x10000) {
            if (n + 2 > max - 1) break;
            c -= 0x10000;
            out[n++] = 0xD800 + (c >> 10);
            out[n++] = 0xDC00 + (c & 0x3FF);
        } else {
            out[n++] = (uint16_t)c;
        }
    }
    out[n] = 0;
    return n;
}

EXPORT int GetWindowTextW(void *hwnd, uint16_t *buf, int max)
{
    conn c;
    if (!buf || max <= 0) return 0;
    buf[0] = 0;
    if (!open_conn(&c)) return 0;
    char *t = get_title(c.d, (Window)(uintptr_t)hwnd);
    int n = t ? utf8_to_utf16((unsigned char *)t, buf, max) : 0;
    free(t);
    close_conn(&c);
    return n;
}

EXPORT int IsIconic(void *hwnd)
{
    conn c;
    if (!open_conn(&c)) return 0;
    Window w = (Window)(uintptr_t)hwnd;
    Atom type; int format; unsigned long n, after; unsigned char *data = NULL;
    int iconic = wm_state(c.d, w) == IconicState;
    Atom hidden = XInternAtom(c.d, "_NET_WM_STATE_HIDDEN", False);
    if (XGetWindowProperty(c.d, w, XInternAtom(c.d, "_NET_WM_STATE", False), 0, 64, False, XA_ATOM, &type, &format, &n, &after, &data) == Success && data) {
        for (unsigned long i = 0; i < n; i++) if (((Atom *)data)[i] == hidden) iconic = 1;
    }
    if (data) XFree(data);
    close_conn(&c);
    return iconic;
}

EXPORT int ShowWindow(void *hwnd, int cmd)
{
    conn c;
    if (!open_conn(&c)) return 0;
    Window w = (Window)(uintptr_t)hwnd;
    int was = is_viewable(c.d, w);
    if (cmd == 0) XUnmapWindow(c.d, w);   /* SW_HIDE */
    else XMapRaised(c.d, w);
    close_conn(&c);
    return was;
}

EXPORT int SetForegroundWindow(void *hwnd)
{
    conn c;
    if (!open_conn(&c)) return 0;
    Window w = (Window)(uintptr_t)hwnd;
    XWindowAttributes a;
    int ok = XGetWindowAttributes(c.d, w, &a);
    if (ok) {
        XRaiseWindow(c.d, w);
        XEvent e;
        memset(&e, 0, sizeof e);
        e.xclient.type = ClientMessage;
        e.xclient.window = w;
        e.xclient.message_type = XInternAtom(c.d, "_NET_ACTIVE_WINDOW", False);
        e.xclient.format = 32;
        e.xclient.data.l[0] = 1;   /* from an application */
        e.xclient.data.l[1] = CurrentTime;
        XSendEvent(c.d, DefaultRootWindow(c.d), False, SubstructureRedirectMask | SubstructureNotifyMask, &e);
        if (a.map_state == IsViewable) XSetInputFocus(c.d, w, RevertToParent, CurrentTime);
    }
    close_conn(&c);
    return ok;
}

EXPORT int LockWindowUpdate(void *hwnd)
{
    (void)hwnd;
    return 1;
}
