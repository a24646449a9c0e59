/*
 * Emulates a Java-style enum of drawing-style flags with 33 fixed instances, each carrying a name,
 * an ordinal and an InnerEnum tag to switch on. style() gives each constant an int bit pattern,
 * the static style(EnumSet) ORs a set's patterns into one int, and style(int) splits such an int
 * back into a set field by field. The int packs separate fields: colour in 0x000F, line bits in
 * 0x0070, move or arrow kind in 0x0380, alpha in 0x0C00, gizmo size in 0x3000, handle state in
 * 0xC000 and a viewport bit at 0x40000000. Values, Ordinal, ToString and valueOf give enum-like
 * access in declaration order.
 */
using System;
using System.Collections.Generic;

namespace com.esri.lib3d.ui.tools
{
	
	internal sealed class IToolCallback_Style : com.esri.lang.Enum
	{
	
	  /// <summary>
	  /// Colour field: values 1 to 15 in the low nibble are plain numbers, not bits, so a set
	  /// should hold at most one colour; COL_SELECTION (1) with COL_HIGHLIGHT (2) ORs to 3 and
	  /// decodes as COL_HOVER.
	  /// </summary>
	  internal static readonly IToolCallback_Style COL_SELECTION = new IToolCallback_Style("COL_SELECTION", InnerEnum.COL_SELECTION);
	  internal static readonly IToolCallback_Style COL_HIGHLIGHT = new IToolCallback_Style("COL_HIGHLIGHT", InnerEnum.COL_HIGHLIGHT);
	  internal static readonly IToolCallback_Style COL_HOVER = new IToolCallback_Style("COL_HOVER", InnerEnum.COL_HOVER);
	  internal static readonly IToolCallback_Style COL_NORMAL_ALIGNED = new IToolCallback_Style("COL_NORMAL_ALIGNED", InnerEnum.COL_NORMAL_ALIGNED);
	  internal static readonly IToolCallback_Style COL_AXIS_ALIGNED = new IToolCallback_Style("COL_AXIS_ALIGNED", InnerEnum.COL_AXIS_ALIGNED);
	  internal static readonly IToolCallback_Style COL_HT = new IToolCallback_Style("COL_HT", InnerEnum.COL_HT);
	  internal static readonly IToolCallback_Style COL_FORCED = new IToolCallback_Style("COL_FORCED", InnerEnum.COL_FORCED);
	  internal static readonly IToolCallback_Style COL_X_AXIS = new IToolCallback_Style("COL_X_AXIS", InnerEnum.COL_X_AXIS);
	  internal static readonly IToolCallback_Style COL_Y_AXIS = new IToolCallback_Style("COL_Y_AXIS", InnerEnum.COL_Y_AXIS);
	  internal static readonly IToolCallback_Style COL_Z_AXIS = new IToolCallback_Style("COL_Z_AXIS", InnerEnum.COL_Z_AXIS);
	  internal static readonly IToolCallback_Style COL_AXIS_FREE = new IToolCallback_Style("COL_AXIS_FREE", InnerEnum.COL_AXIS_FREE);
	  internal static readonly IToolCallback_Style COL_CONSTRAINT = new IToolCallback_Style("COL_CONSTRAINT", InnerEnum.COL_CONSTRAINT);
	  internal static readonly IToolCallback_Style COL_SNAP = new IToolCallback_Style("COL_SNAP", InnerEnum.COL_SNAP);
	  internal static readonly IToolCallback_Style COL_NEUTRAL = new IToolCallback_Style("COL_NEUTRAL", InnerEnum.COL_NEUTRAL);
	  internal static readonly IToolCallback_Style COL_WARN = new IToolCallback_Style("COL_WARN", InnerEnum.COL_WARN);
	
	  /// <summary>
	  /// WIDE (0x10), DASH (0x20) and SOLID (0x40) are single bits and combine freely; ARROW
	  /// instead takes a value in the 0x0380 field shared with the MOVE_ constants.
	  /// </summary>
	  internal static readonly IToolCallback_Style WIDE = new IToolCallback_Style("WIDE", InnerEnum.WIDE);
	  internal static readonly IToolCallback_Style DASH = new IToolCallback_Style("DASH", InnerEnum.DASH);
	  internal static readonly IToolCallback_Style ARROW = new IToolCallback_Style("ARROW", InnerEnum.ARROW);
	  internal static readonly IToolCallback_Style SOLID = new IToolCallback_Style("SOLID", InnerEnum.SOLID);
	
	  /// <summary>
	  /// Move kinds are values 1 to 4 of the 0x0380 field and ARROW is value 5 (0x280), so at most
	  /// one of these five round-trips per set; MOVE_VERTEX with MOVE_EDGE ORs to 0x180, which
	  /// decodes as MOVE_FACE.
	  /// </summary>
	  internal static readonly IToolCallback_Style MOVE_VERTEX = new IToolCallback_Style("MOVE_VERTEX", InnerEnum.MOVE_VERTEX);
	  internal static readonly IToolCallback_Style MOVE_EDGE = new IToolCallback_Style("MOVE_EDGE", InnerEnum.MOVE_EDGE);
	  internal static readonly IToolCallback_Style MOVE_FACE = new IToolCallback_Style("MOVE_FACE", InnerEnum.MOVE_FACE);
	  internal static readonly IToolCallback_Style MOVE_SHAPE = new IToolCallback_Style("MOVE_SHAPE", InnerEnum.MOVE_SHAPE);
	
	  /// <summary>
	  /// Alpha uses the two-bit field 0x0C00 with values 1, 2 and 3; a field value of 0 yields no
	  /// alpha constant.
	  /// </summary>
	  internal static readonly IToolCallback_Style ALPHA20 = new IToolCallback_Style("ALPHA20", InnerEnum.ALPHA20);
	  internal static readonly IToolCallback_Style ALPHA40 = new IToolCallback_Style("ALPHA40", InnerEnum.ALPHA40);
	  internal static readonly IToolCallback_Style ALPHA100 = new IToolCallback_Style("ALPHA100", InnerEnum.ALPHA100);
	
	  /// <summary>
	  /// Gizmo size uses field 0x3000 the same way, values 1 to 3.
	  /// </summary>
	  internal static readonly IToolCallback_Style GIZMO_SMALL = new IToolCallback_Style("GIZMO_SMALL", InnerEnum.GIZMO_SMALL);
	  internal static readonly IToolCallback_Style GIZMO_MID = new IToolCallback_Style("GIZMO_MID", InnerEnum.GIZMO_MID);
	  internal static readonly IToolCallback_Style GIZMO_LARGE = new IToolCallback_Style("GIZMO_LARGE", InnerEnum.GIZMO_LARGE);
	
	  /// <summary>
	  /// A single bit apart from every other field.
	  /// </summary>
	  internal static readonly IToolCallback_Style VIEWPORT = new IToolCallback_Style("VIEWPORT", InnerEnum.VIEWPORT);
	
	  /// <summary>
	  /// Handle state uses field 0xC000, where HANDLE_NORMAL is value 3, equal to HANDLE_HOVER ORed
	  /// with HANDLE_DRAG.
	  /// </summary>
	  internal static readonly IToolCallback_Style HANDLE_NORMAL = new IToolCallback_Style("HANDLE_NORMAL", InnerEnum.HANDLE_NORMAL);
	  internal static readonly IToolCallback_Style HANDLE_HOVER = new IToolCallback_Style("HANDLE_HOVER", InnerEnum.HANDLE_HOVER);
	  internal static readonly IToolCallback_Style HANDLE_DRAG = new IToolCallback_Style("HANDLE_DRAG", InnerEnum.HANDLE_DRAG);
	  /// <summary>
	  /// Filled by the static constructor in declaration order, so Values()[i].Ordinal() equals i.
	  /// </summary>
	  private static readonly List<IToolCallback_Style> valueList = new List<IToolCallback_Style>();

	  internal readonly InnerEnum innerEnumValue;
	  private readonly string nameValue;
	  /// <summary>
	  /// 0 for COL_SELECTION up to 32 for HANDLE_DRAG.
	  /// </summary>
	  private readonly int ordinalValue;
	  /// <summary>
	  /// Static initializers run in textual order, so the constants above have already drawn
	  /// ordinals 0 to 32 from this field's default 0 before this initializer sets it to 0 again.
	  /// </summary>
	  private static int nextOrdinal = 0;

		/// <summary>
		/// Runs after all field initializers, so every constant and valueList already exist here.
		/// </summary>
		static IToolCallback_Style()
		{
			valueList.Add(COL_SELECTION);
			valueList.Add(COL_HIGHLIGHT);
			valueList.Add(COL_HOVER);
			valueList.Add(COL_NORMAL_ALIGNED);
			valueList.Add(COL_AXIS_ALIGNED);
			valueList.Add(COL_HT);
			valueList.Add(COL_FORCED);
			valueList.Add(COL_X_AXIS);
			valueList.Add(COL_Y_AXIS);
			valueList.Add(COL_Z_AXIS);
			valueList.Add(COL_AXIS_FREE);
			valueList.Add(COL_CONSTRAINT);
			valueList.Add(COL_SNAP);
			valueList.Add(COL_NEUTRAL);
			valueList.Add(COL_WARN);
			valueList.Add(WIDE);
			valueList.Add(DASH);
			valueList.Add(ARROW);
			valueList.Add(SOLID);
			valueList.Add(MOVE_VERTEX);
			valueList.Add(MOVE_EDGE);
			valueList.Add(MOVE_FACE);
			valueList.Add(MOVE_SHAPE);
			valueList.Add(ALPHA20);
			valueList.Add(ALPHA40);
			valueList.Add(ALPHA100);
			valueList.Add(GIZMO_SMALL);
			valueList.Add(GIZMO_MID);
			valueList.Add(GIZMO_LARGE);
			valueList.Add(VIEWPORT);
			valueList.Add(HANDLE_NORMAL);
			valueList.Add(HANDLE_HOVER);
			valueList.Add(HANDLE_DRAG);
		}

	  /// <summary>
	  /// Mirrors the constants one to one so style() can switch on innerEnumValue.
	  /// </summary>
	  internal enum InnerEnum
	  {
		  COL_SELECTION,
		  COL_HIGHLIGHT,
		  COL_HOVER,
		  COL_NORMAL_ALIGNED,
		  COL_AXIS_ALIGNED,
		  COL_HT,
		  COL_FORCED,
		  COL_X_AXIS,
		  COL_Y_AXIS,
		  COL_Z_AXIS,
		  COL_AXIS_FREE,
		  COL_CONSTRAINT,
		  COL_SNAP,
		  COL_NEUTRAL,
		  COL_WARN,
		  WIDE,
		  DASH,
		  ARROW,
		  SOLID,
		  MOVE_VERTEX,
		  MOVE_EDGE,
		  MOVE_FACE,
		  MOVE_SHAPE,
		  ALPHA20,
		  ALPHA40,
		  ALPHA100,
		  GIZMO_SMALL,
		  GIZMO_MID,
		  GIZMO_LARGE,
		  VIEWPORT,
		  HANDLE_NORMAL,
		  HANDLE_HOVER,
		  HANDLE_DRAG
	  }

		/// <summary>
		/// Private, so instances exist only as the static fields above; each one takes the next
		/// ordinal.
		/// </summary>
		private IToolCallback_Style(string name, InnerEnum innerEnum)
		{
			nameValue = name;
			ordinalValue = nextOrdinal++;
			innerEnumValue = innerEnum;
		}
	
		/// <summary>
		/// Every InnerEnum member has a case, so the default that leaves 0 is reached by none of
		/// the current members.
		/// </summary>
		internal int style()
		{
			int ret = 0;
			switch (innerEnumValue)
			{
			case InnerEnum.ALPHA100:
				ret = 0x0C00;
				break;
			case InnerEnum.ALPHA20:
				ret = 0x0400;
				break;
			case InnerEnum.ALPHA40:
				ret = 0x0800;
				break;
			case InnerEnum.ARROW:
				ret = 0x0280;
				break;
			case InnerEnum.MOVE_VERTEX:
				ret = 0x0080;
				break;
			case InnerEnum.MOVE_EDGE:
				ret = 0x0100;
				break;
			case InnerEnum.MOVE_FACE:
				ret = 0x0180;
				break;
			case InnerEnum.MOVE_SHAPE:
				ret = 0x0200;
				break;
			case InnerEnum.COL_AXIS_ALIGNED:
				ret = 0x0005;
				break;
			case InnerEnum.COL_HIGHLIGHT:
				ret = 0x0002;
				break;
			case InnerEnum.COL_HOVER:
				ret = 0x0003;
				break;
			case InnerEnum.COL_HT:
				ret = 0x0006;
				break;
			case InnerEnum.COL_NORMAL_ALIGNED:
				ret = 0x0004;
				break;
			case InnerEnum.COL_SELECTION:
				ret = 0x0001;
				break;
			case InnerEnum.COL_FORCED:
				ret = 0x0007;
				break;
			case InnerEnum.COL_AXIS_FREE:
				ret = 0x0008;
				break;
			case InnerEnum.COL_X_AXIS:
				ret = 0x0009;
				break;
			case InnerEnum.COL_Y_AXIS:
				ret = 0x000A;
				break;
			case InnerEnum.COL_Z_AXIS:
				ret = 0x000B;
				break;
			case InnerEnum.COL_CONSTRAINT:
				ret = 0x000C;
				break;
			case InnerEnum.COL_SNAP:
				ret = 0x000D;
				break;
			case InnerEnum.COL_NEUTRAL:
				ret = 0x000E;
				break;
			case InnerEnum.COL_WARN:
				ret = 0x000F;
				break;
			case InnerEnum.DASH:
				ret = 0x0020;
				break;
			case InnerEnum.GIZMO_LARGE:
				ret = 0x3000;
				break;
			case InnerEnum.GIZMO_MID:
				ret = 0x2000;
				break;
			case InnerEnum.GIZMO_SMALL:
				ret = 0x1000;
				break;
			case InnerEnum.VIEWPORT:
				ret = 0x40000000;
				break;
			case InnerEnum.WIDE:
				ret = 0x0010;
				break;
			case InnerEnum.HANDLE_DRAG:
				ret = 0x8000;
				break;
			case InnerEnum.HANDLE_HOVER:
				ret = 0x4000;
				break;
			case InnerEnum.HANDLE_NORMAL:
				ret = 0xC000;
				break;
			case InnerEnum.SOLID:
				ret = 0x0040;
				break;
			default:
				break;
			}
			return ret;
		}
	
		/// <summary>
		/// ORs the patterns of the set's members, giving 0 for an empty set; {COL_SELECTION, DASH,
		/// WIDE, VIEWPORT} gives 0x1 | 0x20 | 0x10 | 0x40000000 = 0x40000031.
		/// </summary>
		internal static int style(com.esri.util.EnumSet<IToolCallback_Style> style)
		{
			int ret = 0;
	
			foreach (IToolCallback_Style s in style)
				ret |= s.style();
	
			return ret;
		}
	
		/// <summary>
		/// Inverse of style(set). Each field is masked and matched separately, so at most one
		/// constant per field comes back, except the line styles, whose bits are tested one by
		/// one. A field value of 0 adds nothing.
		/// </summary>
		internal static com.esri.util.EnumSet<IToolCallback_Style> style(int style)
		{
			// Starts empty, so 0 decodes to an empty set; 0x40000441 decodes to COL_SELECTION,
			// ALPHA20, SOLID and VIEWPORT, one constant per field.
			com.esri.util.EnumSet<IToolCallback_Style> ret = com.esri.util.EnumSet<IToolCallback_Style>.noneOf();
			switch (style & 0x000F)
			{
			case 0x0001:
				ret.add(COL_SELECTION);
				break;
			case 0x0002:
				ret.add(COL_HIGHLIGHT);
				break;
			case 0x0003:
				ret.add(COL_HOVER);
				break;
			case 0x0004:
				ret.add(COL_NORMAL_ALIGNED);
				break;
			case 0x0005:
				ret.add(COL_AXIS_ALIGNED);
				break;
			case 0x0006:
				ret.add(COL_HT);
				break;
			case 0x0007:
				ret.add(COL_FORCED);
				break;
			case 0x0008:
				ret.add(COL_AXIS_FREE);
				break;
			case 0x0009:
				ret.add(COL_X_AXIS);
				break;
			case 0x000A:
				ret.add(COL_Y_AXIS);
				break;
			case 0x000B:
				ret.add(COL_Z_AXIS);
				break;
			case 0x000C:
				ret.add(COL_CONSTRAINT);
				break;
			case 0x000D:
				ret.add(COL_SNAP);
				break;
			case 0x000E:
				ret.add(COL_NEUTRAL);
				break;
			case 0x000F:
				ret.add(COL_WARN);
				break;
			default:
				break;
			}
			switch (style & 0x0C00)
			{
			case 0x0400:
				ret.add(ALPHA20);
				break;
			case 0x0800:
				ret.add(ALPHA40);
				break;
			case 0x0C00:
				ret.add(ALPHA100);
				break;
			default:
				break;
			}
			switch (style & 0x3000)
			{
			case 0x1000:
				ret.add(GIZMO_SMALL);
				break;
			case 0x2000:
				ret.add(GIZMO_MID);
				break;
			case 0x3000:
				ret.add(GIZMO_LARGE);
				break;
			default:
				break;
			}
			switch (style & 0xC000)
			{
			case 0x4000:
				ret.add(HANDLE_HOVER);
				break;
			case 0x8000:
				ret.add(HANDLE_DRAG);
				break;
			case 0xC000:
				ret.add(HANDLE_NORMAL);
				break;
			default:
				break;
			}
			// ARROW shares this field with the move kinds; 0x0300 and 0x0380 match no case.
			switch (style & 0x0380)
			{
			case 0x0080:
				ret.add(MOVE_VERTEX);
				break;
			case 0x0100:
				ret.add(MOVE_EDGE);
				break;
			case 0x0180:
				ret.add(MOVE_FACE);
				break;
			case 0x0200:
				ret.add(MOVE_SHAPE);
				break;
			case 0x0280:
				ret.add(ARROW);
				break;
			default:
				break;
			}
			// The line styles are the single bits 0x10, 0x20 and 0x40, so each is tested on its
			// own. A combined pattern such as 0x30 from WIDE|DASH decodes to both.
			if ((style & 0x0010) != 0)
				ret.add(WIDE);
			if ((style & 0x0020) != 0)
				ret.add(DASH);
			if ((style & 0x0040) != 0)
				ret.add(SOLID);
			if ((style & 0x40000000) != 0)
				ret.add(VIEWPORT);
	
			return ret;
	
		}
	
	  /// <summary>
	  /// ToArray returns a new array on each call, so changing it leaves valueList untouched.
	  /// </summary>
	  internal static IToolCallback_Style[] Values()
	  {
		return valueList.ToArray();
	  }
	
		internal override int Ordinal()
		{
		  return ordinalValue;
		}
	
		/// <summary>
		/// Returns the name given at construction, which valueOf accepts back.
		/// </summary>
		public override string ToString()
		{
		  return nameValue;
		}
	
		/// <summary>
		/// Linear search by exact, case-sensitive string equality; an unknown or null name throws
		/// ArgumentException.
		/// </summary>
		internal static IToolCallback_Style valueOf(string name)
		{
			foreach (IToolCallback_Style enumInstance in IToolCallback_Style.valueList)
			{
			if (enumInstance.nameValue == name)
			{
				return enumInstance;
			}
			}
			throw new System.ArgumentException(name);
		}
	}

}
