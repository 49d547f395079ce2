/* Stand-in for the Windows Internet API's connected-state call (wininet.dll), built as libwininet.so. */
#include <ifaddrs.h>
#include <net/if.h>
#include <stdlib.h>

#define INTERNET_CONNECTION_LAN 0x02
#define INTERNET_CONNECTION_PROXY 0x04

/* Sets the LAN flag when an interface other than loopback is up and the proxy flag when
   http_proxy is set; returns nonzero when any flag is set. */
int InternetGetConnectedState(int *flags, int reserved)
{
	struct ifaddrs *list, *a;
	int found = 0;
	(void)reserved;
	if (getifaddrs(&list) == 0)
	{
		for (a = list; a != NULL; a = a->ifa_next)
			if ((a->ifa_flags & IFF_UP) && !(a->ifa_flags & IFF_LOOPBACK))
				found = INTERNET_CONNECTION_LAN;
		freeifaddrs(list);
	}
	if (getenv("http_proxy") != NULL)
		found |= INTERNET_CONNECTION_PROXY;
	*flags = found;
	return found != 0;
}
