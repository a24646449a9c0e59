/*
 * Holds the colors and settings of the slice, cut fill, viewshed, threat dome and line of sight
 * analyses in one struct laid out for passing to unmanaged code. Each color is four separate
 * floats in R, G, B, A order, so the struct begins with a flat run of 72 floats (288 bytes). After
 * them come a line width, two flags and a unit, then arrays and ids of excluded layers and
 * surfaces. Nothing is computed here: the field order and marshaling attributes are the whole
 * contract.
 */
using ArcGIS.Core.CIM;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Sequential layout keeps the fields in declaration order with default packing in the
	/// marshaled copy. Adding, removing or reordering a field shifts every later offset.
	/// EditorBrowsable Never hides the type from IntelliSense.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public struct esriBGLExploratoryAnalysisProps
	{
		// slice
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float sliceWireframeColorR;
		/// <summary>
		/// The slice wireframe color is R, G, B, A at bytes 0 to 15, four bytes per float.
		/// SuppressMessage only silences a code-analysis rule and changes neither layout nor
		/// marshaling.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float sliceWireframeColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float sliceWireframeColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float sliceWireframeColorA;

		/// <summary>
		/// The slice construction color takes bytes 16 to 31, after the four wireframe floats.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float sliceConstructionColorR;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float sliceConstructionColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float sliceConstructionColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float sliceConstructionColorA;

		/// <summary>
		/// The slice cut outline color takes bytes 32 to 47 and ends the slice group at byte 48.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float sliceCutOutlineColorR;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float sliceCutOutlineColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float sliceCutOutlineColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float sliceCutOutlineColorA;

		// cut fill
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillCutColorR;
		/// <summary>
		/// The cut fill group starts at byte 48; the cut color's four channels take bytes 48 to 63.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillCutColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillCutColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillCutColorA;

		/// <summary>
		/// The cut fill fill color takes bytes 64 to 79.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillFillColorR;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillFillColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillFillColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillFillColorA;

		/// <summary>
		/// The cut fill wireframe color takes bytes 80 to 95.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillWireframeColorR;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillWireframeColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillWireframeColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillWireframeColorA;

		/// <summary>
		/// The wireframe fill color takes bytes 96 to 111, so the cut fill group ends at byte 112.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillWireframeFillColorR;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillWireframeFillColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillWireframeFillColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float cutFillWireframeFillColorA;

		// viewshed
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedVisColorR;
		/// <summary>
		/// The viewshed group starts at byte 112 with the visible color, which takes bytes 112 to
		/// 127.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedVisColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedVisColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedVisColorA;

		/// <summary>
		/// The viewshed not-visible color takes bytes 128 to 143.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedNotVisColorR;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedNotVisColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedNotVisColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedNotVisColorA;

		/// <summary>
		/// viewshedMultiCovColor takes bytes 144 to 159.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedMultiCovColorR;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedMultiCovColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedMultiCovColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedMultiCovColorA;

		/// <summary>
		/// The viewshed wireframe color takes bytes 160 to 175 and ends the group at byte 176.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedWireframeColorR;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedWireframeColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedWireframeColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float viewshedWireframeColorA;

		// threat dome
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float threatDomeVisColorR;
		/// <summary>
		/// The threat dome group starts at byte 176; its visible color takes bytes 176 to 191.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float threatDomeVisColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float threatDomeVisColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float threatDomeVisColorA;

		/// <summary>
		/// The threat dome not-visible color takes bytes 192 to 207.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float threatDomeNotVisColorR;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float threatDomeNotVisColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float threatDomeNotVisColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float threatDomeNotVisColorA;

		/// <summary>
		/// The threat dome wireframe color takes bytes 208 to 223, ending the group at byte 224.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float threatDomeWireframeColorR;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float threatDomeWireframeColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float threatDomeWireframeColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float threatDomeWireframeColorA;

		// line of sight
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightVisColorR;
		/// <summary>
		/// The line of sight group starts at byte 224; its visible color takes bytes 224 to 239.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightVisColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightVisColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightVisColorA;

		/// <summary>
		/// The line of sight not-visible color takes bytes 240 to 255.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightNotVisColorR;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightNotVisColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightNotVisColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightNotVisColorA;

		/// <summary>
		/// The out-of-range color takes bytes 256 to 271.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightOutOfRangeColorR;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightOutOfRangeColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightOutOfRangeColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightOutOfRangeColorA;

		/// <summary>
		/// The line of sight wireframe color takes bytes 272 to 287, the last of the 72 floats.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightWireframeColorR;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightWireframeColorG;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightWireframeColorB;
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public float lineOfSightWireframeColorA;

		/// <summary>
		/// The line width is a double at byte 288. The 72 floats fill 288 bytes, a multiple of 8,
		/// so default alignment adds no padding before it.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1802:UseLiteralsWhereAppropriate")]
		public double dLineOfSightLineWidth;
		/// <summary>
		/// VariantBool marshals as a 2-byte VARIANT_BOOL (true is -1, false is 0), not as the
		/// default 4-byte Win32 BOOL. This one sits at byte 296.
		/// </summary>
		[MarshalAs(UnmanagedType.VariantBool)]
		public Boolean bLineOfSightMaxDistance;
		/// <summary>
		/// The second VARIANT_BOOL takes bytes 298 and 299, so the two flags end at byte 300.
		/// </summary>
		[MarshalAs(UnmanagedType.VariantBool)]
		public Boolean bLineOfSightInViewDistance;
		/// <summary>
		/// The unit follows the two 2-byte flags and starts at byte 300.
		/// </summary>
		public esriUnits eLineOfSightInViewDistanceUnit;

		/// <summary>
		/// Marshaled as a COM SAFEARRAY of 4-byte integers, so the struct holds only a pointer and
		/// the array may have any length.
		/// </summary>
		[MarshalAs(UnmanagedType.SafeArray)]
		public Int32[] sliceExcludedLayerIds;

		/// <summary>
		/// A string array marshals as a SAFEARRAY of BSTRs by default.
		/// </summary>
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] sliceExcludedSurfaceIds;
		/// <summary>
		/// An integer SAFEARRAY kept beside the string one; nothing in the struct ties their
		/// lengths or contents together.
		/// </summary>
		[MarshalAs(UnmanagedType.SafeArray)]
		public Int32[] sliceExcludedSurfaceIds2;

		/// <summary>
		/// A single id marshaled as a BSTR. The Int32 field after it is a separate value, and
		/// nothing here links the two.
		/// </summary>
		[MarshalAs(UnmanagedType.BStr)]
		public string cutFillSurfaceId;
		public Int32 cutFillSurfaceId2;
	}
}
