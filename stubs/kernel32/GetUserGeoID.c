/*
 * Stand-in for the Windows API function GetUserGeoID of kernel32.dll, which Linux lacks; the DTM
 * asks it for the user's nation. Built into libkernel32.so beside the DTM, whose
 * DDFDTFrameWork.dll.config maps the call here under Mono. The nation is taken from the territory
 * of the user's locale (LC_ALL, else LANG): Japan (122) and the United States (244); any other
 * nation, or another geo class, is not available (-1).
 */
#include <stdlib.h>
#include <string.h>

#define GEOCLASS_NATION 16
#define GEOID_NOT_AVAILABLE -1

int GetUserGeoID(int geoClass)
{
    const char *locale = getenv("LC_ALL");
    if (locale == NULL || *locale == '\0')
    {
        locale = getenv("LANG");
    }
    if (geoClass != GEOCLASS_NATION || locale == NULL)
    {
        return GEOID_NOT_AVAILABLE;
    }
    if (strstr(locale, "_JP") != NULL)
    {
        return 122;
    }
    return (strstr(locale, "_US") != NULL) ? 244 : GEOID_NOT_AVAILABLE;
}
