/*
 * Wraps one public double in a mutable object that code can read and assign directly.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;

namespace com.esri.filegdb
{
	[Modifiers(Modifiers.Super, true)]
	internal class Num : java.lang.Object
	{

		/// <summary>
		/// Starts at 0.0, since the constructor sets nothing.
		/// </summary>
		public double value;

		[LineNumberTable(6)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Num()
			: base()
		{
		}
	}
}
