/*
 * Stand-in for Windows' user32.dll on X11, for machines that lack Windows. Built as
 * libuser32.dll.so, it is what Mono loads for [DllImport("user32.dll")] when its folder is on
 * LD_LIBRARY_PATH. It does, with Xlib and XTest, the work of exactly the functions that
 * Dravirix.WinApi.Entry imports. A window handle is an X window id (a Mono form's Handle is one).
 * Hotkeys are key grabs on the root window; a thread reads the grabbed presses and posts WM_HOTKEY
 * to the registering window as the ClientMessage that Mono's X11 driver turns into a window
 * message (type _SWF_PostMessageAtom, data {hwnd, message, wParam, lParam}).
 */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <X11/keysym.h>
#include <X11/extensions/XTest.h>
#include <errno.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>

typedef int BOOL;
typedef unsigned long HWND;

#define WM_HOTKEY 0x0312
#define WM_SYSCOMMAND 0x0112
#define SC_SIZE 0xF000
#define SC_MOVE 0xF010
#define ERROR_HOTKEY_ALREADY_REGISTERED 1409
#define ERROR_HOTKEY_NOT_REGISTERED 1419
#define INPUT_KEYBOARD 1
#define KEYEVENTF_KEYUP 2

typedef struct { uint16_t wVk, wScan; uint32_t dwFlags, time; uintptr_t dwExtraInfo; } KEYBDINPUT;
typedef struct { int32_t dx, dy; uint32_t mouseData, dwFlags, time; uintptr_t dwExtraInfo; } MOUSEINPUT;
typedef struct { uint32_t type; union { MOUSEINPUT mi; KEYBDINPUT ki; } u; } INPUT;

struct hotkey { HWND hwnd; int id; unsigned vk, fs; KeyCode code; unsigned mods; int used; };

static Display *dpy;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_t reader;
static struct hotkey hotkeys[256];
static int (*previous_handler)(Display *, XErrorEvent *);
static int x_error;

/* The grabs also hold with Caps Lock and Num Lock (Mod2) on. */
static const unsigned lock_masks[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };

static int on_error(Display *d, XErrorEvent *e)
{
	if (d != dpy)
		return previous_handler ? previous_handler(d, e) : 0;
	x_error = e->error_code;
	return 0;
}

/* Opens the display on first use and takes the lock; X errors of the calls up to end() are kept
   in x_error instead of reaching the process's own handler. */
static int begin(void)
{
	pthread_mutex_lock(&lock);
	if (!dpy)
		dpy = XOpenDisplay(NULL);
	if (!dpy) {
		pthread_mutex_unlock(&lock);
		return 0;
	}
	x_error = 0;
	previous_handler = XSetErrorHandler(on_error);
	return 1;
}

static int end(void)
{
	XSync(dpy, False);
	XSetErrorHandler(previous_handler);
	pthread_mutex_unlock(&lock);
	return x_error;
}

static Atom atom(const char *name)
{
	return XInternAtom(dpy, name, False);
}

static KeySym keysym_of(unsigned vk)
{
	if ((vk >= '0' && vk <= '9'))
		return vk;
	if (vk >= 'A' && vk <= 'Z')
		return XK_a + (vk - 'A');
	if (vk >= 0x60 && vk <= 0x69)
		return XK_KP_0 + (vk - 0x60);
	if (vk >= 0x70 && vk <= 0x87)
		return XK_F1 + (vk - 0x70);
	switch (vk) {
	case 0x08: return XK_BackSpace;
	case 0x09: return XK_Tab;
	case 0x0D: return XK_Return;
	case 0x10: case 0xA0: return XK_Shift_L;
	case 0xA1: return XK_Shift_R;
	case 0x11: case 0xA2: return XK_Control_L;
	case 0xA3: return XK_Control_R;
	case 0x12: case 0xA4: return XK_Alt_L;
	case 0xA5: return XK_Alt_R;
	case 0x13: return XK_Pause;
	case 0x14: return XK_Caps_Lock;
	case 0x1B: return XK_Escape;
	case 0x20: return XK_space;
	case 0x21: return XK_Prior;
	case 0x22: return XK_Next;
	case 0x23: return XK_End;
	case 0x24: return XK_Home;
	case 0x25: return XK_Left;
	case 0x26: return XK_Up;
	case 0x27: return XK_Right;
	case 0x28: return XK_Down;
	case 0x2C: return XK_Print;
	case 0x2D: return XK_Insert;
	case 0x2E: return XK_Delete;
	case 0x5B: return XK_Super_L;
	case 0x5C: return XK_Super_R;
	case 0x6A: return XK_KP_Multiply;
	case 0x6B: return XK_KP_Add;
	case 0x6D: return XK_KP_Subtract;
	case 0x6E: return XK_KP_Decimal;
	case 0x6F: return XK_KP_Divide;
	case 0x90: return XK_Num_Lock;
	case 0x91: return XK_Scroll_Lock;
	case 0xBA: return XK_semicolon;
	case 0xBB: return XK_equal;
	case 0xBC: return XK_comma;
	case 0xBD: return XK_minus;
	case 0xBE: return XK_period;
	case 0xBF: return XK_slash;
	case 0xC0: return XK_grave;
	case 0xDB: return XK_bracketleft;
	case 0xDC: return XK_backslash;
	case 0xDD: return XK_bracketright;
	case 0xDE: return XK_apostrophe;
	}
	return NoSymbol;
}

static unsigned x_modifiers(unsigned fs)
{
	return (fs & 1 ? Mod1Mask : 0) | (fs & 2 ? ControlMask : 0) | (fs & 4 ? ShiftMask : 0) | (fs & 8 ? Mod4Mask : 0);
}

static void post(HWND hwnd, long msg, long wparam, long lparam)
{
	XEvent ev = { 0 };
	ev.xclient.type = ClientMessage;
	ev.xclient.window = hwnd;
	ev.xclient.message_type = atom("_SWF_PostMessageAtom");
	ev.xclient.format = 32;
	ev.xclient.data.l[0] = hwnd;
	ev.xclient.data.l[1] = msg;
	ev.xclient.data.l[2] = wparam;
	ev.xclient.data.l[3] = lparam;
	XSendEvent(dpy, hwnd, False, NoEventMask, &ev);
	XFlush(dpy);
}

/* An EWMH request about a managed window, sent to the root window for the window manager. */
static void ask_window_manager(HWND w, const char *type, long l0, long l1, long l2, long l3, long l4)
{
	XEvent ev = { 0 };
	ev.xclient.type = ClientMessage;
	ev.xclient.window = w;
	ev.xclient.message_type = atom(type);
	ev.xclient.format = 32;
	ev.xclient.data.l[0] = l0;
	ev.xclient.data.l[1] = l1;
	ev.xclient.data.l[2] = l2;
	ev.xclient.data.l[3] = l3;
	ev.xclient.data.l[4] = l4;
	XSendEvent(dpy, DefaultRootWindow(dpy), False, SubstructureRedirectMask | SubstructureNotifyMask, &ev);
}

/* The window itself or its nearest ancestor that the window manager manages (has WM_STATE). */
static HWND managed(HWND w)
{
	Window root, parent, *children;
	unsigned count;
	for (HWND v = w; v; v = parent) {
		Atom type;
		int format;
		unsigned long items, after;
		unsigned char *data = NULL;
		if (XGetWindowProperty(dpy, v, atom("WM_STATE"), 0, 2, False, AnyPropertyType,
		                       &type, &format, &items, &after, &data) == Success && data) {
			XFree(data);
			if (type != None)
				return v;
		}
		if (!XQueryTree(dpy, v, &root, &parent, &children, &count))
			break;
		if (children)
			XFree(children);
		if (parent == root)
			break;
	}
	return w;
}

static void *read_hotkeys(void *unused)
{
	for (;;) {
		begin();
		int fd = ConnectionNumber(dpy);
		while (XPending(dpy)) {
			XEvent ev;
			XNextEvent(dpy, &ev);
			if (ev.type != KeyPress)
				continue;
			unsigned mods = ev.xkey.state & (ShiftMask | ControlMask | Mod1Mask | Mod4Mask);
			for (int i = 0; i < 256; i++)
				if (hotkeys[i].used && hotkeys[i].code == ev.xkey.keycode && hotkeys[i].mods == mods)
					post(hotkeys[i].hwnd, WM_HOTKEY, hotkeys[i].id, (long)(hotkeys[i].vk << 16 | hotkeys[i].fs));
		}
		end();
		struct pollfd p = { fd, POLLIN, 0 };
		poll(&p, 1, 100);
	}
	return unused;
}

static void ungrab(struct hotkey *k)
{
	for (int i = 0; i < 4; i++)
		XUngrabKey(dpy, k->code, k->mods | lock_masks[i], DefaultRootWindow(dpy));
}

BOOL RegisterHotKey(HWND hwnd, int id, unsigned fs, unsigned vk)
{
	if (!begin())
		return 0;
	struct hotkey k = { hwnd, id, vk, fs, XKeysymToKeycode(dpy, keysym_of(vk)), x_modifiers(fs), 1 };
	struct hotkey *slot = NULL;
	for (int i = 0; i < 256; i++) {
		if (hotkeys[i].used && hotkeys[i].code == k.code && hotkeys[i].mods == k.mods)
			k.code = 0;
		if (!hotkeys[i].used && !slot)
			slot = &hotkeys[i];
	}
	if (k.code == 0 || !slot) {
		end();
		errno = ERROR_HOTKEY_ALREADY_REGISTERED;
		return 0;
	}
	for (int i = 0; i < 4; i++)
		XGrabKey(dpy, k.code, k.mods | lock_masks[i], DefaultRootWindow(dpy), False, GrabModeAsync, GrabModeAsync);
	XSync(dpy, False);
	/* Another client holds the combination: BadAccess, as Windows refuses it. */
	if (x_error) {
		ungrab(&k);
		end();
		errno = ERROR_HOTKEY_ALREADY_REGISTERED;
		return 0;
	}
	*slot = k;
	static int reading;
	if (!reading)
		reading = pthread_create(&reader, NULL, read_hotkeys, NULL) == 0;
	end();
	return 1;
}

BOOL UnregisterHotKey(HWND hwnd, int id)
{
	if (!begin())
		return 0;
	for (int i = 0; i < 256; i++)
		if (hotkeys[i].used && hotkeys[i].hwnd == hwnd && hotkeys[i].id == id) {
			ungrab(&hotkeys[i]);
			hotkeys[i].used = 0;
			end();
			return 1;
		}
	end();
	errno = ERROR_HOTKEY_NOT_REGISTERED;
	return 0;
}

/* X has no way to block the user's input; the call succeeds. */
BOOL BlockInput(BOOL block)
{
	return 1;
}

HWND GetForegroundWindow(void)
{
	if (!begin())
		return 0;
	Window focus;
	int revert;
	XGetInputFocus(dpy, &focus, &revert);
	end();
	return focus == None || focus == PointerRoot ? 0 : focus;
}

BOOL SetForegroundWindow(HWND hwnd)
{
	if (!hwnd || !begin())
		return 0;
	HWND top = managed(hwnd);
	ask_window_manager(top, "_NET_ACTIVE_WINDOW", 2, CurrentTime, 0, 0, 0);
	XRaiseWindow(dpy, top);
	XSetInputFocus(dpy, hwnd, RevertToParent, CurrentTime);
	return end() == 0;
}

unsigned SendInput(unsigned count, INPUT *inputs, int size)
{
	if (!begin())
		return 0;
	unsigned sent = 0;
	for (; sent < count; sent++) {
		INPUT *in = (INPUT *)((char *)inputs + (size_t)sent * size);
		if (in->type != INPUT_KEYBOARD)
			break;
		KeyCode code = XKeysymToKeycode(dpy, keysym_of(in->u.ki.wVk));
		if (!code)
			break;
		XTestFakeKeyEvent(dpy, code, !(in->u.ki.dwFlags & KEYEVENTF_KEYUP), CurrentTime);
	}
	end();
	return sent;
}

short GetAsyncKeyState(int vk)
{
	if (!begin())
		return 0;
	/* A generic modifier is down when either of its keys is. */
	KeySym syms[2] = { keysym_of(vk), NoSymbol };
	if (vk == 0x10) syms[1] = XK_Shift_R;
	if (vk == 0x11) syms[1] = XK_Control_R;
	if (vk == 0x12) syms[1] = XK_Alt_R;
	char keys[32];
	XQueryKeymap(dpy, keys);
	short state = 0;
	for (int i = 0; i < 2; i++) {
		KeyCode code = syms[i] == NoSymbol ? 0 : XKeysymToKeycode(dpy, syms[i]);
		if (code && (keys[code / 8] & (1 << (code % 8))))
			state = (short)0x8000;
	}
	end();
	return state;
}

static int has_state(HWND w, const char *name)
{
	Atom type, *states = NULL;
	int format, found = 0;
	unsigned long items, after;
	if (XGetWindowProperty(dpy, w, atom("_NET_WM_STATE"), 0, 64, False, XA_ATOM, &type, &format,
	                       &items, &after, (unsigned char **)&states) != Success || !states)
		return 0;
	for (unsigned long i = 0; i < items; i++)
		found |= states[i] == atom(name);
	XFree(states);
	return found;
}

BOOL IsZoomed(HWND hwnd)
{
	if (!hwnd || !begin())
		return 0;
	HWND top = managed(hwnd);
	BOOL zoomed = has_state(top, "_NET_WM_STATE_MAXIMIZED_VERT") && has_state(top, "_NET_WM_STATE_MAXIMIZED_HORZ");
	end();
	return zoomed;
}

/* SW_MAXIMIZE and SW_RESTORE set or clear the maximized state, SW_MINIMIZE iconifies, and the
   rest show the window. */
BOOL ShowWindow(HWND hwnd, int command)
{
	if (!hwnd || !begin())
		return 0;
	HWND top = managed(hwnd);
	switch (command) {
	case 2: case 6: case 7: case 11:
		XIconifyWindow(dpy, top, DefaultScreen(dpy));
		break;
	case 3: case 9:
		ask_window_manager(top, "_NET_WM_STATE", command == 3, atom("_NET_WM_STATE_MAXIMIZED_VERT"),
		                   atom("_NET_WM_STATE_MAXIMIZED_HORZ"), 1, 0);
		break;
	case 0:
		XUnmapWindow(dpy, top);
		break;
	default:
		XMapRaised(dpy, top);
	}
	return end() == 0;
}

/* WM_SYSCOMMAND with SC_MOVE or SC_SIZE starts the window manager's keyboard move or size; any
   other message goes to the window as Mono's posted window message. */
BOOL PostMessage(HWND hwnd, unsigned msg, uintptr_t wparam, intptr_t lparam)
{
	if (!hwnd || !begin())
		return 0;
	unsigned command = wparam & 0xFFF0;
	if (msg == WM_SYSCOMMAND && (command == SC_MOVE || command == SC_SIZE)) {
		Window root, child;
		int x, y, wx, wy;
		unsigned mask;
		XQueryPointer(dpy, DefaultRootWindow(dpy), &root, &child, &x, &y, &wx, &wy, &mask);
		/* The window manager must grab the keyboard: a hotkey's grab, active while its key is
		   still down, is given up first. */
		XUngrabKeyboard(dpy, CurrentTime);
		/* _NET_WM_MOVERESIZE_MOVE_KEYBOARD is 10, _NET_WM_MOVERESIZE_SIZE_KEYBOARD 9. */
		ask_window_manager(managed(hwnd), "_NET_WM_MOVERESIZE", x, y, command == SC_MOVE ? 10 : 9, 0, 1);
	} else {
		post(hwnd, msg, wparam, lparam);
	}
	return end() == 0;
}
