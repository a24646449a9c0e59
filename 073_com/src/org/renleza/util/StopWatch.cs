/*
 * Measures elapsed wall-clock time in milliseconds from System.currentTimeMillis, keeping a start
 * time, the time of the last lap mark and a lap counter. The constructor calls start, so timing
 * begins at construction, and calling start again resets all three values. toString(String) both
 * formats a report and closes the current lap. Each call therefore changes what getLapInMillis and
 * getLapInSeconds return next, while getTotalInMillis depends only on start.
 */
namespace org.renleza.util
{
	using global::java.lang;
	using global::java.text;
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	internal class StopWatch : global::java.lang.Object
	{
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		public static void ensureInitialized()
		{
		}
		
		/// <summary>
		/// One DecimalFormat with the pattern 00000000.00 is shared by all instances; it pads to
		/// eight integer digits and two decimals, so 1.5 prints as 00000001.50.
		/// </summary>
		[global::IKVM.Attributes.LineNumberTable(7)]
		static StopWatch()
		{
			FORMAT = new global::java.text.DecimalFormat("00000000.00");
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 137, 66, 108, 109, 104 })]
		public virtual void start()
		{
			startTime = global::java.lang.System.currentTimeMillis();
			// The lap mark begins at the same instant as the run, so the first lap equals the
			// total until a lap is closed.
			lap = startTime;
			// The counter starts at 1 and numbers the lap that is now running.
			lapCount = 1;
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 135, 162, 103, 127, 116, 104, 111 })]
		public virtual string toString(string lapString)
		{
			long millis = global::java.lang.System.currentTimeMillis();
			// Both durations are divided by 1000.0 before formatting, so a 1500 ms lap within a
			// 4000 ms run prints as 00000001.50 and 00000004.00.
			string ret = new global::java.lang.StringBuilder().append(new global::java.util.Date()).append(":").append(name).append(":").append(FORMAT.format((millis - lap) / 1000.0)).append("ms /").append(FORMAT.format((millis - startTime) / 1000.0)).append("ms: lap ").append(lapString).toString();
			// Moving the lap mark to this call's time makes the next report measure from here
			// rather than from start.
			lap = millis;
			lapCount++;
			return ret;
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(39)]
		public virtual long getLapInMillis()
		{
			// Gives the time since the last lap mark; reading it does not close the lap.
			return global::java.lang.System.currentTimeMillis() - lap;
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 139, 130, 105, 104, 105 })]
		public StopWatch(string name)
		{
			this.name = name;
			start();
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(27)]
		public override string ToString()
		{
			// Uses the current lap number as the label and, through toString(String), closes that
			// lap; right after construction it reports lap 1 and leaves lapCount at 2.
			return toString(new StringBuilder().append(lapCount).append("").toString());
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 132, 162, 105, 110 })]
		public virtual double getLapInSeconds()
		{
			// The long is widened to double before the division, so 1234 ms yields 1.234 instead
			// of being truncated.
			double d = getLapInMillis();
			d /= 1000.0;
			return d;
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(49)]
		public virtual long getTotalInMillis()
		{
			// Gives the time since the last start call, unaffected by any lap reports.
			return global::java.lang.System.currentTimeMillis() - startTime;
		}
		
		
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Static)]
		private static global::java.text.DecimalFormat FORMAT;
		
		private long startTime;
		
		private long lap;
		
		private string name;
		
		private int lapCount;
	}
}
