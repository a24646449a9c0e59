/*
 * Transform base whose binding step adds the holes of every selected face to the selected mutable
 * objects before capturing their state.
 */
using System.Runtime.CompilerServices;
using com.esri.tool.@internal;
using IKVM.Attributes;
using IKVM.Runtime;
using java.util;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.ui.tools;
using org.renleza.lib3d2.ui3d;
using org.renleza.ui.hid;
using HashSet = java.util.HashSet;
using Iterator = java.util.Iterator;

namespace com.procedural.ceui.tools
{
	[Modifiers(Modifiers.Abstract | Modifiers.Super, true)]
	internal abstract class CEAbstractTransformTool : AbstractTransformTool
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 138, 98, 107
		})]
		protected internal CEAbstractTransformTool(Editor3DState est, UI3DAbstractComponent ui) : base(est, ui)
		{
		}

		[LineNumberTable(new byte[]
		{
			159, 137, 130, 173, 103, 124, 105, 51, 131, 137,
			109
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override void bindTransform(IToolOptions options)
		{
			java.util.Set selectedMutableObjects = this.est.getSelectedMutableObjects();
			// Holes are gathered in a separate set and added after the loop, so the selection set
			// is not changed while its iterator is in use.
			HashSet hashSet = new HashSet();
			Iterator iterator = selectedMutableObjects.iterator();
			for (;;)
			{
				if (!iterator.hasNext())
				{
					break;
				}
				object obj = iterator.next();
				IC3DMutableObject ic3DMutableObject = (IC3DMutableObject)obj;
				if (ic3DMutableObject is C3DBufferGeometry.Face)
				{
					((java.util.Set)hashSet).addAll((java.util.Collection)((C3DBufferGeometry.Face)ic3DMutableObject).getHoles());
				}
			}
			// Being a set, it ignores holes that were already selected; the state then covers
			// faces and their holes together.
			selectedMutableObjects.addAll((java.util.Collection)hashSet);
			this.state = new MutableObjectsState(selectedMutableObjects);
		}
	}
}
