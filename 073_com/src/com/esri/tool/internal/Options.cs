/*
 * Holds one pointer event's modifier bits, click count and 3D position for the tools, and decodes
 * the bits through the is and get methods. A constructor can clear bit 0x10 before storing, so
 * is3D then reports false. The form taking a position, modifiers and click count does this
 * whenever est.getHoverObj() is a C3DBufferGeometry.Face. The forms without modifiers always pass
 * 0 with shielding on.
 */
using System.Runtime.CompilerServices;
using java.lang;
using org.renleza.math;
using org.renleza.ui.hid;
using IAtts = IKVM.Attributes;

namespace com.esri.tool.@internal
{
	[IAtts.Modifiers(IAtts.Modifiers.Super, true)]
	public class Options : Object, IToolOptions
	{
		/// <summary>
		/// The only field that can change after construction: set through forceSnap(bool), false
		/// until then.
		/// </summary>
		private bool snapForced;

		[IAtts.Modifiers(IAtts.Modifiers.Private | IAtts.Modifiers.Final)]
		private int modifiers;

		[IAtts.Modifiers(IAtts.Modifiers.Private | IAtts.Modifiers.Final)]
		private int clickCount;

		[IAtts.Modifiers(IAtts.Modifiers.Private | IAtts.Modifiers.Final)]
		private Vector3Df pos3D;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[IAtts.LineNumberTable(new byte[] { 159, 135, 162, 114 })]
		public Options(Editor3DState est) : this(est, Vector3Df.NaN, 0, 0, true)
		{
		}

		/// <summary>
		/// est is not read by this constructor; only the four-argument form uses it, to decide
		/// shield3D.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[IAtts.LineNumberTable(new byte[] { 159, 137, 65, 68, 105, 104, 113, 105 })]
		public Options(Editor3DState est, Vector3Df pos3D, int modifiers, int clickCount, bool shield3D)
		{
			int num = shield3D ? 1 : 0;
			this.pos3D = pos3D;
			// -17 has every bit set except 0x10, so shielding clears only the 3D flag. For
			// example, modifiers 0x13 with shield3D true store 0x03, and with shield3D false store
			// 0x13 unchanged.
			this.modifiers = modifiers & (num == 0 ? -1 : -17);
			this.clickCount = clickCount;
		}

		[IAtts.LineNumberTable(new byte[] { 159, 113, 65, 67, 104 })]
		public virtual void forceSnap(bool forceSnap)
		{
			int num = forceSnap ? 1 : 0;
			snapForced = (num != 0);
		}

		[IAtts.LineNumberTable(54)]
		public virtual bool is3D()
		{
			return (modifiers & 0x10) != 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[IAtts.LineNumberTable(new byte[] { 159, 138, 98, 124 })]
		public Options(Editor3DState est, Vector3Df pos3D, int modifiers, int clickCount) : this(est, pos3D, modifiers, clickCount, est.getHoverObj() is org.renleza.lib3d2.buffers.C3DBufferGeometry.Face)
		{
		}

		/// <summary>
		/// True only for a click count of exactly 2, so a third click of a run does not count as
		/// double.
		/// </summary>
		[IAtts.LineNumberTable(44)]
		public virtual bool isDoubleClick()
		{
			return clickCount == 2;
		}

		[IAtts.LineNumberTable(63)]
		public virtual int getModifiers()
		{
			return modifiers;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[IAtts.LineNumberTable(new byte[] { 159, 136, 162, 110 })]
		public Options(Editor3DState est, Vector3Df pos3D) : this(est, pos3D, 0, 0, true)
		{
		}

		[IAtts.LineNumberTable(112)]
		public virtual float[] xyz()
		{
			return pos3D.c;
		}

		[IAtts.LineNumberTable(36)]
		public virtual bool isAlternative()
		{
			return (modifiers & 1) != 0;
		}

		[IAtts.LineNumberTable(40)]
		public virtual bool isAlternative2()
		{
			return (modifiers & 2) != 0;
		}

		[IAtts.LineNumberTable(49)]
		public virtual bool isESC()
		{
			return (modifiers & 4) != 0;
		}

		[IAtts.LineNumberTable(59)]
		public virtual bool isForceHandle()
		{
			return (modifiers & 0x20) != 0;
		}

		[IAtts.LineNumberTable(121)]
		public virtual bool forceSnap()
		{
			return snapForced;
		}

		/// <summary>
		/// Reads bits 0x40 and 0x80 together: 0x40 alone is ADD, 0x80 alone is SUBTRACT, both are
		/// INVERT, and neither is REPLACE. For example, modifiers 0xC1 give INVERT and 0x01 give
		/// REPLACE.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[IAtts.LineNumberTable(new byte[] { 159, 125, 66, 113, 103, 116, 103, 116, 135 })]
		public virtual ITargetTool.SelectionMode getSelectionMode()
		{
			if ((modifiers & 0xC0) == 64)
			{
				return ITargetTool.SelectionMode.ADD;
			}
			if ((modifiers & 0xC0) == 128)
			{
				return ITargetTool.SelectionMode.SUBTRACT;
			}
			if ((modifiers & 0xC0) == 192)
			{
				return ITargetTool.SelectionMode.INVERT;
			}
			return ITargetTool.SelectionMode.REPLACE;
		}

		/// <summary>
		/// Appends one space-led token per set flag, in a fixed order. Modifiers 0x11 with a click
		/// count of 2 give " M_ALT1 M_3D DOUBLE", and nothing is appended when no flag is set. The
		/// selection-mode bits are not included.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[IAtts.LineNumberTable(new byte[] { 159, 122, 66, 103, 127, 5, 127, 5, 127, 5, 127, 5, 127, 5, 127, 5, 127, 5 })]
		public override string toString()
		{
			string text = "";
			if (isAlternative())
			{
				text = java.lang.String.instancehelper_concat(text, " M_ALT1");
			}
			if (isAlternative2())
			{
				text = java.lang.String.instancehelper_concat(text, " M_ALT2");
			}
			if (isESC())
			{
				text = java.lang.String.instancehelper_concat(text, " M_CANCEL");
			}
			if (is3D())
			{
				text = java.lang.String.instancehelper_concat(text, " M_3D");
			}
			if (isForceHandle())
			{
				text = java.lang.String.instancehelper_concat(text, " M_FORCE_HANDLE");
			}
			if (isDoubleClick())
			{
				text = java.lang.String.instancehelper_concat(text, " DOUBLE");
			}
			if (forceSnap())
			{
				text = java.lang.String.instancehelper_concat(text, " FORCE_SNAP");
			}
			return text;
		}

		[IAtts.LineNumberTable(92)]
		public virtual Vector3Df getPos3D()
		{
			return pos3D;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[IAtts.LineNumberTable(97)]
		public virtual float x()
		{
			return pos3D.x();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[IAtts.LineNumberTable(102)]
		public virtual float y()
		{
			return pos3D.y();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[IAtts.LineNumberTable(107)]
		public virtual float z()
		{
			return pos3D.z();
		}
	}
}
