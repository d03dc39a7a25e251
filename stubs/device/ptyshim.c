/* Modem-line shim for Mono on a pseudo-terminal (LD_PRELOAD): a pty has no modem lines, so
 * TIOCMGET/TIOCMBIS/TIOCMBIC fail with ENOTTY and Mono's SerialPort.Open gives up. Here they
 * succeed with no lines set; every other request goes to the real ioctl.
 * Build: gcc -shared -fPIC -o stubs/device/libptyshim.so stubs/device/ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, req);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (req == TIOCMGET) { if (arg) *(int *)arg = 0; return 0; }
    if (req == TIOCMBIS || req == TIOCMBIC) return 0;
    if (!real_ioctl) real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    return real_ioctl(fd, req, arg);
}
