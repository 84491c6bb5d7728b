 using System.Timers;
 using UnityEngine;

 namespace MelvaLio.Base.Timer
{
	/// <summary>
	/// Signature of MonoTimer.Elapsed; sender is the MonoTimer that fired.
	/// </summary>
	public delegate void ElapsedEventHandler(object sender, ElapsedEventArgs e);
 
	public struct Units
 {
		public int hours;
		public int minutes;
		public int seconds;
		
		/// <summary>
		/// This is a tenth of a second.
		/// </summary>
		public int deciSeconds;
		
		/// <summary>
		/// This is a hundreth of a second.
		/// </summary>
		public int centiSeconds;
		
		/// <summary>
		/// This is a one thousandth of a second.
		/// </summary>
		public int milliSeconds;

 }
}
