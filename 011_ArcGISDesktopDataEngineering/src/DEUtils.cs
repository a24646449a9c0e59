using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using DialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataEngineering
{
	/// <summary>
	/// Helpers that the data engineering tools share.
	/// </summary>
	internal static class DEUtils
	{
		/// <summary>
		/// The path of a geoprocessing tool's image in the installation's ArcToolBox\Images folder; in the dark
		/// theme, _dark comes before the extension.
		/// </summary>
		internal static string GetGPIconPath(string icon, string extension)
		{
			string imageName = icon;
			if (FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark)
				imageName += "_dark";
			return Path.Combine(ArcGIS.Desktop.Internal.Framework.FrameworkApplication.InstallPath, "Resources", "ArcToolBox", "Images", imageName + extension);
		}
			// Markers inside the raw statistic strings; each constant holds the text after "_key_".
		internal const string _key_BAR = "BAR";
		internal const string _key_HISTOGRAM = "HISTOGRAM";
		internal const string _key_LINE = "LINE";
		internal const string _key_MiniChart = "MiniChart";
		internal const string _key__MultipleList__ = "_MultipleList_";
		internal const string _key___Freq___ = "__Freq__";
		internal const string _key__Multiple__ = "_Multiple_";
		internal const string _key_Range = "Range";
		// Selection markers of the statistics grid's menu: what was clicked, then its name or row;col.
		internal const string _key_ROW_ = "ROW_";
		internal const string _key_ROWS_ = "ROWS_";
		internal const string _key_HEADER_ = "HEADER_";
		internal const string _key_CELL_ = "CELL_";
		internal const string _key_CELLS_ = "CELLS_";
		internal const string _key_FIELD_ = "FIELD_";
		internal const string _key_FIELDS_ = "FIELDS_";

		// Mini chart colours (A, R, G, B) and stroke widths by chart key; "" is the not-calculated look.
		internal static readonly Dictionary<string, int[]> FillColorsMiniCharts = new Dictionary<string, int[]>
		{
			[""] = new[] { 0, 0, 0, 0 }, [_key_BAR] = new[] { 255, 92, 140, 200 },
			[_key_HISTOGRAM] = new[] { 255, 92, 140, 200 }, [_key_LINE] = new[] { 0, 0, 0, 0 },
		};
		internal static readonly Dictionary<string, int[]> StrokeColorsMiniCharts = new Dictionary<string, int[]>
		{
			[""] = new[] { 255, 160, 160, 160 }, [_key_BAR] = new[] { 255, 60, 100, 160 },
			[_key_HISTOGRAM] = new[] { 255, 60, 100, 160 }, [_key_LINE] = new[] { 255, 60, 100, 160 },
		};
		internal static readonly Dictionary<string, double> StrokeThicknessMiniChart = new Dictionary<string, double>
		{
			[""] = 1, [_key_BAR] = 0.5, [_key_HISTOGRAM] = 0.5, [_key_LINE] = 1.5,
		};

		/// <summary>Types that are charted for tables but not for raster attribute tables.</summary>
		internal static readonly List<FieldType> RasterAdditionalUnchartibleFieldTypes = new List<FieldType> { FieldType.String };

		/// <summary>A number in the current culture, rounded to two decimals.</summary>
		internal static string DoubleToString(double value)
		{
			return Math.Round(value, 2).ToString("#,##0.##", CultureInfo.CurrentCulture);
		}

		/// <summary>Like DoubleToString, but a value that would round to 0 keeps three significant digits.</summary>
		internal static string DoubleToStringZeroRule(double value)
		{
			if (value != 0 && Math.Round(value, 2) == 0)
				return value.ToString("G3", CultureInfo.CurrentCulture);
			return DoubleToString(value);
		}

		/// <summary>How a raw date statistic is read: 0 date, 1 date with milliseconds, 2 date only, 3 time only, 4 with offset.</summary>
		internal static short GetDateType(FieldType type, bool highPrecision)
		{
			switch (type)
			{
				case FieldType.DateOnly: return 2;
				case FieldType.TimeOnly: return 3;
				case FieldType.TimestampOffset: return 4;
				default: return (short)(highPrecision ? 1 : 0);
			}
		}

		/// <summary>Reads a raw (invariant) date statistic; a time only value falls on DateTime.MinValue's day.</summary>
		internal static DateTime GetDate(string value, short type)
		{
			if (type == 3)
				return DateTime.MinValue.Add(TimeSpan.Parse(value, CultureInfo.InvariantCulture));
			if (type == 4)
				return DateTimeOffset.Parse(value, CultureInfo.InvariantCulture).DateTime;
			return DateTime.Parse(value, CultureInfo.InvariantCulture);
		}

		/// <summary>A raw date statistic shown in the given culture as the field's type shows it.</summary>
		internal static string GetFormattedDate(string value, CultureInfo culture, IDEField field, bool highPrecision)
		{
			short type = GetDateType(field.Type, highPrecision);
			return FormatDate(GetDate(value, type), type, culture);
		}

		/// <summary>A date shown in the given culture as the field's type shows it.</summary>
		internal static string DateTimeToString(IDEField field, bool highPrecision, DateTime date, CultureInfo culture)
		{
			return FormatDate(date, GetDateType(field.Type, highPrecision), culture);
		}

		private static string FormatDate(DateTime date, short type, CultureInfo culture)
		{
			switch (type)
			{
				case 2: return date.ToString("d", culture);
				case 3: return date.ToString("T", culture);
				case 1: return date.ToString(culture.DateTimeFormat.ShortDatePattern + " " + culture.DateTimeFormat.LongTimePattern.Replace("ss", "ss.fff"), culture);
				default: return date.ToString("G", culture);
			}
		}

		/// <summary>
		/// Reads a tied-values statistic "v1;v2;..._MultipleList_total__Freq__frequency": the listed values formatted
		/// for the field ('‽' stands for a ';' inside a value), how many values tie and their shared frequency.
		/// Null when the text has no such list.
		/// </summary>
		internal static string[] ValuesFromList(string input, IDEField field, bool highPrecision, out long totalElements, out long frequency)
		{
			totalElements = 0;
			frequency = 0;
			var parts = input.Split(_key__MultipleList__);
			if (parts.Length != 2)
				return null;
			var counts = parts[1].Split(_key___Freq___);
			long.TryParse(counts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out totalElements);
			if (counts.Length > 1)
				long.TryParse(counts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out frequency);
			return parts[0].Split(';').Select(v => DEField.GetValueFormatted(v, field, highPrecision).Replace("‽", ";")).ToArray();
		}

		/// <summary>The date and time reference a member's statistics are shown in; the module keeps one per member URI.</summary>
		internal class TimeZoneSettings
		{
		}

		/// <summary>Appended to a field name to carry the weight field of a raster chart.</summary>
		internal const string weightFieldFormat = "__Weight__{0}";

		/// <summary>The stored statistic types and the DEField properties that hold them.</summary>
		internal static readonly Dictionary<DataEngineeringStatType, string> StatKeys = Enum.GetValues<DataEngineeringStatType>()
			.ToDictionary(t => t, t => t.ToString());

		/// <summary>Statistic columns whose value is a number whatever the field's type.</summary>
		internal static readonly List<string> NumericColumnsForAlls = new List<string> { "Count", "NumberOfNulls", "NumberUniqueValues", "Outliers", "Skewness", "Kurtosis", "CoefficientOfVariation" };

		/// <summary>Columns that hold text, copied as they are.</summary>
		internal static readonly List<string> TextColumnsForAlls = new List<string> { "FieldName", "Alias", "NameToDisplay", "FieldTypeLabel" };

		/// <summary>The layer selected in the contents, else the table selected there.</summary>
		internal static MapMember GetSelectedMapMember()
		{
			var toc = DataEngineeringModule.MappingInternal?.ActiveTOC;
			return (MapMember)toc?.MostRecentlySelectedLayer ?? toc?.MostRecentlySelectedStandaloneTable;
		}

		/// <summary>Whether the raster layer has an attribute table (image services never count).</summary>
		internal static bool HasRAT(BasicRasterLayer layer)
		{
			return layer is not ImageServiceLayer && layer is not null && ((ArcGIS.Desktop.Internal.Mapping.IInternalLayer)layer).HasTable;
		}

		/// <summary>Asks whether to build the raster's attribute table and, on yes, opens the build tool for the layer.</summary>
		internal static async Task ShowCreateRATToolMessageBox(string message, string layerURI, bool overwrite)
		{
			if (DialogManager.ShowMessageBox(message, LocalResources.DEResources.DataEngineering, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
				return;
			var layer = await DataEngineeringModule.MappingInternal.GetMapMemberAsync(layerURI);
			await Geoprocessing.OpenToolDialogAsync("management.BuildRasterAttributeTable", Geoprocessing.MakeValueArray(layer, overwrite ? "Overwrite" : "NONE"));
		}

		/// <summary>
		/// The statistics of the member's open statistics pane; a pane that has none yet gets them read now. Null when no
		/// pane shows the member.
		/// </summary>
		internal static async Task<OutlineStatistics> GetOutStatAsync(MapMember layer)
		{
			var vm = FrameworkApplication.Panes.OfType<OutlineStatisticsViewModel>().FirstOrDefault(p => p.LayerURI == layer.URI);
			if (vm == null)
				return null;
			if (vm.OutStats == null)
			{
				var outStat = new OutlineStatistics(layer);
				await outStat.ObtainFields();
				vm.OutStats = outStat;
			}
			return vm.OutStats;
		}
	}
}
