/*
 * Supplies page-layout helpers: unit conversion between linear units given as unit objects or
 * factory codes, tables of standard ANSI, architectural and ISO paper sizes, matching a page's
 * width and height to one of those sizes, anchor positions on an envelope, and orientation
 * inference. The type initializer fills nine shared size collections, three per paper family,
 * using the inch and millimeter units held in static fields. The lookup and description methods
 * convert sizes through the same Convert overloads. A separate WPF value converter rescales
 * element coordinates between a presentation's local extent and its page extent, and caches the
 * display unit it uses to parse and format text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
	internal static partial class PageUtil
	{
		/// <summary>
		/// Fixed two-decimal format that FormatPageSize applies before trimming trailing zeros.
		/// </summary>
		public const string FormatSpecifier = "F2";

		/// <summary>
		/// Captured once at type initialization from the Inches property. Static field initializers
		/// run before the static constructor body, so the Init methods can already use this unit
		/// and the millimeter one below.
		/// </summary>
		internal static LinearUnit inches = Inches;
		internal static LinearUnit millimeters = Millimeters;

		#region Variables

		static ObservableCollection<object> _ansiSizes;
		static ObservableCollection<object> _ansiSizesPortrait;
		static ObservableCollection<object> _ansiSizesLandscape;
		static ObservableCollection<object> _archSizes;
		static ObservableCollection<object> _archSizesPortrait;
		static ObservableCollection<object> _archSizesLandscape;
		static ObservableCollection<object> _isoSizes;
		static ObservableCollection<object> _isoSizesPortrait;
		static ObservableCollection<object> _isoSizesLandscape;
		#endregion

		#region Public Methods
		/// <summary>
		/// Treats Item1 and Item2 as the left and bottom edges and Item3 and Item4 as the right and
		/// top edges, then returns the anchor's point with both coordinates rounded to four
		/// decimals. An Anchor value other than the nine handled cases throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static Tuple<double, double> ComputePosition(Tuple<double,double, double, double> envelope, ArcGIS.Core.CIM.Anchor anchor)
		{
			// Width and height are absolute differences, and midpoints add half of them to Item1
			// or Item2. For example, the envelope (0, 0, 10, 4) with CenterPoint gives (5, 2).
			var width = Math.Abs(envelope.Item3 - envelope.Item1);
			var height = Math.Abs(envelope.Item4 - envelope.Item2);

			Tuple<double, double> newLocation;

			switch (anchor)
			{
				case ArcGIS.Core.CIM.Anchor.TopLeftCorner:
					newLocation = new Tuple<double, double>(envelope.Item1, envelope.Item4);
					break;
				case ArcGIS.Core.CIM.Anchor.TopMidPoint:
					newLocation = new Tuple<double, double>(envelope.Item1 + width / 2, envelope.Item4);
					break;
				case ArcGIS.Core.CIM.Anchor.TopRightCorner:
					newLocation = new Tuple<double, double>(envelope.Item3, envelope.Item4);
					break;
				case ArcGIS.Core.CIM.Anchor.LeftMidPoint:
					newLocation = new Tuple<double, double>(envelope.Item1, envelope.Item2 + height / 2);
					break;
				case ArcGIS.Core.CIM.Anchor.CenterPoint:
					newLocation = new Tuple<double, double>(envelope.Item1 + width / 2, envelope.Item2 + height / 2);
					break;
				case ArcGIS.Core.CIM.Anchor.RightMidPoint:
					newLocation = new Tuple<double, double>(envelope.Item3, envelope.Item2 + height / 2);
					break;
				case ArcGIS.Core.CIM.Anchor.BottomMidPoint:
					newLocation = new Tuple<double, double>(envelope.Item1 + width / 2, envelope.Item2);
					break;
				case ArcGIS.Core.CIM.Anchor.BottomRightCorner:
					newLocation = new Tuple<double, double>(envelope.Item3, envelope.Item2);
					break;
				case ArcGIS.Core.CIM.Anchor.BottomLeftCorner:
					newLocation = new Tuple<double, double>(envelope.Item1, envelope.Item2);
					break;

				default:
					throw new ArgumentOutOfRangeException("anchor");
			}

			//Round off to 4 decimal places since we may compare for equality later in 
			//reverse the panning that was done.
			var x = (Math.Floor(newLocation.Item1 * Math.Pow(10, 4) + 0.5)) / Math.Pow(10, 4);
			// Rounds like x: Floor(v * 10000 + 0.5) / 10000 rounds halves upward. For example,
			// 1.23456 becomes 12345.6 + 0.5 = 12346.1, which floors to 12346 and gives 1.2346.
			var y = (Math.Floor(newLocation.Item2 * Math.Pow(10, 4) + 0.5)) / Math.Pow(10, 4);

			return new Tuple<double, double>(x, y);
		}

		#region Unit Conversion

		/// <summary>
		/// If the units compare equal, or if either unit is null, the value comes back unchanged
		/// instead of throwing. Otherwise the value is scaled through standard units. For example,
		/// 8.5 inches to millimeters with the fallback factors is 8.5 * 0.0254 / 0.001 = 215.9.
		/// </summary>
		public static double Convert(double value, ArcGIS.Core.Internal.CIM.LinearUnit fromUnits, ArcGIS.Core.Internal.CIM.LinearUnit toUnits)
		{
			if (fromUnits == toUnits)
				return value;

			if ((fromUnits == null) || (toUnits == null))
				return value;

			return (value * fromUnits.StandardUnitsPerUnit) / toUnits.StandardUnitsPerUnit;
		}

		/// <summary>
		/// Has no equality shortcut. The geometry unit's ConversionFactor plays the role of
		/// StandardUnitsPerUnit on the source side, and a null on either side returns the value
		/// unchanged.
		/// </summary>
		public static double Convert(double value, ArcGIS.Core.Geometry.LinearUnit fromUnits, ArcGIS.Core.Internal.CIM.LinearUnit toUnits)
		{
			if ((fromUnits == null) || (toUnits == null))
				return value;

			return (value * fromUnits.ConversionFactor) / toUnits.StandardUnitsPerUnit;
		}

		/// <summary>
		/// Equal codes return an already completed task without any lookup. Otherwise both codes
		/// are resolved to linear display units from the environment, and the conversion is left to
		/// GeodesyUtilities.ConvertDistanceAsync.
		/// </summary>
		public static Task<double> ConvertAsync(double value, int fromPECode, int toPECode)
		{
			if (fromPECode == toPECode)
				return Task.FromResult<double>(value);

			var fromDisplayUnit = (DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(fromPECode, DisplayUnitType.Linear) as LinearDisplayUnit);
			var toDisplayUnit = (DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(toPECode, DisplayUnitType.Linear) as LinearDisplayUnit);

			return GeodesyUtilities.ConvertDistanceAsync(value, fromDisplayUnit, toDisplayUnit);
		}

		/// <summary>
		/// Convert 'value' from fromPECode to toPECode
		/// </summary>
		/// <param name="value"></param>
		/// <param name="fromPECode"></param>
		/// <param name="toPECode"></param>
		/// <returns></returns>
		public static double Convert(double value, int fromPECode, int toPECode)
		{
			// NaN also passes straight through, so no display unit lookup is made for it.
			if (fromPECode == toPECode || double.IsNaN(value))
				return value;

			var fromDisplayUnit = (DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(fromPECode, DisplayUnitType.Linear) as LinearDisplayUnit);
			var toDisplayUnit = (DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(toPECode, DisplayUnitType.Linear) as LinearDisplayUnit);

			return GeodesyUtilities.ConvertDistance(value, fromDisplayUnit, toDisplayUnit);
		}

		/// <summary>
		/// Maps a unit factory code to the matching esriUnits member, and any code not listed gives
		/// esriUnknownUnits. Codes 109008, 1025, 1033 and 109016 are the same codes that the
		/// Inches, Millimeters, Centimeters and Points properties look up.
		/// </summary>
		public static esriUnits Convert(int factoryCode)
		{
			switch (factoryCode)
			{
				case 109008:
					return esriUnits.esriInches;
				case 109016:
					return esriUnits.esriPoints;
				case 9002:
					return esriUnits.esriFeet;
				case 9096:
					return esriUnits.esriYards;
				case 9093:
					return esriUnits.esriMiles;
				case 109012:
					return esriUnits.esriNauticalMiles;
				case 1025:
					return esriUnits.esriMillimeters;
				case 1033:
					return esriUnits.esriCentimeters;
				case 9001:
					return esriUnits.esriMeters;
				case 9036:
					return esriUnits.esriKilometers;
				case 909003:
					return esriUnits.esriDecimalDegrees;
				case 109005:
					return esriUnits.esriDecimeters;
				default:
					return esriUnits.esriUnknownUnits;
			}
		}

		#endregion Unit Conversion

		/// <summary>
		/// Formats under the current culture, then strips trailing zeros and a dangling separator.
		/// For example, 8.5 gives "8.50" and then "8.5", 11 gives "11.00", then "11.", then "11",
		/// and 0.125 gives "0.13".
		/// </summary>
		public static string FormatPageSize(double size)
		{
			string result = size.ToString(FormatSpecifier);
			result = result.TrimEnd('0');
			// Runs only after the zeros are gone, so a value such as "8.5" keeps its separator.
			// Only the first character of the culture's decimal separator is trimmed.
			result = result.TrimEnd(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
			return result;
		}

		/// <summary>
		/// With an override, both dimensions are converted from the descriptor's units and the
		/// abbreviation comes from the override's display unit. Otherwise the descriptor's own
		/// values and units are used. The resource format receives width, abbreviation, height and
		/// abbreviation, in that order.
		/// </summary>
		public static string MakePaperDescription(PaperDescriptor pd, LinearUnit unitsOverride = null)
		{
			double width = (unitsOverride == null) ? pd.Width : PageUtil.Convert(pd.Width, pd.Units, unitsOverride);
			double height = (unitsOverride == null) ? pd.Height : PageUtil.Convert(pd.Height, pd.Units, unitsOverride);
			var du = (unitsOverride == null) ? DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(pd.Units.WKID, DisplayUnitType.Linear) : DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(unitsOverride.WKID, DisplayUnitType.Linear);
			return string.Format(Properties.Resources.PageDescription, FormatPageSize(width), du.AbbreviationName, FormatPageSize(height), du.AbbreviationName);
		}

		/// <summary>
		/// Finds a descriptor that matches the specified page.
		/// </summary>
		/// <param name="descriptions">Assumed to be an observable collection of PaperDescriptors.</param>
		/// <param name="page">The specified page to use for the search.</param>
		/// <returns>Returns the index in the specified descriptions that the descriptor was found, -1 otherwise.</returns>
		public static int FindDescriptorIndex(ReadOnlyObservableCollection<object> descriptions, CIMPage page)
		{
			// A null page or a null collection yields -1, the same result as finding no match.
			if (page == null || descriptions == null)
				return -1;

			if (descriptions is not ICollection collection)
				return -1;

			// Holds the collection's SyncRoot for the whole scan, so other code that locks the
			// same root cannot change the list between the Count check and the indexing.
			lock (collection.SyncRoot)
			{
				for (int idx = 0; idx < descriptions.Count; idx++)
				{
					var pd = descriptions[idx] as PaperDescriptor;
					if (pd != null)
					{
						// Converts the page's dimensions into each descriptor's own units and
						// compares them with exact ==, so a match needs the converted values to
						// equal the stored numbers precisely. The swapped-orientation test runs
						// first, then the same-orientation test. The first matching index wins,
						// and entries that are not PaperDescriptor are skipped.
						var width = PageUtil.Convert(page.Width, page.Units, pd.Units);
						var height = PageUtil.Convert(page.Height, page.Units, pd.Units);
						if ((width == pd.Height) && (height == pd.Width))
						{
							return idx;
						}
						else if ((width == pd.Width) && (height == pd.Height))
						{
							return idx;
						}
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Finds a descriptor that matches the specified page.
		/// </summary>
		/// <param name="descriptions">Assumed to be an observable collection of PaperDescriptors.</param>
		/// <param name="page">The specified page to use for the search.</param>
		/// <returns>Returns the descriptor found, null otherwise.</returns>
		public static PaperDescriptor FindDescriptor(ReadOnlyObservableCollection<object> descriptions, CIMPage page)
		{
			// The cast holds because FindDescriptorIndex only returns the index of an entry that
			// is a PaperDescriptor.
			var index = FindDescriptorIndex(descriptions, page);
			return (index >= 0) ? (PaperDescriptor)descriptions[index] : null;
		}

		#region Properties
		/// <summary>
		/// This and the following size properties return the shared static instances themselves, so
		/// items that one caller adds or removes are seen by every other caller.
		/// </summary>
		public static ObservableCollection<object> ANSISizes
		{
			get { return _ansiSizes; }
		}
		public static ObservableCollection<object> ANSISizesPortrait
		{
			get
			{
				return _ansiSizesPortrait;
			}
		}
		public static ObservableCollection<object> ANSISizesLandscape
		{
			get
			{
				return _ansiSizesLandscape;
			}
		}
		public static ObservableCollection<object> ArchitecturalSizes
		{
			get { return _archSizes; }
		}
		public static ObservableCollection<object> ArchitecturalSizesPortrait
		{
			get
			{
				return _archSizesPortrait;
			}
		}
		public static ObservableCollection<object> ArchitecturalSizesLandscape
		{
			get
			{
				return _archSizesLandscape;
			}
		}
		public static ObservableCollection<object> ISOSizes
		{
			get { return _isoSizes; }
		}
		public static ObservableCollection<object> ISOSizesPortrait
		{
			get
			{
				return _isoSizesPortrait;
			}
		}
		public static ObservableCollection<object> ISOSizesLandscape
		{
			get
			{
				return _isoSizesLandscape;
			}
		}
		/// <summary>
		/// Builds a new array on every call from the three base groups only: 6 ANSI, then 5
		/// architectural, then 6 ISO sizes, 17 in all. The portrait and landscape thumbnail
		/// collections are not included.
		/// </summary>
		public static PaperDescriptor[] AllSizes
		{
			get
			{
				List<PaperDescriptor> pds = new List<PaperDescriptor>();
				pds.AddRange(_ansiSizes.Cast<PaperDescriptor>());
				pds.AddRange(_archSizes.Cast<PaperDescriptor>());
				pds.AddRange(_isoSizes.Cast<PaperDescriptor>());
				return pds.ToArray();
			}
		}

		#endregion Properties

		/// <summary>
		/// Set the standard ANSI predefined sizes
		/// </summary>
		/// <param name="group">which group to add these sizes to</param>
		/// <param name="bLandscape">If true, will force a swap to landscape mode (only for sizes not showing in property list)</param>
		/// <param name="bThumbnail">If true, use the thumbnail file for color, otherwise use the larger preview</param>
		private static ObservableCollection<object> InitANSISizes(string group, bool bLandscape = false, bool bThumbnail = false)
		{
			// Each size is given as width by height in inches, with the shorter side first. The
			// group, landscape and thumbnail flags are passed unchanged to every descriptor.
			var ansiSizes = new ObservableCollection<object>() {
				new PaperDescriptor(Properties.Resources.PaperLetter, null, PaperSizes.DMPAPER_LETTER, 8.5, 11.0, bLandscape, inches, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperLegal, null, PaperSizes.DMPAPER_LEGAL, 8.5, 14.0, bLandscape, inches, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperTabloid, null, PaperSizes.DMPAPER_TABLOID, 11.0, 17.0, bLandscape, inches, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperAnsiC, null, PaperSizes.DMPAPER_CSHEET, 17.0, 22.0, bLandscape, inches, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperAnsiD, null, PaperSizes.DMPAPER_DSHEET, 22.0, 34.0, bLandscape, inches, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperAnsiE, null, PaperSizes.DMPAPER_ESHEET, 34.0, 44.0, bLandscape, inches, group, bThumbnail)
			};

			return ansiSizes;
		}

		/// <summary>
		/// Set the standard Architectural predefined sizes
		/// </summary>
		/// <param name="group">which group to add these sizes to</param>
		/// <param name="bLandscape">If true, will force a swap to landscape mode (only for sizes not showing in property list)</param>
		/// <param name="bThumbnail">If true, use the thumbnail file for color, otherwise use the larger preview</param> 
		private static ObservableCollection<object> InitArchitecturalSizes(string group, bool bLandscape = false, bool bThumbnail = false)
		{
			// The architectural sizes follow the same pattern as the ANSI list, with inch
			// dimensions and the shorter side given first.
			var archSizes = new ObservableCollection<object>() {
				new PaperDescriptor(Properties.Resources.PaperArchA, null, PaperSizes.DMPAPER_ARCHA, 9.0, 12.0, bLandscape, inches, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperArchB, null, PaperSizes.DMPAPER_ARCHB, 12.0, 18.0, bLandscape, inches, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperArchC, null, PaperSizes.DMPAPER_ARCHC, 18.0, 24.0, bLandscape, inches, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperArchD, null, PaperSizes.DMPAPER_ARCHD, 24.0, 36.0, bLandscape, inches, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperArchE, null, PaperSizes.DMPAPER_ARCHE, 36.0, 48.0, bLandscape, inches, group, bThumbnail)
			};

			return archSizes;
		}

		/// <summary>
		/// Set the standard metric predefined sizes
		/// </summary>
		/// <param name="group">which group to add these sizes to</param>
		/// <param name="bLandscape">If true, will force a swap to landscape mode (only for sizes not showing in property list)</param>
		/// <param name="bThumbnail">If true, use the thumbnail file for color, otherwise use the larger preview</param> 
		private static ObservableCollection<object> InitMetricSizes(string group, bool bLandscape = false, bool bThumbnail = false)
		{
			// The ISO sizes use the millimeter unit captured at type initialization. They are
			// listed from A5 up to A0.
			var metricSizes = new ObservableCollection<object>() {
				new PaperDescriptor(Properties.Resources.PaperA5, null, PaperSizes.DMPAPER_A5, 148.0, 210.0, bLandscape, millimeters, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperA4, null, PaperSizes.DMPAPER_A4, 210.0, 297.0, bLandscape, millimeters, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperA3, null, PaperSizes.DMPAPER_A3, 297.0, 420.0, bLandscape, millimeters, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperA2, null, PaperSizes.DMPAPER_A2, 420.0, 594.0, bLandscape, millimeters, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperA1, null, PaperSizes.DMPAPER_A1, 594.0, 841.0, bLandscape, millimeters, group, bThumbnail),
				new PaperDescriptor(Properties.Resources.PaperA0, null, PaperSizes.DMPAPER_A0, 841.0, 1189.0, bLandscape, millimeters, group, bThumbnail)
			};

			return metricSizes;
		}

		#region Static constructor
		/// <summary>
		/// Builds each family three times as separate instances: a base group without forced
		/// landscape or thumbnails, a portrait group with thumbnails, and a landscape group with
		/// forced landscape and thumbnails.
		/// </summary>
		static PageUtil()
	   {
			_ansiSizes = InitANSISizes(Properties.Resources.ANSI, false, false);
			_ansiSizesPortrait = InitANSISizes(Properties.Resources.ANSIPortrait, false, true);
			_ansiSizesLandscape = InitANSISizes(Properties.Resources.ANSILandscape, true, true);

			_archSizes = InitArchitecturalSizes(Properties.Resources.Architectural, false, false);
			_archSizesPortrait = InitArchitecturalSizes(Properties.Resources.ArchitecturalPortrait, false, true);
			_archSizesLandscape = InitArchitecturalSizes(Properties.Resources.ArchitecturalLandscape, true, true);

			_isoSizes = InitMetricSizes(Properties.Resources.ISO, false, false);
			_isoSizesPortrait = InitMetricSizes(Properties.Resources.ISOPortrait, false, true);
			_isoSizesLandscape = InitMetricSizes(Properties.Resources.ISOLandscape, true, true);
		}
		#endregion Static constructor
		#endregion Public Methods

		#region Internal Methods
		internal static PageOrientation InferOrientation(double width, double height)
		{
			// Uses a strict greater-than, so a square page counts as Portrait.
			return (width > height) ? PageOrientation.Landscape : PageOrientation.Portrait;
		}

		/// <summary>
		/// Answer whether or not the page orientation is portrait or landscape.
		/// </summary>
		/// <param name="page">CIMPage</param>
		/// <returns>the inferred orientation</returns>
		internal static PageOrientation InferOrientation(CIMPage page)
		{
			// A null page is reported as Portrait instead of throwing.
			return (page == null) ? PageOrientation.Portrait : InferOrientation(page.Width, page.Height);
		}

		#region Properties

		/// <summary>
		/// Each read asks the display unit environment for code 109008. When that lookup does not
		/// yield a LinearDisplayUnit, it builds a new unit with 0.0254 standard units per inch. The
		/// static inches field keeps only the first result.
		/// </summary>
		internal static LinearUnit Inches
		{
			get
			{
				var du = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(109008, DisplayUnitType.Linear) as LinearDisplayUnit;
				if (du != null)
					return du.LinearUnit;
				return new LinearUnit() { WKID = 109008, StandardUnitsPerUnit = 0.0254, WKT = "UNIT[\"Inch\",0.0254,AUTHORITY[\"ESRI\",109008]]" };
			}
		}

		/// <summary>
		/// Follows the same lookup-then-fallback pattern with code 1033 and a factor of 0.01.
		/// </summary>
		internal static LinearUnit Centimeters
		{
			get
			{
				var du = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(1033, DisplayUnitType.Linear) as LinearDisplayUnit;
				if (du != null)
					return du.LinearUnit;
				return new LinearUnit() { WKID = 1033, StandardUnitsPerUnit = 0.01, WKT = "UNIT[\"Centimeter\",0.01,AUTHORITY[\"EPSG\",1033]]" };
			}
		}

		/// <summary>
		/// Follows the same lookup-then-fallback pattern with code 1025 and a factor of 0.001.
		/// </summary>
		internal static LinearUnit Millimeters
		{
			get
			{
				var du = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(1025, DisplayUnitType.Linear) as LinearDisplayUnit;
				if (du != null)
					return du.LinearUnit;
				return new LinearUnit() { WKID = 1025, StandardUnitsPerUnit = 0.001, WKT = "UNIT[\"Millimeter\",0.001,AUTHORITY[\"EPSG\",1025]]" };
			}
		}

		internal static LinearUnit Points
		{
			get
			{
				var du = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(109016, DisplayUnitType.Linear) as LinearDisplayUnit;
				if (du != null)
					return du.LinearUnit;
				return new LinearUnit() { WKID = 109016, StandardUnitsPerUnit = 0.000352777, WKT = "UNIT[\"Points\",0.001,AUTHORITY[\"EPSG\",109016]]" };
			}
		}

		/// <summary>
		/// Starts from the active element view's container UnitID. It falls back to 109008, the
		/// code the Inches property uses, when there is no view, or when the container is missing
		/// or is not IElementContainerInternal. An active presentation pane then replaces the
		/// result with its PageUnitID.
		/// </summary>
		internal static int CurrentPageUnitID
		{
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
			get
			{
				var unitID = (LayoutsModule.ActiveElementView?.ElementContainer as IElementContainerInternal)?.UnitID ?? 109008;
				if (FrameworkApplication.Panes.ActivePane is Presentations.PresentationViewModel pvModel)
					unitID = pvModel.Presentation.PageUnitID;
				return unitID;
			}
		}

		#endregion Properties
		#endregion Internal Methods

	}

	/// <summary>
	/// Used in WPF bindings to convert element values between a presentation's local extent and its
	/// page extent. The binding parameter selects "x", "y", "w" or "h", compared without regard to
	/// case.
	/// </summary>
	internal sealed class ElementCoordinateConverter : System.Windows.Data.IValueConverter
	{
		ArcGIS.Desktop.Internal.Core.CommonControls.DoubleTextVM Formatter { get; set; } = new ArcGIS.Desktop.Internal.Core.CommonControls.DoubleTextVM(null, "", null, null);
		/// <summary>
		/// The -9999 starting value makes the first Convert call always set the formatter's units.
		/// </summary>
		int DisplayUnitID { get; set; } = -9999;

		public ElementCoordinateConverter()
		{
		}

		/// <summary>
		/// Converts a local-extent value to page space. If the active pane is not a presentation,
		/// or if the input cannot be read, the original value is returned.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Presentations.PresentationViewModel presentationBase = FrameworkApplication.Panes.ActivePane as Presentations.PresentationViewModel;
			if (presentationBase?.Presentation == null)
			{
				return value;
			}

			var presentation = presentationBase.Presentation;
			// The formatter's units are reset only when the presentation's page unit changes, so
			// repeated calls reuse the same parsing setup.
			if (DisplayUnitID != presentation.PageUnitID)
			{
				DisplayUnitID = presentation.PageUnitID;
				Formatter.SetUnits(DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(DisplayUnitID, DisplayUnitType.Linear), null);
			}

			var localEnv = presentation.LocalExtent;
			var pageEnv = presentation.PageExtent;
			double doubleValue = double.NaN;
			string property = "x";
			try
			{
				object v = value;
				if (value is string)
				{
					Formatter.Text = value as string;
					v = Formatter.Value;
				}

				doubleValue = System.Convert.ToDouble(v);
				// A null or non-string parameter throws inside the try block. That exception, like
				// any parse or conversion failure, is caught and the original value is returned.
				property = ((string)parameter).ToLower();
			}
			catch
			{
				return value;
			}

			// A value that parses to NaN is passed back untouched instead of being rescaled.
			if (double.IsNaN(doubleValue))
			{
				return value;
			}

			if (property == "x")
			{
				// Maps the value to its fraction of the local width, then multiplies by the page
				// width. For example, with a local extent of 0 to 200, a page width of 10 and a
				// value of 50, the fraction is 0.25 and the result is 2.5.
				doubleValue = (doubleValue - localEnv.XMin) / (localEnv.XMax - localEnv.XMin);
				doubleValue *= (pageEnv.XMax - pageEnv.XMin);
			}
			else if (property == "y")
			{
				doubleValue = (doubleValue - localEnv.YMin) / (localEnv.YMax - localEnv.YMin);
				doubleValue *= (pageEnv.YMax - pageEnv.YMin);
			}
			else if (property == "w")
			{
				// Widths and heights are sizes, so they are scaled by the ratio of extents without
				// any offset. For example, 40 out of a local width of 200 on a page 10 wide gives
				// 2.
				doubleValue /= (localEnv.XMax - localEnv.XMin);
				doubleValue *= (pageEnv.XMax - pageEnv.XMin);
			}
			else if (property == "h")
			{
				doubleValue /= (localEnv.YMax - localEnv.YMin);
				doubleValue *= (pageEnv.YMax - pageEnv.YMin);
			}

			// String input comes back as formatted text of the page value. Numeric input comes
			// back multiplied by the coordinate system's UnitScaling. A parameter other than the
			// four letters skips the extent mapping.
			if (value is string)
			{
				Formatter.Value = doubleValue;
				return Formatter.Text;
			}

			return doubleValue * presentation.CoordinateSystem.UnitScaling;
		}

		/// <summary>
		/// Does the reverse of Convert with the same guards, but it does not refresh the
		/// formatter's units. Text is therefore parsed in whatever unit the last Convert call set.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Presentations.PresentationViewModel presentationBase = FrameworkApplication.Panes.ActivePane as Presentations.PresentationViewModel;
			if (presentationBase?.Presentation == null)
			{
				return value;
			}

			var presentation = presentationBase.Presentation;
			var localEnv = presentation.LocalExtent;
			var pageEnv = presentation.PageExtent;
			double doubleValue = double.NaN;
			string property = "x";
			try
			{
				object v = value;
				if (value is string)
				{
					Formatter.Text = value as string;
					v = Formatter.Value;
				}

				doubleValue = System.Convert.ToDouble(v);
				property = ((string)parameter).ToLower();
			}
			catch
			{
				return value;
			}

			if (double.IsNaN(doubleValue))
			{
				return value;
			}

			// UnitScaling is removed first, for string input too, before the value is mapped back
			// into the local extent.
			doubleValue /= presentation.CoordinateSystem.UnitScaling;

			if (property == "x")
			{
				// Continuing the example, a page value of 2.5 on a page extent from 0 to 10 gives
				// 0.25, and with a local extent from 0 to 200 the result is 50.
				doubleValue = (doubleValue - pageEnv.XMin) / (pageEnv.XMax - pageEnv.XMin);
				doubleValue = localEnv.XMin + doubleValue * (localEnv.XMax - localEnv.XMin);
			}
			else if (property == "y")
			{
				doubleValue = (doubleValue - pageEnv.YMin) / (pageEnv.YMax - pageEnv.YMin);
				doubleValue = localEnv.YMin + doubleValue * (localEnv.YMax - localEnv.YMin);
			}
			else if (property == "w")
			{
				doubleValue /= (pageEnv.XMax - pageEnv.XMin);
				doubleValue *= (localEnv.XMax - localEnv.XMin);
			}
			else if (property == "h")
			{
				doubleValue /= (pageEnv.YMax - pageEnv.YMin);
				doubleValue *= (localEnv.YMax - localEnv.YMin);
			}

			// After a successful parse the result is always a double, even when the input was a
			// string.
			return doubleValue;
		}
	}
}
