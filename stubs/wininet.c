/*
 * Stand-in for the Windows wininet.dll function InternetGetConnectedState that
 * InternetHelper.IsConnectInternet calls. Built with gcc into libwininet.so next to CaldaRen.dll.
 * Reports connected (non-zero) when a network interface other than loopback is up and running.
 */
#include <stddef.h>
#include <ifaddrs.h>
#include <net/if.h>

int InternetGetConnectedState(int description, int reservedValue)
{
    struct ifaddrs *list;
    int connected = 0;
    if (getifaddrs(&list) != 0)
        return 0;
    for (struct ifaddrs *ifa = list; ifa != NULL; ifa = ifa->ifa_next)
    {
        if ((ifa->ifa_flags & IFF_UP) && (ifa->ifa_flags & IFF_RUNNING) && !(ifa->ifa_flags & IFF_LOOPBACK))
            connected = 1;
    }
    freeifaddrs(list);
    return connected;
}
