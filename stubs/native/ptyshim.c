/* Stand-in for serial modem lines on a pty (LD_PRELOAD=libptyshim.so mono ...): TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC succeed there. */

/*
 * A pty has no modem lines, so the kernel refuses these ioctls and Mono's SerialPort fails to
 * open one end of a socat pair. Where the real ioctl fails on a terminal, the lines are kept per
 * descriptor here instead: DTR/RTS as last set, CTS/DSR/CD always on (the other end is there).
 */

#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

#define PRESENT (TIOCM_CTS | TIOCM_DSR | TIOCM_CD)

static int lines[1024];

__attribute__((visibility("default"))) int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    int *arg, result;

    va_start(ap, request);
    arg = va_arg(ap, int *);
    va_end(ap);
    if (!real) real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real(fd, request, arg);
    if (result == 0 || fd < 0 || fd >= 1024 || !isatty(fd)) return result;
    switch (request) {
    case TIOCMGET: *arg = lines[fd] | PRESENT; return 0;
    case TIOCMSET: lines[fd] = *arg; return 0;
    case TIOCMBIS: lines[fd] |= *arg; return 0;
    case TIOCMBIC: lines[fd] &= ~*arg; return 0;
    default: return result;
    }
}

/* A pty keeps no parity bit: the kernel clears PARENB, and glibc's tcsetattr then reports EINVAL
   (e.g. when SerialPort opens the pty again with even parity). On a pty everything else applied
   counts as done. */
__attribute__((visibility("default"))) int tcsetattr(int fd, int action, const struct termios *t)
{
    static int (*real)(int, int, const struct termios *);
    struct termios now;
    char name[64];
    int result;

    if (!real) real = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
    result = real(fd, action, t);
    if (result == 0 || errno != EINVAL || !(t->c_cflag & PARENB)) return result;
    if (ttyname_r(fd, name, sizeof name) != 0 || strncmp(name, "/dev/pts/", 9) != 0) return result;
    if (tcgetattr(fd, &now) != 0 || (now.c_cflag | PARENB | PARODD) != (t->c_cflag | PARENB | PARODD)) return result;
    errno = 0;
    return 0;
}
