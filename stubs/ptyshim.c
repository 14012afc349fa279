/*
 * Stand-in shim for the serial adapter's modem lines (not part of BootISP itself).
 * Mono's SerialPort.Open sets RTS/DTR with TIOCMGET/TIOCMSET, which Linux pseudo-terminals
 * refuse with ENOTTY. Loaded with LD_PRELOAD, this wraps ioctl and, where the real call fails
 * with ENOTTY for those two requests, reports success (TIOCMGET: no lines set).
 * Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *) = 0;
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        errno = 0;
        return 0;
    }
    return result;
}
