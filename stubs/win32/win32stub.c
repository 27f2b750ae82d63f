/*
 * Stand-in for the Windows API functions that the project P/Invokes and that Mono on Linux
 * does not have. Mapped in by <dllmap dll="kernel32" ... os="!windows"/> in the .config files.
 *
 * kernel32: LoadLibraryW / LoadLibraryA, GetProcAddress, FreeLibrary, done with dlopen, dlsym
 * and dlclose. A module handle is the dlopen handle; NULL means failure, as on Windows.
 * Mono marshals CharSet.Unicode strings as UTF-16 and CharSet.Ansi strings as UTF-8.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>

#define EXPORT __attribute__((visibility("default")))

/* UTF-16 (as Mono passes a wide string) to a malloc'd UTF-8 string. */
static char *utf16_to_utf8(const uint16_t *s)
{
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(n * 3 + 1), *p = out;
    if (!out) return NULL;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[i + 1] - 0xDC00);
            i++;
        }
        if (c < 0x80) { *p++ = (char)c; }
        else if (c < 0x800) { *p++ = 0xC0 | (c >> 6); *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | (c >> 12); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | (c >> 18); *p++ = 0x80 | ((c >> 12) & 0x3F); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return out;
}

EXPORT void *LoadLibraryA(const char *path)
{
    if (!path) return NULL;
    return dlopen(path, RTLD_NOW | RTLD_LOCAL);
}

EXPORT void *LoadLibraryW(const uint16_t *path)
{
    if (!path) return NULL;
    char *p = utf16_to_utf8(path);
    if (!p) return NULL;
    void *h = dlopen(p, RTLD_NOW | RTLD_LOCAL);
    free(p);
    return h;
}

EXPORT void *GetProcAddress(void *module, const char *name)
{
    if (!module || !name) return NULL;
    return dlsym(module, name);
}

/* Returns nonzero (TRUE) on success, as on Windows. */
EXPORT int FreeLibrary(void *module)
{
    if (!module) return 0;
    return dlclose(module) == 0;
}
