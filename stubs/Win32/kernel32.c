/* Stand-in for the two kernel32.dll functions the add-in calls by P/Invoke
   (GetCommandLine, LoadLibrary), for Mono on Linux. Mapped by SeldeRia.dll.config. */
#include <dlfcn.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* The process's command line as Windows gives it: the arguments of /proc/self/cmdline
   joined by spaces, an argument holding a space in double quotes. Mono copies a returned
   string and then frees the native buffer, so each call hands out a fresh malloc'd copy. */
char *GetCommandLine(void)
{
    char buf[32768];
    size_t n = 0;
    FILE *f = fopen("/proc/self/cmdline", "rb");
    if (f) { n = fread(buf, 1, sizeof buf - 1, f); fclose(f); }
    buf[n] = 0;
    char *out = malloc(n * 3 + 1), *o = out;
    for (size_t i = 0; i < n; i += strlen(buf + i) + 1) {
        const char *arg = buf + i;
        int quote = strchr(arg, ' ') != NULL;
        if (o != out) *o++ = ' ';
        if (quote) *o++ = '"';
        o = stpcpy(o, arg);
        if (quote) *o++ = '"';
    }
    *o = 0;
    return out;
}

/* Loads a shared library by path; a Windows DLL cannot load here, so like Windows for a
   missing module it returns NULL with last error ERROR_MOD_NOT_FOUND (126). */
void *LoadLibrary(const char *name)
{
    void *h = name ? dlopen(name, RTLD_NOW) : NULL;
    if (!h) errno = 126;
    return h;
}
