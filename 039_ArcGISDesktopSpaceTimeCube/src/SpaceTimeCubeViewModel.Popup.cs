/*
 * Builds the HTML page for a space-time cube popup at one location. BasicPopup reads the selected
 * variable's values for that location. It then picks one of three templates, for a plain time
 * series, change points or a forecast, using the cube's change-point and forecast checks. Each
 * placeholder in the chosen template is filled with JavaScript literal text made by the helper
 * methods below. Forecast popups also read the lower and upper bound series through
 * GetValuesByDimIndex and split every series at the forecast start bin.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.SpaceTimeCube
{
	internal abstract partial class SpaceTimeCubeViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Returns a list whose first entry is the raw series of var_name at ElementIndex. With
		/// getForecast it appends the FIT, LOW and HIGH series in that order, plus OUTLIER when
		/// hasOutliers is set, so index 2 is the lower bound and index 3 the upper bound.
		/// </summary>
		internal Task<List<double[]>> GetValuesByDimIndex(string workspacePath, string var_name, long ElementIndex, bool getForecast = false, bool hasOutliers = false)
		{
			// The NetCDF reads run inside QueuedTask.Run, so callers await a Task rather than
			// blocking.
			return QueuedTask.Run<List<double[]>>(() =>
			{
				try
				{
					// Each element is cast to double so the whole list shares one element type.
					double[] values = SpaceTimeCubeModule.GetModule().NetCDFService.GetValuesByDimIndex(workspacePath, var_name, ElementIndex)
						.Select(x => (double)x).ToArray();
					List<double[]> valueList = new List<double[]> { values };
					if (!getForecast)
					{
						return valueList;
					}

					// Each name is a format pattern. For var_name "COUNT", the first becomes
					// "FORECAST_COUNT_FIT".
					List<string> varNameModified = new List<string>
					{
						"FORECAST_{0}_FIT",
						"FORECAST_{0}_LOW",
						"FORECAST_{0}_HIGH"
					};

					if (hasOutliers)
						varNameModified.Add("FORECAST_{0}_OUTLIER");

					foreach (var item in varNameModified)
					{
						var results = SpaceTimeCubeModule.GetModule().NetCDFService.GetValuesByDimIndex(workspacePath, string.Format(item, var_name), ElementIndex);
						// Forecast values are converted by parsing each element's string form
						// rather than by a cast.
						valueList.Add(results.Select(x => double.Parse(x.ToString())).ToArray());
					}
					return valueList;
				}
				catch (Exception)
				{
					// Any read or conversion failure is replaced by one localized NetCDF error,
					// and the original exception is not kept.
					throw new Exception(LocalResources.Resources.Error_netcdf);
				}

			});
		}

		internal async Task<string> GetPopupData(long location_id, long element_index)
		{
			return await BasicPopup(location_id, element_index);
		}

		/// <summary>
		/// Decides the popup type with the change-point check first, so a cube that is both
		/// change-point and forecast gets the change-point page. Returns the complete HTML page as
		/// a string.
		/// </summary>
		internal async Task<string> BasicPopup(long location_id, long element_index)
		{
			// Maps the UI culture to the language tag the chart script gets. Arabic becomes
			// "ar-AE" and Taiwanese Chinese stays "zh-TW". Any other Chinese culture becomes
			// "zh-HK", and all other cultures keep their two-letter code.
			string lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			if (lang == "ar")
				lang = "ar-AE";
			else if (CultureInfo.CurrentUICulture.Name == "zh-TW")
				lang = "zh-TW";
			else if (lang == "zh")
				lang = "zh-HK";

			// The resource root is the app base directory with "bin\" swapped for "Resources\" and
			// backslashes turned into forward slashes. Templates receive it through @@base.
			string basePath = System.AppDomain.CurrentDomain.BaseDirectory
								.Replace("bin\\", "Resources\\")
								.Replace("\\", "/");

			string linkJS1_chart = GetJSLinks(basePath);
			string css = basePath + "Charts/styles/wijmo-core.min.css";

			string link = $@" < link rel=""stylesheet"" href=""@@link"" >";
			link = link.Replace("@@link", css);

			string typeCPD = string.Empty;
			string nameCPD = string.Empty;
			bool isChange = GetChangePointInfo(out typeCPD, out nameCPD);
			bool isForecast = IsForeCastCube();
			bool hasOutliers = HasOutliers();

			string forcastBin = GetBeginForecastBin();

			// Only forecast cubes read "forecast_type", and it defaults to 2 when the key is
			// missing. Other cubes get int.MaxValue so that every later "forecast_type <= 2" test
			// fails.
			int forecast_type = IsForeCastCube()
				? Metadata.TryGetValue("forecast_type", out var typeValue) ? int.Parse(typeValue) : 2
				: int.MaxValue;

			#region JS
			// Change-point cubes get the change-point script and all others the time-series
			// script. The script is inserted last, at @@JS.
			string allJS = isChange
				? getChangePointJavaScript()
				: getTimeSeriesJavaScript();
			#endregion

			#region html templates


			#region SpaceTimeCube
			var baseHtml =
@"<!DOCTYPE html>
<html>
<head>
  <meta charset = ""utf-8"">
    <script>
         var g_popupTheme = 1;
          var ts = @@ts,
            t0 = ""@@t0"",
            intv = @@interval,
            unit = ""@@unit"",
            vn = ""@@varName"",
            lang = ""@@lang"",
            rp = ""@@base"",
            labels = @@labels;
           @@JS
  </script>
</head>
<body></body>
</html>";

			#endregion

			#region changePoint

			// Data for this template is grouped in one object. It also carries the change-point
			// indexes under 'cps' and the change type under 'cpt'.
			var baseHtmlChange =
@"<!DOCTYPE html>
<html><head><meta charset = ""utf-8"">
    <script>
      var data = {
        ts:  @@ts,
        t0 : ""@@t0"",
        vn: ""@@varName"",
        intv:  @@interval,
        unit:""@@unit"",
        labels: @@labels,
      'cps': @@CPD,
      'cpt': '@@typeCPD'};
      var lang = ""@@lang"";
      var rp = ""@@base"";
             @@JS
    </script>
    </head><body></body></html>";
			#endregion



			#region forecast

			// Besides the series, the forecast template carries the forecast tail, the fitted
			// values, the interval pairs, the method text and the outlier indexes.
			var baseHtmlForecast =
@"<!DOCTYPE html>
<html  lang = ""en"" xmlns = ""http://www.w3.org/1999/xhtml"">
<head>
  <meta charset = ""utf-8"">
    <script type=""text/javascript"">
      var g_popupTheme = 1;
      var ts = @@ts,
        t0 = ""@@t0"",
        intv = @@interval,
        unit = ""@@unit"",
        vn = ""@@varName"",
        lang = ""@@lang"",
        labels = @@labels,
        forecast =  @@forecastValue, 
        fit = @@ModelFit, 
        conf_int = @@ConfidenceInterval,
        F_M = ""@@METHOD"",
        CC = [],
        outliers =@@@ModelOutlier,
        rp = ""@@base"";
        @@JS
     </script>
</head>
<body></body>
</html>";
			#endregion
			#endregion html tempates
			
			string currentField = SelectedVariable.FieldID;
			double[] values = Array.Empty<double>();
			double[] fit = Array.Empty<double>();
			double[] fitForecast = Array.Empty<double>();
			int? forecastMethodInt = null;
			int? forecastSeasonInt = null;
			double[] outlier = Array.Empty<double>();
			double[] HValues = Array.Empty<double>();
			double[] LValues = Array.Empty<double>();
			string locChange = "";
			string changePointField;
			string fieldName_Method;
			string fieldName_Season;
			string fieldName_Outlier;
			if (isChange)
			{
				// The change-point field holds one flag per time step next to the values, with the
				// same name plus "_CPD".
				changePointField = currentField + "_CPD";
				string[] fields = { currentField, changePointField };

				Dictionary<string, double[]> dic = await GetValuesByLocation(fields, location_id);
				values = dic[currentField];
				double[] ct = dic[changePointField];
				List<string> cpPos = new List<string>();

				// Keeps the indexes of steps flagged exactly 1. Flags [0,0,1,0,1] give the
				// JavaScript array "[2,4]".
				for (int i = 0; i < ct.Length; i++)
				{
					if (ct[i] == 1)
					{
						cpPos.Add(i.ToString());
					}
				}

				locChange = string.Format("[{0}]", string.Join(",", cpPos));
			}
			else if (isForecast)
			{
				#region forecast
				changePointField = currentField + "_FIT";
				fieldName_Method = currentField + "_METHOD";
				fieldName_Season = currentField + "_SEASON";
				fieldName_Outlier = currentField + "_OUTLIER";

				// The method and season fields hold one code each. Only their first element is
				// used, and an empty field leaves the matching int? null.
				List<string> forecastFields = new List<string> { currentField, changePointField, fieldName_Method, fieldName_Season };
				if (hasOutliers)
					forecastFields.Add(fieldName_Outlier);
				string[] fields = forecastFields.ToArray();

				Dictionary<string, double[]> dic = await GetValuesByLocation(fields, location_id);

				values = dic[currentField];
				fit = dic[changePointField];

				var fieldMethod = dic[fieldName_Method];
				if (fieldMethod.Any())
					forecastMethodInt = (int)fieldMethod[0];
				var fieldSeason = dic[fieldName_Season];
				if (fieldSeason.Any())
					forecastSeasonInt = (int)fieldSeason[0];

				if (hasOutliers)
				{
					outlier = dic[fieldName_Outlier];
					List<double> l = new List<double>();
					// Replaces the outlier flags with the indexes of steps flagged 1 or -1. Flags
					// [0,-1,0,1] become [1,3].
					for (int i = 0; i < outlier.Length; i++)
					{
						if (outlier[i] == 1 || outlier[i] == -1)
						{
							l.Add(i);
						}
					}

					outlier = l.ToArray();
				}
				int beginForcastIndex;

				// Splitting happens only when the start bin parses and lies before the last fitted
				// value. Otherwise the whole series stays in values and fitForecast stays empty.
				if (!string.IsNullOrEmpty(forcastBin) &&
				    int.TryParse(forcastBin, out beginForcastIndex) &&
					beginForcastIndex < fit.Length - 1)
				{
					// Bound series are read only for forecast types 2 or lower. A failed read is
					// swallowed and leaves both bounds empty, so the page gets an empty interval
					// array.
					if (forecast_type <= 2)
					{
						try {
							List<double[]> ValueList = await GetValuesByDimIndex (GetCubePath (), SelectedVariable.Text, element_index, getForecast: true, hasOutliers: false);
							HValues = ValueList [3];
							LValues = ValueList [2];
						} catch (Exception) {
						}
					}

					// Split the forecast
					values = values.Take(beginForcastIndex).ToArray();

					// With a start bin of 10 and 15 fitted values, values and fit keep steps 0–9
					// and fitForecast gets steps 10–14.
					fitForecast = fit.Skip(beginForcastIndex).ToArray();

					fit = fit.Take(beginForcastIndex).ToArray();
					if (HValues.Any())
					{
						// The bounds keep only the forecast part, so they line up with
						// fitForecast.
						HValues = HValues.Skip(beginForcastIndex).ToArray();
					}

					if (LValues.Any())
					{
						LValues = LValues.Skip(beginForcastIndex).ToArray();
					}
				}

				#endregion


			}
			else
			{
				string[] fields = { currentField };
				Dictionary<string, double[]> dic = await GetValuesByLocation(fields, location_id);

				values = dic[currentField];
			}


			// A null series yields a fixed error page instead of a chart.
			if (values == null)
			{
				return "<HTML><H1>4000001 :) </H1></HTML>";
			}
			StringBuilder sbts = new StringBuilder();
			foreach (double i in values)
			{
				// Uses the en-US culture so decimals always use a dot and stay valid JavaScript in
				// any UI culture.
				sbts.Append(i.ToString(new CultureInfo("en-US"))).Append(",");
			}
			string ts = sbts.ToString();
			// Drops the trailing comma. An empty series yields "[]".
			if (ts.Length > 0)
			{
				ts = ts.Remove(ts.Length - 1);
			}
			string JSValues = "[" + ts + "]";
			string valueOfHtml = "";
			// Neither change point nor forecast means the plain time-series template. Its labels
			// come from the default label set.
			if (!isForecast && !isChange)
			{
				valueOfHtml = baseHtml;
				valueOfHtml = valueOfHtml.Replace("@@ts", JSValues);

				valueOfHtml = valueOfHtml.Replace("@@base", basePath);
				valueOfHtml = valueOfHtml.Replace("@@t0", GetMetadataValue("right_start_time").Replace('-', '/'));
				valueOfHtml = valueOfHtml.Replace("@@interval", GetMetadataValue("time_step").Split(' ')[0]);
				// The time unit is looked up in unit_compare after upper-casing the metadata
				// value. A unit missing from that table throws KeyNotFoundException.
				valueOfHtml = valueOfHtml.Replace("@@unit", unit_compare[GetMetadataValue("time_units").ToUpper()]);
				valueOfHtml = valueOfHtml.Replace("@@varName", SelectedVariable.Text);
				valueOfHtml = valueOfHtml.Replace("@@labels", GetLocalizedHTMLLabels(false, false));
				valueOfHtml = valueOfHtml.Replace("@@lang", lang);
			}
			else if (isForecast && !isChange)
			{
				string jsFit = GetJSStringArray(fit);
				string jsFContent = GetJSStringArray(fitForecast);
				string jsConfidenceInterval = "[]";
				string jsModelOutlier = "[]";
				
				if (outlier.Any())
				{
					jsModelOutlier = GetJSStringArray(outlier);
				}

				if (forecast_type <= 2)
				{
					// Pairs each lower bound with its upper bound for the confidence band.
					jsConfidenceInterval = GetJSCombinedStringArray(LValues, HValues);
				}
				
				string json_method_str = Metadata.TryGetValue("json_method_str", out var value) ? value : string.Empty;

				string forecast_method = "";

				// The method text is built only when the metadata JSON and both method and season
				// codes exist. Otherwise F_M stays an empty string.
				if (!string.IsNullOrEmpty(json_method_str) && forecastMethodInt.HasValue && forecastSeasonInt.HasValue)
				{
					forecast_method = ObtainMethod(json_method_str, forecastMethodInt.Value);

					// For forest and exponential methods, the season length is shown in brackets.
					// A negative season replaces "auto_detect" with the absolute length; otherwise
					// the length is appended.
					if (forecast_method.Contains("forest") || forecast_method.Contains("exponential"))
					{
						if (forecastSeasonInt.Value < 0)
						{
							forecast_method = forecast_method.Replace("auto_detect", $"({Math.Abs(forecastSeasonInt.Value)})");
						}
						else
						{
							forecast_method += $"({Math.Abs(forecastSeasonInt.Value)})";
						}
					}
				}

				valueOfHtml = baseHtmlForecast;

				valueOfHtml = valueOfHtml.Replace("@@ts", JSValues);
				valueOfHtml = valueOfHtml.Replace("@@base", basePath);
				valueOfHtml = valueOfHtml.Replace("@@t0", GetMetadataValue("right_start_time").Replace('-', '/'));
				valueOfHtml = valueOfHtml.Replace("@@labels", GetLocalizedHTMLLabels(false, true));
				valueOfHtml = valueOfHtml.Replace("@@interval", GetMetadataValue("time_step").Split(' ')[0]);
				valueOfHtml = valueOfHtml.Replace("@@unit", unit_compare[GetMetadataValue("time_units").ToUpper()]);
				valueOfHtml = valueOfHtml.Replace("@@varName", SelectedVariable.Text);
				valueOfHtml = valueOfHtml.Replace("@@lang", lang);
				valueOfHtml = valueOfHtml.Replace("@@ModelFit", jsFit);
				valueOfHtml = valueOfHtml.Replace("@@ConfidenceInterval", jsConfidenceInterval);
				valueOfHtml = valueOfHtml.Replace("@@forecastValue", jsFContent);
				// Quotes are removed because the method text sits inside a double-quoted
				// JavaScript string.
				valueOfHtml = valueOfHtml.Replace("@@METHOD", forecast_method.Replace("'", "").Replace("\"", ""));
				// The outlier placeholder has three @ signs in the template, so it is matched
				// exactly here.
				valueOfHtml = valueOfHtml.Replace("@@@ModelOutlier", jsModelOutlier);

			}
			else
			{
				valueOfHtml = baseHtmlChange;
				valueOfHtml = valueOfHtml.Replace("@@ts", JSValues);

				valueOfHtml = valueOfHtml.Replace("@@base", basePath);
				valueOfHtml = valueOfHtml.Replace("@@t0", GetMetadataValue("right_start_time").Replace('-', '/'));
				valueOfHtml = valueOfHtml.Replace("@@interval", GetMetadataValue("time_step").Split(' ')[0]);
				valueOfHtml = valueOfHtml.Replace("@@unit", unit_compare[GetMetadataValue("time_units").ToUpper()]);
				valueOfHtml = valueOfHtml.Replace("@@varName", SelectedVariable.Text);
				valueOfHtml = valueOfHtml.Replace("@@lang", lang);
				valueOfHtml = valueOfHtml.Replace("@@CPD", locChange);
				// The change-point label set includes the literal "@@nameCPD", so labels must be
				// inserted before the @@nameCPD replacement below.
				valueOfHtml = valueOfHtml.Replace("@@labels", GetLocalizedHTMLLabels(true, false));
				valueOfHtml = valueOfHtml.Replace("@@typeCPD", typeCPD);
				valueOfHtml = valueOfHtml.Replace("@@nameCPD", nameCPD);

			}
			valueOfHtml = valueOfHtml.Replace("@@link", link);
			// The script is inserted last so that no earlier Replace call can alter text inside
			// it.
			valueOfHtml = valueOfHtml.Replace("@@JS", allJS);

			return valueOfHtml;

		}

		/// <summary>
		/// Builds a JavaScript object literal of UI labels from localized resources. Single quotes
		/// in keys and values are escaped as \' because each is wrapped in single quotes. The
		/// change-point set replaces the default labels entirely, and the forecast set differs only
		/// by using ForecastedValue for "forecasted".
		/// </summary>
		private static string GetLocalizedHTMLLabels(bool isChange, bool isForecast)
		{
			var labels = new Dictionary<string, string>
			{
				{"date", LocalResources.Resources.Date},
				{"time", LocalResources.Resources.Time},
				{"datetime", LocalResources.Resources.Datetime},
				{"average", LocalResources.Resources.AvCluster},
				{"original", LocalResources.Resources.OriginalValue},
				{"forecasted", LocalResources.Resources.ForecastValue},
				{"fit", LocalResources.Resources.FittedValue},
				{"conf_int", LocalResources.Resources.ConfidenceInterval},
				{"FSStr", LocalResources.Resources.ForecastStart},
				{"residual", LocalResources.Resources.Residual},
				{"otl_pos", LocalResources.Resources.Outliers_Above_Fitted},
				{"otl_neg", LocalResources.Resources.Outliers_Below_Fitted}
			};

			if (isChange)
			{
				labels = new Dictionary<string, string>
				{
					{"date", LocalResources.Resources.Date},
					{"time", LocalResources.Resources.Time},
					{"datetime", LocalResources.Resources.Datetime},
					{"average", LocalResources.Resources.AvCluster},
					{"original", LocalResources.Resources.OriginalValue},
					{"headerNote", LocalResources.Resources.ChangePoint_Type},
					{"chpts", LocalResources.Resources.ChangePoints},
					{"segMeanVals", LocalResources.Resources.Segment_Mean_Values},
					{"chpt", LocalResources.Resources.ChangePoint_Change},
					{"segMean", LocalResources.Resources.Segment_Mean},
					{"changeStr", "@@nameCPD"},
					{"segLine", LocalResources.Resources.Segment_Lines},
					{"segSlope", LocalResources.Resources.Segment_Slope},
					{"segIntercept", LocalResources.Resources.Segment_Intercept},
					{"globalMean", LocalResources.Resources.Global_Mean},
					{"segUpper", LocalResources.Resources.Segment_UpperBounds},
					{"segLower", LocalResources.Resources.Segment_LowerBounds},
					{"segArea", LocalResources.Resources.Segment_Area},
					{"globLower", LocalResources.Resources.Global_LowerBounds},
					{"globUpper", LocalResources.Resources.Global_UpperBounds},
					{"footNote", LocalResources.Resources.ChangePoint_Notification}
				};

			}
			else if (isForecast)
			{
				labels = new Dictionary<string, string>
				{
					{"date", LocalResources.Resources.Date},
					{"time", LocalResources.Resources.Time},
					{"datetime", LocalResources.Resources.Datetime},
					{"average", LocalResources.Resources.AvCluster},
					{"original", LocalResources.Resources.OriginalValue},
					{"forecasted", LocalResources.Resources.ForecastedValue},
					{"fit", LocalResources.Resources.FittedValue},
					{"conf_int", LocalResources.Resources.ConfidenceInterval},
					{"FSStr", LocalResources.Resources.ForecastStart},
					{"residual", LocalResources.Resources.Residual},
					{"otl_pos", LocalResources.Resources.Outliers_Above_Fitted},
					{"otl_neg", LocalResources.Resources.Outliers_Below_Fitted}

				};
			}

			string jobj = "{";
			foreach (var key in labels)
			{
				jobj += ("'" + key.Key.Replace("'", "\\'") + "' : " + "'" + key.Value.Replace("'", "\\'") + "',");
			}

			// Trim removes the comma after the last pair. With no pairs it would yield "{}".
			jobj = jobj.Trim(',');
			jobj += "}";

			return jobj;

		}

		/// <summary>
		/// Joins the values into a JavaScript array literal, for example [1.5,2,3]. An empty input
		/// yields "[]".
		/// </summary>
		private string GetJSStringArray(double[] values)
		{
			string jsFit = "[";
			for (int i = 0; i < values.Length; i++)
			{
				jsFit = jsFit + values[i].ToString(en) + ",";
			}
			jsFit = jsFit.TrimEnd(',');
			jsFit += "]";
			return jsFit;
		}

		/// <summary>
		/// Builds a JavaScript array of [low, high] pairs, stopping at the shorter array. low
		/// [1,2,3] and high [4,5] give [[1,4],[2,5]], and an empty side yields "[]".
		/// </summary>
		private string GetJSCombinedStringArray(double[] low, double[] high)
		{
			string returnString = "[";
			int lowLength = low.Length;
			int highLength = high.Length;
			int MaxLength = Math.Min(lowLength, highLength);
			for (int i = 0; i < Math.Min(lowLength, highLength); i++)
			{
				returnString = returnString + "[" + low[i].ToString(en) + "," + high[i].ToString(en) + "],";
			}
			returnString = returnString.TrimEnd(',');
			returnString += "]";
			return returnString;
		}

		/// <summary>
		/// Finds the method name for a numeric code in a flat JSON object of code-to-name pairs.
		/// Braces, spaces and double quotes are stripped before splitting on commas and colons. For
		/// {"0": "a", "1": "b"} and method 1 it returns "b". It returns an empty string when no
		/// code matches.
		/// </summary>
		private string ObtainMethod(string json_method_str, int method)
		{
			string[] strings = json_method_str.Replace("}", "").Replace("{", "").Replace(" ", "")
				.Replace("\"", "").Split(',');
			for (int i = 0; i < strings.Length; i++)
			{
				string[] keyValues = strings[i].Split(':');
				int key = -1;
				// An unparsable key stays -1, so it matches only when method is -1.
				int.TryParse(keyValues[0], out key);
				if (key == method)
				{
					return strings[i].Replace(keyValues[0] + ":", "");
				}
			}
			return "";
		}

		internal string GetJSLinks(string basePath)
		{
			// Remove "bin\\" from the base path if it exists
			basePath = basePath.Replace("bin\\", string.Empty).Replace('\\', '/') + "Resources/";

			// Each file path goes into one script tag built from this pattern.
			string linkJS = "<script src=\"@@link\"></script>";


			List<string> js = new()
				{
					// Dependencies
					basePath + @"Charts/scripts/jquery-3.1.0.slim.min.js",
					// Wijmo library and modules
					basePath + @"Charts/scripts/wijmo.min.js",
					basePath + @"Charts/scripts/wijmo.chart.min.js",
					basePath + @"Charts/scripts/wijmo.chart.analytics.min.js",
					basePath + @"Charts/scripts/wijmo.chart.annotation.min.js",
					// english string localization
					basePath + @"Charts/scripts/culture/wijmo.culture.en.min.js",

				};
			// The reversal emits the tags in the opposite order of the list, so the culture file
			// comes first and jQuery last.
			js.Reverse();

			string jsString = "";
			foreach (string js1 in js)
			{
				jsString += linkJS.Replace("@@link", js1) + "\n";
			}
			return jsString;
		}


	}

}
