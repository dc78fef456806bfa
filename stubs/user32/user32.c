/*
 * Stand-in for user32's IsWindow, which JallaRia imports from "user32.dll". Under Mono a
 * Control's Handle is an X window id, so the X server is asked whether that window is alive.
 */
#include <X11/Xlib.h>

static int ignore_error(Display *display, XErrorEvent *error)
{
	(void)display;
	(void)error;
	return 0;
}

int IsWindow(void *hWnd)
{
	static Display *display;
	XWindowAttributes attributes;
	int (*previous)(Display *, XErrorEvent *);
	int alive;

	if (hWnd == NULL || (display == NULL && (display = XOpenDisplay(NULL)) == NULL))
		return 0;
	previous = XSetErrorHandler(ignore_error);
	alive = XGetWindowAttributes(display, (Window)hWnd, &attributes) != 0;
	XSetErrorHandler(previous);
	return alive;
}
