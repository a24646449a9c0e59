/*
 * Subtype of Event that adds no fields or behaviour and passes type and count straight to the base
 * constructor.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;

namespace com.esri.tool.@internal
{
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	public class MouseEvent : global::com.esri.tool.@internal.Event
	{
		[LineNumberTable(new byte[]
		{
			159, 141, 98, 107
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MouseEvent(int type, int count) : base(type, count)
		{
		}
	}
}
