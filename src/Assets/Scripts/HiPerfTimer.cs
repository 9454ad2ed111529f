/*
 * Measures elapsed seconds with the Windows performance counter. Start and Stop each record a
 * counter reading, and Duration divides their difference by the counter frequency.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

internal class HiPerfTimer
{
	private long startTime;

	private long stopTime;

	private long freq;

	[DllImport("Kernel32.dll")]
	private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

	[DllImport("Kernel32.dll")]
	private static extern bool QueryPerformanceFrequency(out long lpFrequency);

	public HiPerfTimer()
	{
		this.startTime = 0L;
		this.stopTime = 0L;
		// Throws if the frequency cannot be read, so any constructed timer holds a frequency.
		if (!HiPerfTimer.QueryPerformanceFrequency(out this.freq))
		{
			throw new Win32Exception();
		}
	}

	public void Start()
	{
		// Gives up the rest of the current time slice before taking the start sample.
		Thread.Sleep(0);
		HiPerfTimer.QueryPerformanceCounter(out this.startTime);
	}

	public void Stop()
	{
		HiPerfTimer.QueryPerformanceCounter(out this.stopTime);
	}

	public double Duration
	{
		get
		{
			// For example, 3,000,000 ticks at a frequency of 10,000,000 gives 0.3 s.
			return (double)(this.stopTime - this.startTime) / (double)this.freq;
		}
	}
}
