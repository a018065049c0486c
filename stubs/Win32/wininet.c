/* Stand-in for wininet.dll's InternetSetCookie, called by P/Invoke by the add-in's web forms,
   for Mono on Linux. Mapped by SeldeRia.dll.config. Cookies are kept in memory per URL and
   name for the life of the process, like wininet's session cookies. */
#include <stdlib.h>
#include <string.h>

struct cookie { char *url, *name, *data; struct cookie *next; };
static struct cookie *cookies;

/* A NULL name means the data itself is "name=value"; the part before '=' is the name. */
int InternetSetCookie(const char *url, const char *name, const char *data)
{
    if (!url || !*url || !data) return 0;
    size_t len = name ? strlen(name) : strcspn(data, "=");
    struct cookie *c = cookies;
    while (c && !(strcmp(c->url, url) == 0 && strlen(c->name) == len && strncmp(c->name, name ? name : data, len) == 0))
        c = c->next;
    if (!c) {
        c = calloc(1, sizeof *c);
        c->url = strdup(url);
        c->name = strndup(name ? name : data, len);
        c->next = cookies;
        cookies = c;
    }
    free(c->data);
    c->data = strdup(data);
    return 1;
}
