/*
 * One sample of a time series: a number and the moment it was taken.
 */
using System;

namespace BikeDashboard.Logic
{
	public class TimedValue
	{
		public double Value;
		public DateTime Timestamp;
	}
}
