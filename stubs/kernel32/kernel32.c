/* Stand-in for the Windows system library kernel32, which Linux lacks: the one function the
   shared library calls (RegistryHelper's GetSystemDefaultLCID), built as libkernel32.so so that
   Mono finds it for DllImport("kernel32.dll") when the tests run the registry code. It gives the
   Windows locale ID of the system's default language (LANG): Russian or, otherwise, US English. */
#include <stdlib.h>
#include <string.h>

unsigned int GetSystemDefaultLCID(void)
{
    const char *lang = getenv("LANG");
    return (lang != NULL && strncmp(lang, "ru", 2) == 0) ? 1049 : 1033;
}
