/*
 * Declares a contract for objects that receive key, generic and mouse events. It also defines the
 * State enumeration, which travels with each mouse event. State uses the Java enum pattern: a
 * static constructor creates one shared instance per constant with a fixed ordinal and records all
 * of them in a private array. values() hands out copies of that array, and valueOf() resolves a
 * constant by name through the base Enum lookup.
 */
namespace org.renleza.ui.hid
{
	using System;
	using System.Runtime.CompilerServices;
	using global::com.esri.tool.@internal;
	using global::java.lang;
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Interface | global::IKVM.Attributes.Modifiers.Abstract, true)]
	public interface IEventGrabber
	{
		/// <summary>
		/// Key-event overload; the meaning of the int argument is not fixed by this interface and
		/// is left to implementers.
		/// </summary>
		bool handle(KeyEvent ke, int i);
		
		bool handle(Event e);
		
		/// <summary>
		/// The mouse overload also receives a State, so one implementer can tell tool phases
		/// (begin, drag, end, move) apart from navigation modes (track, rotate, zoom) for the same
		/// kind of MouseEvent.
		/// </summary>
		bool handle(MouseEvent me, IEventGrabber.State iegs, int i);

		/// <summary>
		/// The static constructor creates each constant exactly once, so constants can be compared
		/// by reference.
		/// </summary>
		[global::System.Serializable]
		[global::IKVM.Attributes.InnerClass(null, global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
		[global::IKVM.Attributes.Signature("Ljava/lang/Enum<Lorg/renleza/ui/hid/IEventGrabber$State;>;")]
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum, true)]
		public sealed class State : global::java.lang.Enum
		{
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static IEventGrabber.State TOOL_MOVE;
			
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static IEventGrabber.State TOOL_BEGIN;
			
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static IEventGrabber.State TOOL_DRAG;
			
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static IEventGrabber.State TOOL_END;
			
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static IEventGrabber.State NAVIGATION_TRACK;
			
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static IEventGrabber.State NAVIGATION_ROTATE;
			
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static IEventGrabber.State NAVIGATION_ZOOM;
			
			/// <summary>
			/// Backing array in ordinal order; it is private so the constant list cannot be altered
			/// from outside.
			/// </summary>
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Synthetic)]
			private static IEventGrabber.State[] ul;
			
			public static IEventGrabber.State[] values()
			{
				// Returns a copy, so a caller that writes into the result does not change what
				// later values() calls return.
				return ((IEventGrabber.State[])IEventGrabber.State.ul.Clone());
			}
			
			public static IEventGrabber.State valueOf(string name)
			{
				// Looks up by exact constant name, so "TOOL_DRAG" gives TOOL_DRAG; the base Enum
				// lookup throws IllegalArgumentException for a name that matches no constant.
				return (IEventGrabber.State)global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<IEventGrabber.State>.Value, name);
			}
			
			[global::IKVM.Attributes.Signature("()V")]
			private State(string str, int i) : 
				base(str, i)
			{
				GC.KeepAlive(this);
			}
			
			static State()
			{
				// The int argument becomes the ordinal, so the ordinals run 0 to 6 in declaration
				// order; reordering these lines changes both ordinal comparisons and the order of
				// values().
				IEventGrabber.State.TOOL_MOVE = new IEventGrabber.State("TOOL_MOVE", 0);
				IEventGrabber.State.TOOL_BEGIN = new IEventGrabber.State("TOOL_BEGIN", 1);
				IEventGrabber.State.TOOL_DRAG = new IEventGrabber.State("TOOL_DRAG", 2);
				IEventGrabber.State.TOOL_END = new IEventGrabber.State("TOOL_END", 3);
				IEventGrabber.State.NAVIGATION_TRACK = new IEventGrabber.State("NAVIGATION_TRACK", 4);
				IEventGrabber.State.NAVIGATION_ROTATE = new IEventGrabber.State("NAVIGATION_ROTATE", 5);
				IEventGrabber.State.NAVIGATION_ZOOM = new IEventGrabber.State("NAVIGATION_ZOOM", 6);
				// The array must list the constants in ordinal order so that values()[i].ordinal()
				// equals i.
				IEventGrabber.State.ul = new IEventGrabber.State[] { IEventGrabber.State.TOOL_MOVE, IEventGrabber.State.TOOL_BEGIN, IEventGrabber.State.TOOL_DRAG, IEventGrabber.State.TOOL_END, IEventGrabber.State.NAVIGATION_TRACK, IEventGrabber.State.NAVIGATION_ROTATE, IEventGrabber.State.NAVIGATION_ZOOM };
			}
		}
	}
}
