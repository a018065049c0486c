/* Stand-in for urlmon.dll's UrlMkSetSessionOption, called by P/Invoke by the add-in's
   UserAgentUtil, for Mono on Linux. Mapped by SeldeRia.dll.config. */
#include <stdlib.h>
#include <string.h>

#define URLMON_OPTION_USERAGENT 0x10000001
#define S_OK 0
#define E_INVALIDARG ((int)0x80070057)

/* The session's user agent, kept for the life of the process. */
static char *user_agent;

int UrlMkSetSessionOption(int option, const char *buffer, int length, int reserved)
{
    (void)reserved;
    if (option != URLMON_OPTION_USERAGENT || !buffer || length < 0) return E_INVALIDARG;
    free(user_agent);
    user_agent = strndup(buffer, (size_t)length);
    return S_OK;
}
