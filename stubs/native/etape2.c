/* Stand-in for etape2.dll, the step-2 engine (an engine that would outgrow its callers).
   Plain stand-in: it writes nothing and returns 0. */
#include <stdint.h>

int32_t etape2(const char *repertoire, const char *nom)
{
    (void)repertoire; (void)nom;
    return 0;
}
