/* Stand-in for FactoryAddOn.dll, which the rework variant of the service GUI installs first,
   built only where it is not at hand. It always reports success. It is not project code. */
#include <stdio.h>

int InstallFactoryAddOn(void)
{
    printf("FactoryAddOn: InstallFactoryAddOn\n");
    fflush(stdout);
    return 0;
}
