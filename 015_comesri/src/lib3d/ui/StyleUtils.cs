using System.Collections.Generic;

namespace com.esri.lib3d.ui
{
	/// <summary>Utility class to convert style bit constants to/from {@link Style} enums</summary>
	internal sealed class StyleUtils
	{
		/// <summary>Convert a {@link Style} to its int const. </summary>
		/// <param name="style"> </param>
		/// <returns> Converted int </returns>
		internal static int StyleToToolConst(Style style)
		{
		  // Each style maps to a bit code; codes from different groups can be OR'ed together.
		  // Unknown styles give 0.
		  switch (style)
		  {
			case com.esri.lib3d.ui.Style.ALPHA100:
			  return 3072;
			case com.esri.lib3d.ui.Style.ALPHA20:
			  return 1024;
			case com.esri.lib3d.ui.Style.ALPHA40:
			  return 2048;
			case com.esri.lib3d.ui.Style.ARROW:
			  return 640;
			case com.esri.lib3d.ui.Style.MOVE_VERTEX:
			  return 128;
			case com.esri.lib3d.ui.Style.MOVE_EDGE:
			  return 256;
			case com.esri.lib3d.ui.Style.MOVE_FACE:
			  return 384;
			case com.esri.lib3d.ui.Style.MOVE_SHAPE:
			  return 512;
			case com.esri.lib3d.ui.Style.COL_AXIS_ALIGNED:
			  return 5;
			case com.esri.lib3d.ui.Style.COL_HIGHLIGHT:
			  return 2;
			case com.esri.lib3d.ui.Style.COL_HOVER:
			  return 3;
			case com.esri.lib3d.ui.Style.COL_HT:
			  return 6;
			case com.esri.lib3d.ui.Style.COL_NORMAL_ALIGNED:
			  return 4;
			case com.esri.lib3d.ui.Style.COL_SELECTION:
			  return 1;
			case com.esri.lib3d.ui.Style.COL_FORCED:
			  return 7;
			case com.esri.lib3d.ui.Style.COL_AXIS_FREE:
			  return 8;
			case com.esri.lib3d.ui.Style.COL_X_AXIS:
			  return 9;
			case com.esri.lib3d.ui.Style.COL_Y_AXIS:
			  return 10;
			case com.esri.lib3d.ui.Style.COL_Z_AXIS:
			  return 11;
			case com.esri.lib3d.ui.Style.COL_CONSTRAINT:
			  return 12;
			case com.esri.lib3d.ui.Style.COL_SNAP:
			  return 13;
			case com.esri.lib3d.ui.Style.COL_NEUTRAL:
			  return 14;
			case com.esri.lib3d.ui.Style.COL_WARN:
			  return 15;
			case com.esri.lib3d.ui.Style.DASH:
			  return 32;
			case com.esri.lib3d.ui.Style.GIZMO_LARGE:
			  return 12288;
			case com.esri.lib3d.ui.Style.GIZMO_MID:
			  return 8192;
			case com.esri.lib3d.ui.Style.GIZMO_SMALL:
			  return 4096;
			case com.esri.lib3d.ui.Style.VIEWPORT:
			  return 1073741824;
			case com.esri.lib3d.ui.Style.WIDE:
			  return 16;
			case com.esri.lib3d.ui.Style.HANDLE_DRAG:
			  return 32768;
			case com.esri.lib3d.ui.Style.HANDLE_HOVER:
			  return 16384;
			case com.esri.lib3d.ui.Style.HANDLE_NORMAL:
			  return 49152;
			case com.esri.lib3d.ui.Style.SOLID:
			  return 64;
			default:
			  return 0;
		  }
		}

		/// <summary>Convert {@link Style}'s to an OR'ed int const. </summary>
		/// <param name="style"> </param>
		/// <returns> Converted int </returns>
		internal static int StylesToInt(ISet<Style> style)
		{
		  int ret = 0;
		  foreach (Style sty in style)
		  {
			ret |= StyleToToolConst(sty);
		  }
		  return ret;
		}

		/// <summary>Convert an OR'ed int const to a set of Styles. </summary>
		/// <param name="style"> style constants OR'ed together </param>
		/// <returns> Set of converted {@link Style}'s </returns>
		internal static ISet<Style> IntToStyles(int style)
		{
		  ISet<Style> res = new HashSet<Style>();
		  // The low four bits hold one colour index from 1 to 15; 0 means no colour.
		  switch (style & 0xF)
		  {
			case 1:
			  res.Add(Style.COL_SELECTION);
			  break;
			case 2:
			  res.Add(Style.COL_HIGHLIGHT);
			  break;
			case 3:
			  res.Add(Style.COL_HOVER);
			  break;
			case 4:
			  res.Add(Style.COL_NORMAL_ALIGNED);
			  break;
			case 5:
			  res.Add(Style.COL_AXIS_ALIGNED);
			  break;
			case 6:
			  res.Add(Style.COL_HT);
			  break;
			case 7:
			  res.Add(Style.COL_FORCED);
			  break;
			case 8:
			  res.Add(Style.COL_AXIS_FREE);
			  break;
			case 9:
			  res.Add(Style.COL_X_AXIS);
			  break;
			case 10:
			  res.Add(Style.COL_Y_AXIS);
			  break;
			case 11:
			  res.Add(Style.COL_Z_AXIS);
			  break;
			case 12:
			  res.Add(Style.COL_CONSTRAINT);
			  break;
			case 13:
			  res.Add(Style.COL_SNAP);
			  break;
			case 14:
			  res.Add(Style.COL_NEUTRAL);
			  break;
			case 15:
			  res.Add(Style.COL_WARN);
			  break;
		  }
		  // Bits 1024 and 2048 encode alpha: one bit gives 20 or 40, both bits give 100.
		  switch (style & 3072)
		  {
			case 1024:
			  res.Add(Style.ALPHA20);
			  break;
			case 2048:
			  res.Add(Style.ALPHA40);
			  break;
			case 3072: // 1024 | 2048:
			  res.Add(Style.ALPHA100);
			  break;
		  }
		  // Gizmo size uses the same two-bit scheme: small, mid, or both bits for large.
		  switch (style & 12288)
		  {
			case 4096:
			  res.Add(Style.GIZMO_SMALL);
			  break;
			case 8192:
			  res.Add(Style.GIZMO_MID);
			  break;
			case 12288: // 4096 | 8192:
			  res.Add(Style.GIZMO_LARGE);
			  break;
		  }
		  // Both handle bits together mean the normal handle state, not hover plus drag.
		  switch (style & 49152)
		  {
			case 16384:
			  res.Add(Style.HANDLE_HOVER);
			  break;
			case 32768:
			  res.Add(Style.HANDLE_DRAG);
			  break;
			case 49152: // 16384 | 32768:
			  res.Add(Style.HANDLE_NORMAL);
			  break;
		  }
		  // The move bits 128, 256 and 512 form one field; 640 is an arrow, not move-shape plus
		  // move-vertex.
		  switch (style & 896)
		  {
			case 128:
			  res.Add(Style.MOVE_VERTEX);
			  break;
			case 256:
			  res.Add(Style.MOVE_EDGE);
			  break;
			case 384: // 128 | 256:
			  res.Add(Style.MOVE_FACE);
			  break;
			case 512:
			  res.Add(Style.MOVE_SHAPE);
			  break;
			case 640: // 512 | 128:
			  res.Add(Style.ARROW);
			  break;
		  }
		  // Line bits are independent: WIDE may combine with DASH or SOLID, so each bit is
		  // decoded on its own.
		  if ((style & 16) != 0)
		  {
			res.Add(Style.WIDE);
		  }
		  if ((style & 32) != 0)
		  {
			res.Add(Style.DASH);
		  }
		  if ((style & 64) != 0)
		  {
			res.Add(Style.SOLID);
		  }
		  if ((style & 1073741824) != 0)
		  {
			res.Add(Style.VIEWPORT);
		  }
		  return res;
		}

		/// <summary>Convert an array of Styles to a set. </summary>
		/// <param name="styles"> </param>
		/// <returns> Set containing conversion </returns>
		internal static ISet<Style> Set(params Style[] styles)
		{
		  return new HashSet<Style>(styles);
		}
	}
}
