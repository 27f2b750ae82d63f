/*
 * Stand-in for the kernel32 named mutex that the program P/Invokes (CreateMutexW, CloseHandle),
 * built into libwin32stub.so (see win32stub.c). Mono's own named Mutex is seen by its own process
 * only; this one is seen by every process of the session.
 *
 * A named mutex is a lock file, $XDG_RUNTIME_DIR (else /tmp) / win32-mutex-<uid>-<name>, held
 * with flock by the process that created the mutex first. CreateMutexW always returns a handle
 * (the open file) and sets the last error, which Mono reads from errno for SetLastError=true:
 * 0 for the creator, ERROR_ALREADY_EXISTS (183) when another process holds it. The mutex lasts
 * while its creator keeps the handle open; CloseHandle (or the end of the process) frees it.
 * Unnamed mutexes, ownership and waiting are not served.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/file.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define ERROR_ALREADY_EXISTS 183
#define ERROR_INVALID_HANDLE 6

EXPORT void *CreateMutexW(void *attributes, int initial_owner, const uint16_t *name)
{
    (void)attributes; (void)initial_owner;
    if (!name) { errno = EINVAL; return NULL; }

    char file[512];
    const char *dir = getenv("XDG_RUNTIME_DIR");
    int n = snprintf(file, sizeof file, "%s/win32-mutex-%u-", dir && *dir ? dir : "/tmp", (unsigned)getuid());
    /* The name's characters, those not safe in a file name as '_'. */
    for (const uint16_t *p = name; *p && n < (int)sizeof file - 1; p++)
        file[n++] = (*p < 0x80 && *p != '/' && *p != '\\' && *p > ' ') ? (char)*p : '_';
    file[n] = 0;

    int fd = open(file, O_RDWR | O_CREAT | O_CLOEXEC, 0600);
    if (fd < 0) return NULL;
    int taken = flock(fd, LOCK_EX | LOCK_NB) != 0 && errno == EWOULDBLOCK;
    errno = taken ? ERROR_ALREADY_EXISTS : 0;
    return (void *)(intptr_t)(fd + 1);
}

EXPORT int CloseHandle(void *handle)
{
    int fd = (int)(intptr_t)handle - 1;
    if (fd < 0 || close(fd) != 0) { errno = ERROR_INVALID_HANDLE; return 0; }
    errno = 0;
    return 1;
}
