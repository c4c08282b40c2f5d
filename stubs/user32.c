/* Stand-in for the two user32.dll calls that the service GUI makes, built only where Windows is
   not at hand. No other application listens here, so a broadcast is only printed. It is not
   project code. */
#include <stdio.h>

/* The same id in 0xC000..0xFFFF for the same string in every process: a hash of the string. */
unsigned int RegisterWindowMessage(const char *name)
{
    unsigned int hash = 2166136261u;
    while (*name)
        hash = (hash ^ (unsigned char)*name++) * 16777619u;
    return 0xC000 + hash % 0x4000;
}

int BroadcastSystemMessage(int flags, int *recipients, unsigned int message, int wParam, int lParam)
{
    printf("user32: BroadcastSystemMessage 0x%X\n", message);
    fflush(stdout);
    return 1;
}
