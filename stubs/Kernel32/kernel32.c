/* Stand-in for the two Kernel32.dll calls HiPerfTimer makes, served from this machine's monotonic clock. */
#include <time.h>

int QueryPerformanceCounter(long long *count)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	*count = (long long)ts.tv_sec * 1000000000LL + ts.tv_nsec;
	return 1;
}

int QueryPerformanceFrequency(long long *freq)
{
	*freq = 1000000000LL;
	return 1;
}
