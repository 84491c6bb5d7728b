/*
 * Pairs a timeout callback with an absolute deadline in DateTime ticks. For example, an interval
 * of 1.5 seconds becomes now plus 15,000,000 ticks.
 */
using System;

namespace MelvaLio.Scripts.NetScript.Connection
{
	internal class TimeoutCallbackPair
	{
		public VelteviaClientCommonDelegate.TimeoutCallback timeoutCallback;
		public long time;

		public TimeoutCallbackPair (VelteviaClientCommonDelegate.TimeoutCallback tc, long t)
		{
			timeoutCallback = tc;
			time = t;
		}

		public TimeoutCallbackPair (VelteviaClientCommonDelegate.TimeoutCallback tc, float interval)
		{
			timeoutCallback = tc;
			time = (long)(interval *1e7f) + DateTime.Now.Ticks;
		}
	}
}
