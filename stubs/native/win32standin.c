/* Stand-in for Windows (kernel32, setupapi, hid, user32) under Mono on Linux: one virtual HID class whose devices are relayed to DeviceStandIn over loopback TCP. */

/*
 * Built as libwin32standin.so; assemblies that P/Invoke the Windows DLLs reach it through
 * os="!windows" dllmaps in <assembly>.config.
 *
 * Relay (port from WIN32STANDIN_HID_PORT, read at each enumeration and open, 127.0.0.1 only):
 *   "LIST\n"       -> one line per device "VVVV PPPP RRRR <product string>\n", then the listener closes;
 *   "OPEN PPPP\n"  -> "OK\n" (then raw 64-byte reports both ways) or "NO\n".
 * Device path: \\?\hid#vid_vvvv&pid_pppp#<n>#{4d1e55b2-f16f-11cf-88cb-001111000030}, n = index in the list.
 *
 * Last error: Mono reads errno after a SetLastError=true call, so every entry point leaves the
 * Win32 error code there (0 on success) as its last action.
 */

#include <errno.h>
#include <netinet/in.h>
#include <netinet/tcp.h>
#include <arpa/inet.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

typedef int BOOL;
typedef uint32_t DWORD;
typedef void *HANDLE;

typedef struct { uint32_t Data1; uint16_t Data2; uint16_t Data3; uint8_t Data4[8]; } GUID;

/* SP_DEVICE_INTERFACE_DATA: 32 bytes on x64. */
typedef struct { DWORD cbSize; GUID InterfaceClassGuid; DWORD Flags; uintptr_t Reserved; } SP_DEVICE_INTERFACE_DATA;
/* SP_DEVINFO_DATA: 32 bytes on x64. */
typedef struct { DWORD cbSize; GUID ClassGuid; DWORD DevInst; uintptr_t Reserved; } SP_DEVINFO_DATA;
/* HIDD_ATTRIBUTES: 12 bytes. */
typedef struct { uint32_t Size; uint16_t VendorID; uint16_t ProductID; uint16_t VersionNumber; } HIDD_ATTRIBUTES;
/* HIDP_CAPS: 64 bytes. */
typedef struct {
    uint16_t Usage, UsagePage, InputReportByteLength, OutputReportByteLength, FeatureReportByteLength;
    uint16_t Reserved[17];
    uint16_t NumberLinkCollectionNodes, NumberInputButtonCaps, NumberInputValueCaps, NumberInputDataIndices;
    uint16_t NumberOutputButtonCaps, NumberOutputValueCaps, NumberOutputDataIndices;
    uint16_t NumberFeatureButtonCaps, NumberFeatureValueCaps, NumberFeatureDataIndices;
} HIDP_CAPS;

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_DEVICE_NOT_CONNECTED 1167
#define ERROR_INVALID_USER_BUFFER 1784
#define HIDP_STATUS_SUCCESS 0x00110000
#define HIDP_STATUS_INVALID_PREPARSED_DATA 0xC0110001u
#define DIGCF_ALLCLASSES 0x4
#define SPINT_ACTIVE 0x1
#define GENERIC_READ 0x80000000u
#define GENERIC_WRITE 0x40000000u
#define INVALID_HANDLE_VALUE ((HANDLE)(intptr_t)-1)

#define REPORT 64
#define MAX_DEVICES 16
#define MAX_PRODUCT 255
#define DETAIL_HEADER 8 /* sizeof(SP_DEVICE_INTERFACE_DETAIL_DATA_A/W) on x64 */

static const GUID hid_guid = { 0x4d1e55b2, 0xf16f, 0x11cf, { 0x88, 0xcb, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 } };
static const GUID hid_class_guid = { 0x745a17a0, 0x74d3, 0x11d0, { 0xb6, 0xfe, 0x00, 0xa0, 0xc9, 0x0f, 0x57, 0xda } };

typedef struct {
    unsigned vendor, product, version;
    char name[MAX_PRODUCT + 1]; /* UTF-8 */
} device_entry;

enum kind { K_INFOSET, K_FILE, K_PREPARSED, K_NOTIFY };

/* Every handle given out is one of these, kept in a list so that unknown values are refused
   without being dereferenced. */
typedef struct object {
    struct object *next;
    enum kind kind;
    int fd;                   /* K_FILE: relay socket, -1 for a query-only open */
    int count;                /* K_INFOSET: number of devices */
    device_entry dev;         /* K_FILE, K_PREPARSED: the device */
    device_entry *devs;       /* K_INFOSET */
} object;

static object *objects;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static BOOL done(BOOL result, int error) { errno = error; return result; }

static object *new_object(enum kind kind)
{
    object *o = calloc(1, sizeof *o);
    if (!o) return NULL;
    o->kind = kind;
    o->fd = -1;
    pthread_mutex_lock(&lock);
    o->next = objects;
    objects = o;
    pthread_mutex_unlock(&lock);
    return o;
}

/* Finds a live handle of the given kind; with remove set, also unlinks it. */
static object *find(HANDLE h, enum kind kind, int remove, object *copy)
{
    object **p, *o = NULL;
    pthread_mutex_lock(&lock);
    for (p = &objects; *p; p = &(*p)->next)
        if (*p == (object *)h && (*p)->kind == kind) {
            o = *p;
            if (copy) *copy = *o;
            if (remove) *p = o->next;
            break;
        }
    pthread_mutex_unlock(&lock);
    return o;
}

/* ---- relay ---- */

static int relay_port(void)
{
    const char *s = getenv("WIN32STANDIN_HID_PORT");
    char *end;
    long port;
    if (!s || !*s) return 0;
    port = strtol(s, &end, 10);
    return (*end == 0 && port > 0 && port < 65536) ? (int)port : 0;
}

static int send_all(int fd, const void *buf, size_t n)
{
    const char *p = buf;
    while (n > 0) {
        ssize_t k = send(fd, p, n, MSG_NOSIGNAL);
        if (k < 0 && errno == EINTR) continue;
        if (k <= 0) return -1;
        p += k;
        n -= (size_t)k;
    }
    return 0;
}

/* Reads exactly n bytes; -1 on error or end of stream. */
static int recv_all(int fd, void *buf, size_t n)
{
    char *p = buf;
    while (n > 0) {
        ssize_t k = recv(fd, p, n, 0);
        if (k < 0 && errno == EINTR) continue;
        if (k <= 0) return -1;
        p += k;
        n -= (size_t)k;
    }
    return 0;
}

static void set_timeout(int fd, int seconds)
{
    struct timeval tv = { seconds, 0 };
    setsockopt(fd, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
    setsockopt(fd, SOL_SOCKET, SO_SNDTIMEO, &tv, sizeof tv);
}

/* Connects to the listener and sends one command line; -1 when there is no listener. */
static int relay_connect(const char *command)
{
    struct sockaddr_in addr;
    int fd, port = relay_port(), one = 1, r;
    if (!port) return -1;
    fd = socket(AF_INET, SOCK_STREAM | SOCK_CLOEXEC, 0);
    if (fd < 0) return -1;
    memset(&addr, 0, sizeof addr);
    addr.sin_family = AF_INET;
    addr.sin_port = htons((uint16_t)port);
    addr.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
    r = connect(fd, (struct sockaddr *)&addr, sizeof addr);
    if (r < 0 && errno == EINTR) {
        /* The connection goes on in the background; wait for its outcome. */
        struct pollfd pfd = { fd, POLLOUT, 0 };
        socklen_t len = sizeof r;
        while (poll(&pfd, 1, 5000) < 0 && errno == EINTR) { }
        if (getsockopt(fd, SOL_SOCKET, SO_ERROR, &r, &len) < 0) r = -1;
    }
    if (r != 0) { close(fd); return -1; }
    setsockopt(fd, IPPROTO_TCP, TCP_NODELAY, &one, sizeof one);
    set_timeout(fd, 5); /* a listener that stops answering the handshake must not hang the caller */
    if (send_all(fd, command, strlen(command)) < 0) { close(fd); return -1; }
    return fd;
}

/* Reads one '\n'-terminated line (without it); -1 at end of stream or on error. */
static int read_line(int fd, char *line, size_t size)
{
    size_t n = 0;
    for (;;) {
        char c;
        ssize_t k = recv(fd, &c, 1, 0);
        if (k < 0 && errno == EINTR) continue;
        if (k <= 0) { line[n] = 0; return n ? (int)n : -1; }
        if (c == '\n') break;
        if (n + 1 < size) line[n++] = c;
    }
    if (n && line[n - 1] == '\r') n--;
    line[n] = 0;
    return (int)n;
}

/* Asks the listener for its devices; returns how many were filled in (0 with no listener). */
static int list_devices(device_entry *devs, int max)
{
    char line[512];
    int count = 0, fd = relay_connect("LIST\n");
    if (fd < 0) return 0;
    while (read_line(fd, line, sizeof line) >= 0) {
        device_entry d;
        int skip = 0;
        memset(&d, 0, sizeof d);
        if (sscanf(line, "%4x %4x %4x %n", &d.vendor, &d.product, &d.version, &skip) < 3 || skip == 0)
            continue;
        strncpy(d.name, line + skip, MAX_PRODUCT);
        if (count < max) devs[count++] = d;
    }
    close(fd);
    return count;
}

static void device_path(const device_entry *d, int index, char *out, size_t size)
{
    snprintf(out, size, "\\\\?\\hid#vid_%04x&pid_%04x#%d#{4d1e55b2-f16f-11cf-88cb-001111000030}",
             d->vendor, d->product, index);
}

/* ---- text ---- */

/* UTF-8 -> UTF-16LE with a terminating zero; returns code units written (without the zero)
   or -1 when out (units long) is too small. */
static int utf8_to_utf16(const char *s, uint16_t *out, size_t units)
{
    const unsigned char *p = (const unsigned char *)s;
    size_t n = 0;
    while (*p) {
        uint32_t c;
        int extra;
        if (*p < 0x80) { c = *p; extra = 0; }
        else if ((*p & 0xE0) == 0xC0) { c = *p & 0x1F; extra = 1; }
        else if ((*p & 0xF0) == 0xE0) { c = *p & 0x0F; extra = 2; }
        else if ((*p & 0xF8) == 0xF0) { c = *p & 0x07; extra = 3; }
        else { c = 0xFFFD; extra = 0; }
        p++;
        while (extra-- > 0 && (*p & 0xC0) == 0x80) c = (c << 6) | (*p++ & 0x3F);
        if (c >= 0x10000) {
            if (n + 2 >= units) return -1;
            c -= 0x10000;
            out[n++] = (uint16_t)(0xD800 | (c >> 10));
            out[n++] = (uint16_t)(0xDC00 | (c & 0x3FF));
        } else {
            if (n + 1 >= units) return -1;
            out[n++] = (uint16_t)c;
        }
    }
    if (n >= units) return -1;
    out[n] = 0;
    return (int)n;
}

/* The path as 8-bit text, from UTF-16LE or UTF-8 input (non-ASCII characters become '?'). */
static void path_text(const void *path, int wide, char *out, size_t size)
{
    size_t n = 0;
    if (wide) {
        const uint16_t *w = path;
        for (; w[n] && n + 1 < size; n++) out[n] = w[n] < 0x80 ? (char)w[n] : '?';
    } else {
        const char *a = path;
        for (; a[n] && n + 1 < size; n++) out[n] = a[n];
    }
    out[n] = 0;
}

/* ---- kernel32 ---- */

static HANDLE create_file(const char *path, DWORD access)
{
    char lower[600], command[32], ok[8];
    device_entry devs[MAX_DEVICES];
    unsigned vendor, product;
    int index, count, i, found = -1;
    object *o;
    size_t k;

    for (k = 0; path[k] && k + 1 < sizeof lower; k++) lower[k] = (char)((path[k] >= 'A' && path[k] <= 'Z') ? path[k] + 32 : path[k]);
    lower[k] = 0;
    if (strncmp(lower, "\\\\?\\hid#", 8) != 0
        || sscanf(lower + 8, "vid_%4x&pid_%4x#%d#", &vendor, &product, &index) != 3)
        return errno = ERROR_FILE_NOT_FOUND, INVALID_HANDLE_VALUE;

    /* The device must still be listed: the exact index if it matches, else the first with the same ids. */
    count = list_devices(devs, MAX_DEVICES);
    if (index >= 0 && index < count && devs[index].vendor == vendor && devs[index].product == product)
        found = index;
    for (i = 0; found < 0 && i < count; i++)
        if (devs[i].vendor == vendor && devs[i].product == product) found = i;
    if (found < 0)
        return errno = ERROR_FILE_NOT_FOUND, INVALID_HANDLE_VALUE;

    o = new_object(K_FILE);
    if (!o) return errno = ERROR_FILE_NOT_FOUND, INVALID_HANDLE_VALUE;
    o->dev = devs[found];
    if (access & (GENERIC_READ | GENERIC_WRITE)) {
        /* Access 0 is a query-only open (attributes, strings) and does not claim the device. */
        snprintf(command, sizeof command, "OPEN %04X\n", product);
        o->fd = relay_connect(command);
        if (o->fd < 0 || read_line(o->fd, ok, sizeof ok) < 0 || strcmp(ok, "OK") != 0) {
            int error = o->fd < 0 ? ERROR_FILE_NOT_FOUND : ERROR_ACCESS_DENIED;
            if (o->fd >= 0) close(o->fd);
            find(o, K_FILE, 1, NULL);
            free(o);
            return errno = error, INVALID_HANDLE_VALUE;
        }
        set_timeout(o->fd, 0); /* from here ReadFile waits for the next report as long as it takes */
    }
    errno = 0;
    return o;
}

static HANDLE create_file_any(const void *path, int wide, DWORD access)
{
    char text[600];
    if (!path) return errno = ERROR_INVALID_PARAMETER, INVALID_HANDLE_VALUE;
    path_text(path, wide, text, sizeof text);
    return create_file(text, access);
}

EXPORT HANDLE CreateFileA(const char *path, DWORD access, DWORD share, void *sa, DWORD disposition, DWORD flags, HANDLE template_file)
{
    (void)share; (void)sa; (void)disposition; (void)flags; (void)template_file;
    return create_file_any(path, 0, access);
}

EXPORT HANDLE CreateFileW(const uint16_t *path, DWORD access, DWORD share, void *sa, DWORD disposition, DWORD flags, HANDLE template_file)
{
    (void)share; (void)sa; (void)disposition; (void)flags; (void)template_file;
    return create_file_any(path, 1, access);
}

/* Reached by a declaration named "CreateFile" whatever its CharSet: device paths start with
   '\', so a zero second byte means UTF-16. */
EXPORT HANDLE CreateFile(const char *path, DWORD access, DWORD share, void *sa, DWORD disposition, DWORD flags, HANDLE template_file)
{
    (void)share; (void)sa; (void)disposition; (void)flags; (void)template_file;
    return create_file_any(path, path && path[0] && path[1] == 0, access);
}

EXPORT BOOL ReadFile(HANDLE h, void *buffer, DWORD size, DWORD *read, void *overlapped)
{
    object o;
    (void)overlapped;
    if (read) *read = 0;
    if (!find(h, K_FILE, 0, &o)) return done(0, ERROR_INVALID_HANDLE);
    if (o.fd < 0) return done(0, ERROR_ACCESS_DENIED);
    if (!buffer || size < REPORT) return done(0, ERROR_INVALID_USER_BUFFER);
    if (recv_all(o.fd, buffer, REPORT) < 0) return done(0, ERROR_DEVICE_NOT_CONNECTED);
    if (read) *read = REPORT;
    return done(1, 0);
}

EXPORT BOOL WriteFile(HANDLE h, const void *buffer, DWORD size, DWORD *written, void *overlapped)
{
    object o;
    (void)overlapped;
    if (written) *written = 0;
    if (!find(h, K_FILE, 0, &o)) return done(0, ERROR_INVALID_HANDLE);
    if (o.fd < 0) return done(0, ERROR_ACCESS_DENIED);
    if (!buffer || size != REPORT) return done(0, ERROR_INVALID_USER_BUFFER);
    if (send_all(o.fd, buffer, REPORT) < 0) return done(0, ERROR_DEVICE_NOT_CONNECTED);
    if (written) *written = REPORT;
    return done(1, 0);
}

EXPORT BOOL CloseHandle(HANDLE h)
{
    object *o = find(h, K_FILE, 1, NULL);
    if (!o) return done(0, ERROR_INVALID_HANDLE);
    if (o->fd >= 0) {
        shutdown(o->fd, SHUT_RDWR); /* wakes a ReadFile waiting on another thread */
        close(o->fd);
    }
    free(o);
    return done(1, 0);
}

/* All I/O here is synchronous, so the calling thread never has a request pending to cancel. */
EXPORT BOOL CancelIo(HANDLE h)
{
    if (!find(h, K_FILE, 0, NULL)) return done(0, ERROR_INVALID_HANDLE);
    return done(1, 0);
}

/* ---- setupapi ---- */

static HANDLE get_class_devs(const GUID *guid, DWORD flags)
{
    object *o = new_object(K_INFOSET);
    if (!o) return errno = ERROR_INVALID_PARAMETER, INVALID_HANDLE_VALUE;
    if ((flags & DIGCF_ALLCLASSES) || (guid && memcmp(guid, &hid_guid, sizeof *guid) == 0)) {
        o->devs = calloc(MAX_DEVICES, sizeof *o->devs);
        if (o->devs) o->count = list_devices(o->devs, MAX_DEVICES);
    }
    errno = 0;
    return o;
}

EXPORT HANDLE SetupDiGetClassDevsA(const GUID *guid, const char *enumerator, void *parent, DWORD flags)
{
    (void)enumerator; (void)parent;
    return get_class_devs(guid, flags);
}

EXPORT HANDLE SetupDiGetClassDevsW(const GUID *guid, const uint16_t *enumerator, void *parent, DWORD flags)
{
    (void)enumerator; (void)parent;
    return get_class_devs(guid, flags);
}

EXPORT BOOL SetupDiDestroyDeviceInfoList(HANDLE set)
{
    object *o = find(set, K_INFOSET, 1, NULL);
    if (!o) return done(0, ERROR_INVALID_HANDLE);
    free(o->devs);
    free(o);
    return done(1, 0);
}

EXPORT BOOL SetupDiEnumDeviceInterfaces(HANDLE set, void *info, const GUID *guid, DWORD index, SP_DEVICE_INTERFACE_DATA *data)
{
    object o;
    (void)info;
    if (!find(set, K_INFOSET, 0, &o)) return done(0, ERROR_INVALID_HANDLE);
    if (!data || data->cbSize != sizeof *data) return done(0, ERROR_INVALID_USER_BUFFER);
    if (!guid || memcmp(guid, &hid_guid, sizeof *guid) != 0 || index >= (DWORD)o.count)
        return done(0, ERROR_NO_MORE_ITEMS);
    data->InterfaceClassGuid = hid_guid;
    data->Flags = SPINT_ACTIVE;
    data->Reserved = (uintptr_t)index + 1;
    return done(1, 0);
}

/* Shared by the A and W forms: wide selects UTF-16 for the path. */
static BOOL get_detail(HANDLE set, const SP_DEVICE_INTERFACE_DATA *data, void *detail, DWORD size, DWORD *required,
                       SP_DEVINFO_DATA *info, int wide)
{
    object o;
    char path[300];
    size_t len, need;
    int index;
    if (!find(set, K_INFOSET, 0, &o)) return done(0, ERROR_INVALID_HANDLE);
    if (!data || data->cbSize != sizeof *data) return done(0, ERROR_INVALID_USER_BUFFER);
    index = (int)data->Reserved - 1;
    if (index < 0 || index >= o.count) return done(0, ERROR_INVALID_PARAMETER);
    device_path(&o.devs[index], index, path, sizeof path);
    len = strlen(path);
    need = 4 + (len + 1) * (wide ? 2 : 1);
    if (required) *required = (DWORD)need;
    if (!detail || size < need) return done(0, ERROR_INSUFFICIENT_BUFFER);
    if (*(DWORD *)detail != DETAIL_HEADER) return done(0, ERROR_INVALID_USER_BUFFER);
    if (wide) {
        uint16_t *w = (uint16_t *)((char *)detail + 4);
        size_t k;
        for (k = 0; k <= len; k++) w[k] = (unsigned char)path[k];
    } else {
        memcpy((char *)detail + 4, path, len + 1);
    }
    if (info && info->cbSize == sizeof *info) {
        info->ClassGuid = hid_class_guid;
        info->DevInst = (DWORD)index + 1;
        info->Reserved = 0;
    }
    return done(1, 0);
}

EXPORT BOOL SetupDiGetDeviceInterfaceDetailW(HANDLE set, const SP_DEVICE_INTERFACE_DATA *data, void *detail, DWORD size,
                                             DWORD *required, SP_DEVINFO_DATA *info)
{
    return get_detail(set, data, detail, size, required, info, 1);
}

EXPORT BOOL SetupDiGetDeviceInterfaceDetailA(HANDLE set, const SP_DEVICE_INTERFACE_DATA *data, void *detail, DWORD size,
                                             DWORD *required, SP_DEVINFO_DATA *info)
{
    return get_detail(set, data, detail, size, required, info, 0);
}

/* ---- hid ---- */

EXPORT void HidD_GetHidGuid(GUID *guid)
{
    if (guid) *guid = hid_guid;
    errno = 0;
}

EXPORT BOOL HidD_GetAttributes(HANDLE h, HIDD_ATTRIBUTES *attributes)
{
    object o;
    if (!find(h, K_FILE, 0, &o)) return done(0, ERROR_INVALID_HANDLE);
    if (!attributes) return done(0, ERROR_INVALID_PARAMETER);
    attributes->Size = sizeof *attributes;
    attributes->VendorID = (uint16_t)o.dev.vendor;
    attributes->ProductID = (uint16_t)o.dev.product;
    attributes->VersionNumber = (uint16_t)o.dev.version;
    return done(1, 0);
}

EXPORT BOOL HidD_GetProductString(HANDLE h, void *buffer, uint32_t length)
{
    object o;
    if (!find(h, K_FILE, 0, &o)) return done(0, ERROR_INVALID_HANDLE);
    if (!buffer || utf8_to_utf16(o.dev.name, buffer, length / 2) < 0) return done(0, ERROR_INSUFFICIENT_BUFFER);
    return done(1, 0);
}

EXPORT BOOL HidD_GetPreparsedData(HANDLE h, void **preparsed)
{
    object o, *p;
    if (!find(h, K_FILE, 0, &o)) return done(0, ERROR_INVALID_HANDLE);
    if (!preparsed) return done(0, ERROR_INVALID_PARAMETER);
    p = new_object(K_PREPARSED);
    if (!p) return done(0, ERROR_INVALID_PARAMETER);
    p->dev = o.dev;
    *preparsed = p;
    return done(1, 0);
}

EXPORT BOOL HidD_FreePreparsedData(void *preparsed)
{
    object *p = find(preparsed, K_PREPARSED, 1, NULL);
    if (!p) return done(0, ERROR_INVALID_HANDLE);
    free(p);
    return done(1, 0);
}

/* One vendor-defined top-level collection (UsagePage 0xFF00, Usage 1) with 64-byte input and
   output reports, report id included. */
EXPORT uint32_t HidP_GetCaps(void *preparsed, HIDP_CAPS *caps)
{
    if (!find(preparsed, K_PREPARSED, 0, NULL) || !caps) {
        errno = ERROR_INVALID_PARAMETER;
        return HIDP_STATUS_INVALID_PREPARSED_DATA;
    }
    memset(caps, 0, sizeof *caps);
    caps->Usage = 1;
    caps->UsagePage = 0xFF00;
    caps->InputReportByteLength = REPORT;
    caps->OutputReportByteLength = REPORT;
    caps->NumberLinkCollectionNodes = 1;
    caps->NumberInputValueCaps = 1;
    caps->NumberInputDataIndices = 1;
    caps->NumberOutputValueCaps = 1;
    caps->NumberOutputDataIndices = 1;
    errno = 0;
    return HIDP_STATUS_SUCCESS;
}

/* ---- user32 ---- */

/* Registration is kept until unregistered; no WM_DEVICECHANGE is ever posted, as Mono's
   windows have no Win32 message queue to post it to. */
EXPORT HANDLE RegisterDeviceNotificationW(HANDLE recipient, const void *filter, DWORD flags)
{
    object *o;
    (void)flags;
    if (!recipient || !filter || *(const DWORD *)filter < 12) return errno = ERROR_INVALID_PARAMETER, NULL;
    o = new_object(K_NOTIFY);
    errno = o ? 0 : ERROR_INVALID_PARAMETER;
    return o;
}

EXPORT BOOL UnregisterDeviceNotification(HANDLE notification)
{
    object *o = find(notification, K_NOTIFY, 1, NULL);
    if (!o) return done(0, ERROR_INVALID_HANDLE);
    free(o);
    return done(1, 0);
}
