/*
 * Base for edit tools that reads the current snap object from the editor state's snapper and
 * leaves subclasses to implement initSnapTargets.
 */
using System.Runtime.CompilerServices;
using com.esri.tool.@internal;
using com.procedural.ceshape.mouse;
using IKVM.Attributes;
using IKVM.Runtime;
using org.renleza.lib3d2;
using org.renleza.lib3d2.snapper;
using org.renleza.lib3d2.ui.tools;
using org.renleza.ui.hid;

namespace com.procedural.ceui.tools
{
	[Modifiers(Modifiers.Abstract | Modifiers.Super, true)]
	internal abstract class AbstractEditTool : AbstractTool
	{
		[LineNumberTable(19)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual IC3DIntersectableObject getSnapObject()
		{
			return this.est.getSnapper().getSnapObject();
		}

		[LineNumberTable(new byte[]
		{
			159, 139, 98, 106
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AbstractEditTool(Editor3DState est) : base(est)
		{
		}

		protected internal abstract void initSnapTargets();

		/// <summary>
		/// Target set used by edit tools; it is public and has no value assigned here.
		/// </summary>
		public SnapTargets snapTargets;
	}
}
