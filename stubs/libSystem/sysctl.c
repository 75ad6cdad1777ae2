/*
 * Plain stand-in for macOS's libSystem (not rebuilt): sysctlbyname answering
 * machdep.cpu.brand_string with this machine's CPU name from /proc/cpuinfo. Built by stubs/install
 * into /usr/lib/libSystem.dylib, where the app's DllImport looks for it.
 */
#include <errno.h>
#include <stdio.h>
#include <string.h>

int sysctlbyname(const char *name, void *oldp, size_t *oldlenp, void *newp, size_t newlen)
{
    char line[512];
    char brand[256] = "";
    FILE *cpuinfo;
    size_t length;

    (void)newp;
    (void)newlen;
    if (name == NULL || strcmp(name, "machdep.cpu.brand_string") != 0)
    {
        errno = ENOENT;
        return -1;
    }

    cpuinfo = fopen("/proc/cpuinfo", "r");
    while (cpuinfo != NULL && fgets(line, sizeof line, cpuinfo) != NULL)
    {
        char *colon = strchr(line, ':');
        if (strncmp(line, "model name", 10) == 0 && colon != NULL)
        {
            snprintf(brand, sizeof brand, "%s", colon + 2);
            brand[strcspn(brand, "\n")] = '\0';
            break;
        }
    }
    if (cpuinfo != NULL)
        fclose(cpuinfo);

    length = strlen(brand) + 1;
    if (oldp != NULL)
        memcpy(oldp, brand, length);
    if (oldlenp != NULL)
        *oldlenp = length;
    return 0;
}
