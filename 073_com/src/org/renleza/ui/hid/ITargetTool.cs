/*
 * Extends ITarget without adding methods and holds two enumerations of tool behaviour: LinkMode,
 * visible only inside this assembly, and SelectionMode, which is public. Both follow the same
 * pattern: a static constructor creates each constant once with its ordinal and stores them in a
 * private array in that order. values() hands out copies of the array, and valueOf() resolves a
 * constant from its name through the base Enum lookup. Constants are shared single instances, so
 * they can be compared by reference.
 */
namespace org.renleza.ui.hid
{
	using System;
	using System.Runtime.CompilerServices;
	using global::java.lang;
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Interface | global::IKVM.Attributes.Modifiers.Abstract, true)]
	[global::IKVM.Attributes.Implements(new string[] {
		"org.renleza.ui.hid.ITarget"})]
	public interface ITargetTool : ITarget
	{
		// Three constants, NONE, LINK and COPY, with ordinals 0, 1 and 2; the type is internal, so
		// code outside this assembly cannot name it.
		[global::System.Serializable]
		[global::IKVM.Attributes.InnerClass(null, global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
		[global::IKVM.Attributes.Signature("Ljava/lang/Enum<Lorg/renleza/ui/hid/ITargetTool$LinkMode;>;")]
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum, true)]
		internal sealed class LinkMode : global::java.lang.Enum
		{
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static ITargetTool.LinkMode NONE;
			
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static ITargetTool.LinkMode LINK;
			
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static ITargetTool.LinkMode COPY;
			
			/// <summary>
			/// Ordered list read by values(); it is private so its contents stay in ordinal order.
			/// </summary>
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Synthetic)]
			private static ITargetTool.LinkMode[] un;
			
			public static ITargetTool.LinkMode[] values()
			{
				// Copying keeps callers from replacing entries in the shared array.
				return ((ITargetTool.LinkMode[])ITargetTool.LinkMode.un.Clone());
			}
			
			public static ITargetTool.LinkMode valueOf(string name)
			{
				// The name match is exact and case-sensitive, so "link" does not resolve to LINK
				// and instead makes the base lookup throw IllegalArgumentException.
				return (ITargetTool.LinkMode)global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<ITargetTool.LinkMode>.Value, name);
			}
			
			[global::IKVM.Attributes.Signature("()V")]
			private LinkMode(string str, int i) : 
				base(str, i)
			{
				GC.KeepAlive(this);
			}
			
			static LinkMode()
			{
				// The second argument becomes the ordinal, so NONE, LINK and COPY compare in that
				// order.
				ITargetTool.LinkMode.NONE = new ITargetTool.LinkMode("NONE", 0);
				ITargetTool.LinkMode.LINK = new ITargetTool.LinkMode("LINK", 1);
				ITargetTool.LinkMode.COPY = new ITargetTool.LinkMode("COPY", 2);
				// Same order as the ordinals, so values()[1] is LINK.
				ITargetTool.LinkMode.un = new ITargetTool.LinkMode[] { ITargetTool.LinkMode.NONE, ITargetTool.LinkMode.LINK, ITargetTool.LinkMode.COPY };
			}
		}
		
		
		// Four public constants, REPLACE, ADD, SUBTRACT and INVERT, with ordinals 0 to 3.
		[global::System.Serializable]
		[global::IKVM.Attributes.InnerClass(null, global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
		[global::IKVM.Attributes.Signature("Ljava/lang/Enum<Lorg/renleza/ui/hid/ITargetTool$SelectionMode;>;")]
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum, true)]
		public sealed class SelectionMode : global::java.lang.Enum
		{
			
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static ITargetTool.SelectionMode REPLACE;
			
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static ITargetTool.SelectionMode ADD;
			
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static ITargetTool.SelectionMode SUBTRACT;
			
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
			public static ITargetTool.SelectionMode INVERT;
			/// <summary>
			/// Holds the four constants in ordinal order for values().
			/// </summary>
			[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Synthetic)]

			private static ITargetTool.SelectionMode[] uq;
			
			public static ITargetTool.SelectionMode[] values()
			{
				// Returns a fresh copy on each call, so changing the returned array leaves later
				// values() results unaffected.
				return ((ITargetTool.SelectionMode[])ITargetTool.SelectionMode.uq.Clone());
			}
			 
			public static ITargetTool.SelectionMode valueOf(string name)
			{
				// Resolves a name such as "SUBTRACT" to SUBTRACT; a name that matches no constant
				// makes the base lookup throw IllegalArgumentException.
				return (ITargetTool.SelectionMode)global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<ITargetTool.SelectionMode>.Value, name);
			}

			[global::IKVM.Attributes.Signature("()V")]

			private SelectionMode(string str, int i) : 
				base(str, i)
			{
				GC.KeepAlive(this);
			}

			static SelectionMode()
			{
				// Ordinals follow the argument order: REPLACE 0, ADD 1, SUBTRACT 2, INVERT 3.
				ITargetTool.SelectionMode.REPLACE = new ITargetTool.SelectionMode("REPLACE", 0);
				ITargetTool.SelectionMode.ADD = new ITargetTool.SelectionMode("ADD", 1);
				ITargetTool.SelectionMode.SUBTRACT = new ITargetTool.SelectionMode("SUBTRACT", 2);
				ITargetTool.SelectionMode.INVERT = new ITargetTool.SelectionMode("INVERT", 3);
				// Must stay in the same order as the ordinals above, so values()[i].ordinal()
				// equals i.
				ITargetTool.SelectionMode.uq = new ITargetTool.SelectionMode[] { ITargetTool.SelectionMode.REPLACE, ITargetTool.SelectionMode.ADD, ITargetTool.SelectionMode.SUBTRACT, ITargetTool.SelectionMode.INVERT };
			}
		}
	}
}
