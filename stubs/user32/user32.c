/* Stand-in for the Windows user32 calls the suite declares (002, 003, 006, 007, 014): window
   focus and state are answered from the X server the Mono windows live on (a Mono window handle
   is its X window); a registered message gets the same number in every process; messages are not
   delivered to other processes (SendMessage returns 0); icons belong to Mono, so DestroyIcon only
   answers. Built as libuser32.so (DllImport("user32.dll")). */
#include <X11/Xatom.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/extensions/XRes.h>
#include <stdint.h>

static Display *display(void)
{
    static Display *d;
    if (d == NULL) d = XOpenDisplay(NULL);
    return d;
}

static int ignore_errors(Display *d, XErrorEvent *e) { return 0; }

/* The value of a 32-bit property of the window or of its nearest ancestor that has it. */
static long property(Display *d, Window w, const char *name, long missing)
{
    Atom atom = XInternAtom(d, name, False), type;
    XErrorHandler old = XSetErrorHandler(ignore_errors);
    long value = missing;
    while (w != 0 && value == missing) {
        int format;
        unsigned long count, after;
        unsigned char *data = NULL;
        Window root, parent, *children = NULL;
        unsigned int n;
        if (XGetWindowProperty(d, w, atom, 0, 1, False, AnyPropertyType, &type, &format, &count, &after, &data) == Success
            && data != NULL && count > 0)
            value = *(long *)data;
        if (data) XFree(data);
        if (!XQueryTree(d, w, &root, &parent, &children, &n)) parent = 0;
        if (children) XFree(children);
        w = parent == root ? 0 : parent;
    }
    XSetErrorHandler(old);
    return value;
}

intptr_t GetForegroundWindow(void)
{
    Display *d = display();
    Window w;
    int revert;
    if (d == NULL) return 0;
    XGetInputFocus(d, &w, &revert);
    return w == None || w == PointerRoot ? 0 : (intptr_t)w;
}

/* The process that created the window, as the X server knows its client. */
uint32_t GetWindowThreadProcessId(intptr_t hwnd, uint32_t *processId)
{
    Display *d = display();
    XResClientIdSpec spec = { (XID)hwnd, XRES_CLIENT_ID_PID_MASK };
    XResClientIdValue *ids = NULL;
    long n = 0, pid = 0;
    if (d && XResQueryClientIds(d, 1, &spec, &n, &ids) == Success)
        for (long i = 0; i < n; i++)
            if (XResGetClientPid(&ids[i]) > 0) pid = XResGetClientPid(&ids[i]);
    if (ids) XResClientIdsDestroy(n, ids);
    if (processId) *processId = (uint32_t)pid;
    return (uint32_t)pid;
}

int IsIconic(intptr_t hwnd)
{
    Display *d = display();
    return d != NULL && property(d, (Window)hwnd, "WM_STATE", 0) == IconicState;
}

static int show(intptr_t hwnd, int command)
{
    Display *d = display();
    if (d == NULL) return 0;
    XErrorHandler old = XSetErrorHandler(ignore_errors);
    if (command == 0) XUnmapWindow(d, (Window)hwnd);           /* SW_HIDE */
    else if (command == 6) XIconifyWindow(d, (Window)hwnd, DefaultScreen(d)); /* SW_MINIMIZE */
    else XMapRaised(d, (Window)hwnd);                          /* restore / show */
    XSync(d, False);
    XSetErrorHandler(old);
    return 1;
}

int ShowWindow(intptr_t hwnd, int command) { return show(hwnd, command); }
int ShowWindowAsync(intptr_t hwnd, int command) { return show(hwnd, command); }

int SetForegroundWindow(intptr_t hwnd)
{
    Display *d = display();
    if (d == NULL) return 0;
    XErrorHandler old = XSetErrorHandler(ignore_errors);
    XRaiseWindow(d, (Window)hwnd);
    XSetInputFocus(d, (Window)hwnd, RevertToParent, CurrentTime);
    XSync(d, False);
    XSetErrorHandler(old);
    return 1;
}

/* Windows hands out registered message numbers from 0xC000 to 0xFFFF, one per name. */
uint32_t RegisterWindowMessage(const char *name)
{
    uint32_t h = 5381;
    while (*name) h = h * 33 + (unsigned char)*name++;
    return 0xC000 + h % 0x4000;
}

intptr_t SendMessage(intptr_t hwnd, int message, intptr_t wParam, intptr_t lParam) { return 0; }

int DestroyIcon(intptr_t icon) { return 1; }
