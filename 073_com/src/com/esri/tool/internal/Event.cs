/*
 * Immutable pair of an int type and an int count, both public and final and set once by the
 * constructor; MouseEvent extends it without adding fields.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;

namespace com.esri.tool.@internal
{
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	public class Event : global::java.lang.Object
	{
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Final)]
		public int type;

		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Final)]
		public int count;

		/// <summary>
		/// Stores both arguments unchanged with no range check, so zero or negative values are
		/// accepted as given.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 141, 162, 105, 104, 104
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Event(int type, int count)
		{
			this.type = type;
			this.count = count;
		}
	}
}
