/*
 * Builds raster colorizers for the suitability modeler and refreshes a transformed criterion's
 * suitability output. Some unique-value colorizers come from the SA service: a native property set
 * is filled with a data connection, viewer id and serialized color ramp, and the XML reply is
 * deserialized. Class-break and stretch colorizers are built locally from a min/max range.
 * UpdateTransformAndSuitability ties the pieces together. It removes an image-service suitability
 * layer first, replots the active transform chart, regenerates layers under a progress dialog, and
 * then reapplies ordering rules. Work that reads or changes layers runs inside QueuedTask.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Events;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Animations;
using ArcGIS.Desktop.Internal.Layouts.State;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Raster.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Text;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using static ArcGIS.Desktop.GeoProcessing.SAModels.EvaluateCriteriaViewModel;
using static ArcGIS.Desktop.GeoProcessing.SAModels.EvaluateLocateViewModel;
using static ArcGIS.Desktop.GeoProcessing.SAModels.EvaluateSummarizeViewModel;
using static ArcGIS.Desktop.GeoProcessing.SAModels.EvaluateValidateViewModel;
using static ArcGIS.Desktop.GeoProcessing.SAModels.SuitabilityParameters;
using static ArcGIS.Desktop.Mapping.RasterRendering;


namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
	internal partial class SAModelsUtil
	{
		/// <summary>
		/// Because the method is async void, callers cannot await it or observe when the layer
		/// refresh has finished. A null row, or a missing Suitability or Transform panel, ends it
		/// before anything changes.
		/// </summary>
		internal async void UpdateTransformAndSuitability(SuitabilityRow row)
		{
			if (row == null) return;

			var sp = GetPanelParameters("Suitability") as SuitabilityParameters;
			var stvm = GetPanelParameters("Transform") as SuitabilityTransformPanelViewModel;
			if (sp == null || stvm == null) return;

			// The suitability layer counts as an image service layer when its internal layer type
			// name equals the CIMImageServiceLayer type name. The flag decides whether the layer
			// is removed up front, and it is passed on to the layer update below.
			bool isISR = sp.SuitabilityMapLayer != null && (sp.SuitabilityMapLayer as IInternalLayer).LayerType == typeof(CIMImageServiceLayer).Name; ;
			
			if (isISR)
			{
				var sdvm = GetSuitabilityPaneVM();
				var suitLayer = GetSuitabilityModelLayer();
				if (sdvm != null && suitLayer != null)
				{
					await QueuedTask.Run(() =>
					{
						// IgnoreRemove is raised only around this one RemoveLayer call and lowered
						// right after it, inside the same queued task.
						sdvm.IgnoreRemove = true;
						suitLayer.RemoveLayer(sp.SuitabilityMapLayer);
						sdvm.IgnoreRemove = false;
					});
				}
			}
			// The transform category picks the progress text: 0 for unique, 1 for range and 2 for
			// continuous. Any other value leaves the message empty, so the status shows only the
			// raster name. Charts are replotted only for the active row, and a continuous
			// transform also redraws its curve.
			string progressMsg = string.Empty;
			if (row.TransformCategory == 0)
			{
				progressMsg = SAModels.LocalResources.SaModelsResources.ProgressUniqueMsg;
				if(row.IsActive) stvm.UniqueTransform.PlotUniqueTransformChart();
			}
			else if (row.TransformCategory == 1)
			{
				progressMsg = SAModels.LocalResources.SaModelsResources.ProgressRangeMsg;
				if (row.IsActive) stvm.RangeTransform.PlotRangeTransformChart();
			}
			else if (row.TransformCategory == 2)
			{
				progressMsg = SAModels.LocalResources.SaModelsResources.ProgressContinuousMsg;
				if (row.IsActive)
				{
					stvm.ContinuousTransform.PlotContinuousTransformChart();
					stvm.ContinuousTransform.PlotTransformCurve();
				}
			}

			using (var progDlg = new ArcGIS.Desktop.Framework.Threading.Tasks.ProgressDialog(
				SAModels.LocalResources.SaModelsResources.ProgressTransformMsg, SAModels.LocalResources.SaModelsResources.ProgressCancelMsg, false))
			{
				CancelableProgressorSource cps = new CancelableProgressorSource(progDlg);
				// The status is the category message followed directly by the raster name, with no
				// separator added.
				cps.Status = progressMsg + row.RasterName;
				progDlg.Show();

				// The chart, run button, framework state and dirty flag are updated only when the
				// add or update reports success. On failure the row stays dirty and
				// HasSuitabilityPlot is left unchanged.
				var ret = await AddOrUpdateSuitabilityLayersFromTransform(row, isISR, cps.Progressor, false, false);
				if (ret)
				{
					stvm.PlotSuitabilityChart();
					SetRunButtonState();
					FrameworkApplication.State.Activate("esri_geoprocessing_transformpanel_enable");
					row.IsDirty = false;
					stvm.HasSuitabilityPlot = true;
				}

				// Ordering rules are reapplied whether or not the update succeeded, while the
				// progress dialog is still in scope.
				await ApplySuitabilityOrderingRules();
			}
		}

		/// <summary>
		/// The result is null when the connection is empty, when no property set can be created, or
		/// when the service returns empty XML. min and max are sent as the FromScale and ToScale
		/// bounds, and ForComparison is fixed to false.
		/// </summary>
		internal CIMRasterColorizer GetUniqueColorizer(double min, double max, string xfmConnect)
		{
			if (string.IsNullOrEmpty(xfmConnect)) return null;
			INativePropertySet pXProps = GeoprocessingModule.SAService.CreateNativePropertySet();
			if (pXProps == null) return null;
			pXProps.AddKeyValue("DataConnection", xfmConnect);
			pXProps.AddKeyValue("FromScale", min);
			pXProps.AddKeyValue("ToScale", max);
			pXProps.AddKeyValue("ForComparison", false);
			pXProps.AddKeyValue("ViewerID", GetViewerID());
			var strColorRamp = XmlUtil.SerializeCartoXObject(SAMColors.Instance.ColorRamp);
			pXProps.AddKeyValue("ColorRamp", strColorRamp);

			CIMRasterColorizer ciObj = null;
			var resXml = GeoprocessingModule.SAService.GetUniqueRasterColorizer(pXProps);
			if (!string.IsNullOrEmpty(resXml))
			{
				ciObj = XmlUtil.DeserializeXMLEx<CIMRasterColorizer>(resXml);
			}
			return ciObj;
		}

		/// <summary>
		/// The colorizer is fetched and modified in place, and the same object is returned. Each
		/// class in the first group has its first value and its label replaced by the classValues
		/// entry at the same position. For example, three classes with classValues [1, 5, 9] become
		/// "1", "5" and "9". classValues needs at least as many entries as there are classes, or
		/// indexing throws.
		/// </summary>
		internal async Task<CIMRasterColorizer> GetUniqueColorizerForEvaluate(string layerName, List<int> classValues, string dataConnect)
		{
			var ciBase = await GetOriginalRasterColorizerForEvaluate(layerName);
			if (ciBase == null) return null;

			int iCnt = 0;
			var ciObj = ciBase as CIMRasterUniqueValueColorizer;
			var colorMatch = ciObj.ColorRamp;
			foreach (var c in ciObj.Groups[0].Classes)
			{
				string val = Convert.ToString(classValues[iCnt]);
				c.Values[0] = val;
				c.Label = val;
				iCnt++;
			}
			// The field name is forced to VALUE after the classes are rewritten.
			ciObj.FieldName = "VALUE";

			return ciBase;
		}

		/// <summary>
		/// The connection is taken from whichever known info type the object is, and the locate
		/// info uses its output connection. An unrecognized type leaves the connection empty, so
		/// the method returns null.
		/// </summary>
		internal CIMRasterColorizer GetUniqueColorizerForEvaluate(object obj)
		{
			if (obj == null) return null;
			string dataConnect = string.Empty;
			if (obj is CriteriaExploreInfo)
			{
				dataConnect = (obj as CriteriaExploreInfo).Connect;
			}
			else if (obj is SuitabilityAreaStatInfo)
			{
				dataConnect = (obj as SuitabilityAreaStatInfo).Connect;
			}
			else if (obj is ValidateSuitabilityStatInfo)
			{
				dataConnect = (obj as ValidateSuitabilityStatInfo).Connect;
			}
			else if (obj is LocateSuitabilityStatInfo)
			{
				dataConnect = (obj as LocateSuitabilityStatInfo).OutputConnect;
			}

			if (string.IsNullOrEmpty(dataConnect)) return null;

			var evsParams = GetPanelParameters("EvaluateSuitability") as EvaluateSuitabilityParameters;
			if (evsParams == null) return null;

			// The criteria mappings supply one label array and one color array. Each color is
			// serialized to its own XML string and sent to the service as an array.
			string[] cls;
			CIMColor[] outColors;
			evsParams.GetCriteriaMappings(out cls, out outColors);
			if (cls == null || outColors == null) return null;
			List<string> cimColors = new List<string>();
			foreach (var color in outColors)
			{
				cimColors.Add(XmlUtil.SerializeCartoXObject(color));
			}

			var pXProps = GeoprocessingModule.SAService.CreateNativePropertySet();
			if (pXProps == null) return null;
			pXProps.AddKeyValue("DataConnection", dataConnect);
			pXProps.AddKeyValue("ViewerID", GetViewerID());
			pXProps.AddKeyValue("EvaluatecriteriaColors", cimColors.ToArray());

			var strColorRamp = XmlUtil.SerializeCartoXObject(SAMColors.Instance.ColorRamp);
			pXProps.AddKeyValue("ColorRamp", strColorRamp);

			CIMRasterColorizer ciObj = null;
			var resXml = GeoprocessingModule.SAService.GetUniqueRasterColorizerForEvaluate(pXProps);
			if (!string.IsNullOrEmpty(resXml))
			{
				ciObj = XmlUtil.DeserializeXMLEx<CIMRasterColorizer>(resXml);
			}
			// Service labels are replaced by the criteria labels only when the first group's class
			// count equals the label count. With four classes and four labels, class i gets
			// cls[i]; a mismatch keeps the service labels.
			var ciclz = ciObj as CIMRasterUniqueValueColorizer;
			if (ciclz != null)
			{
				var ciclz_grp = ciclz.Groups;
				if (ciclz_grp != null)
				{
					var ciclz_clss = ciclz_grp[0].Classes;
					if (ciclz_clss != null && ciclz_clss.Count() == cls.Count())
					{
						for (int i = 0; i < ciclz_clss.Count(); i++)
						{
							ciclz_clss[i].Label = cls[i];
						}
					}
				}
			}

			return ciObj;
		}

		/// <summary>
		/// Builds one class break per integer from the truncated min to the truncated max,
		/// inclusive. For min 1.0 and max 10.9, (int) truncation gives 1 and 10, which yields ten
		/// breaks with upper bounds and labels 1 through 10. If max truncates to min minus one, the
		/// array is empty; anything lower gives a negative array size, which throws
		/// OverflowException.
		/// </summary>
		internal async Task<CIMRasterColorizer> GetRangeColorizer(double min, double max)
		{
			CIMRasterClassifyColorizer rcc = new CIMRasterClassifyColorizer();
			rcc.ColorRamp = SAMColors.Instance.ColorRamp;
			rcc.Field = "VALUE";
			var nf = new CIMNumericFormat();
			nf.UseSeparator = true;
			nf.AlignmentOption = esriNumericAlignmentEnum.esriAlignRight;
			// Labels are formatted with separators, right alignment and rounding to six decimals.
			nf.RoundingOption = esriRoundingOptionEnum.esriRoundNumberOfDecimals;
			nf.RoundingValue = 6;
			rcc.NumberFormat = nf;

			int iValue = (int)min;
			int nClasses = ((int)max - (int)min + 1);
			CIMRasterClassBreak[] cbrk = new CIMRasterClassBreak[nClasses];
			CIMColor[] colorRamp;
			// A cached color set keyed by class count is used only if its length matches.
			// Otherwise colors are generated from the shared ramp on the queued task, for example
			// ten colors for ten classes.
			SAMColors.Instance.colors.TryGetValue(nClasses, out colorRamp);
			if (colorRamp == null || (colorRamp!=null && colorRamp.Count() != nClasses))
			{
				await QueuedTask.Run(() =>
				{
					var colors = ColorFactory.Instance.GenerateColorsFromColorRamp(SAMColors.Instance.ColorRamp, nClasses);

					colorRamp = colors.ToArray();
				});
			}
			for (int i = 0; i < nClasses; i++)
			{
				CIMRasterClassBreak cbr = new CIMRasterClassBreak
				{
					Label = Convert.ToString(iValue),
					Color = colorRamp[i],
					UpperBound = iValue
				};
				cbrk[i] = cbr;
				iValue++;
			}
			rcc.ClassBreaks = cbrk;
			return rcc;
		}

		/// <summary>
		/// Original and any ramp type without a branch fall back to the shared suitability ramp.
		/// When both min and max are zero, a single "0" stretch class is written; otherwise two end
		/// labels are written. Equal nonzero bounds, such as 5 and 5, still produce two identical
		/// labels. The stretch statistics carry only min and max.
		/// </summary>
		internal CIMRasterColorizer GetContinuousColorizer(double min, double max, eRampType rampType = eRampType.Original)
		{
			var cbr = new CIMRasterStretchColorizer();
			if(rampType== eRampType.Suitability) cbr.ColorRamp = SAMColors.Instance.ColorRamp;
			if(rampType == eRampType.EvaluateStat) cbr.ColorRamp = SAMColors.Instance.Evaluate_Stat_ColorRamp;
			if(rampType == eRampType.EvaluateStat_FromMean) cbr.ColorRamp = SAMColors.Instance.Evaluate_Stat_FromMean_ColorRamp;
			if(cbr.ColorRamp == null) cbr.ColorRamp = SAMColors.Instance.ColorRamp;
			cbr.StretchType = RasterStretchType.MinimumMaximum;
			cbr.Invert = false;
			if (min == 0 && max == 0)
			{
				var sclLabel = new CIMRasterStretchClass() { Label = "0", Value = min };
				cbr.StretchClasses = new CIMRasterStretchClass[] { sclLabel };
			}
			else
			{
				var sclLabel = new CIMRasterStretchClass() { Label = Convert.ToString(min), Value = min };
				var sclLabel2 = new CIMRasterStretchClass() { Label = Convert.ToString(max), Value = max };
				cbr.StretchClasses = new CIMRasterStretchClass[] { sclLabel, sclLabel2 };
			}
			var statsHisto = new StatsHistogram();
			statsHisto.min = min;
			statsHisto.max = max;
			cbr.StretchStats = statsHisto;

			return cbr;
		}

		/// <summary>
		/// The empty-string branch covers a null colorizer; as written, the builder always returns
		/// a new object, so callers get its XML.
		/// </summary>
		internal string GetContinuousColorizerXML(double min, double max, eRampType rampType = eRampType.Original)
		{
			var ciObj = GetContinuousColorizer(min, max, rampType);
			if (ciObj == null) return string.Empty;
			return XmlUtil.SerializeCartoXObject(ciObj);
		}

		/// <summary>
		/// Like the min/max overload, but it also accepts the ComparisonStat ramp. It derives the
		/// stretch histogram from min, max, mean and standard deviation, and marks the statistics
		/// as global.
		/// </summary>
		internal CIMRasterColorizer GetContinuousColorizer(double min, double max, double mean, double stdv, eRampType rampType = eRampType.Original)
		{
			var cbr = new CIMRasterStretchColorizer();
			if (rampType == eRampType.Suitability) cbr.ColorRamp = SAMColors.Instance.ColorRamp;
			if (rampType == eRampType.EvaluateStat) cbr.ColorRamp = SAMColors.Instance.Evaluate_Stat_ColorRamp;
			if (rampType == eRampType.EvaluateStat_FromMean) cbr.ColorRamp = SAMColors.Instance.Evaluate_Stat_FromMean_ColorRamp;
			if (rampType == eRampType.ComparisonStat) cbr.ColorRamp = SAMColors.Instance.Comparison_Stat_ColorRamp;
			if (cbr.ColorRamp == null) cbr.ColorRamp = SAMColors.Instance.ColorRamp;
			cbr.StretchType = RasterStretchType.MinimumMaximum;
			cbr.Invert = false;
			if (min == 0 && max == 0)
			{
				var sclLabel = new CIMRasterStretchClass() { Label = "0", Value = min };
				cbr.StretchClasses = new CIMRasterStretchClass[] { sclLabel };
			}
			else
			{
				var sclLabel = new CIMRasterStretchClass() { Label = Convert.ToString(min), Value = min };
				var sclLabel2 = new CIMRasterStretchClass() { Label = Convert.ToString(max), Value = max };
				cbr.StretchClasses = new CIMRasterStretchClass[] { sclLabel, sclLabel2 };
			}
			StatisticsItem si = new StatisticsItem();
			si.Min = min;
			si.Max = max;
			si.Mean = mean;
			si.StdDev = stdv;
			cbr.StretchStats = si.GetStatsHistogram();
			cbr.StatsType = RasterStretchStatsType.GlobalStats;

			return cbr;
		}

		internal string GetContinuousColorizerXML(double min, double max, double mean, double stdv, eRampType rampType = eRampType.Original)
		{
			var ciObj = GetContinuousColorizer(min, max, mean, stdv, rampType);
			if (ciObj == null) return string.Empty;
			return XmlUtil.SerializeCartoXObject(ciObj);
		}

		/// <summary>
		/// Returns true at once if the layer already has a stretch colorizer. Returns false for an
		/// unsupported object type, no colorizer, no dataset connection, or missing
		/// StatsMin/StatsMax.
		/// </summary>
		internal async Task<bool> SetContinuousColorizer(object obj)
		{
			if (obj == null) return false;

			CIMRasterColorizer ciObj = null;
			await QueuedTask.Run(() =>
			{
				if (obj is RasterLayer)
				{
					var rl = obj as RasterLayer;
					ciObj = rl.GetColorizer();
				}
				else if (obj is ImageServiceLayer)
				{
					var rl = obj as ImageServiceLayer;
					ciObj = rl.GetColorizer();
				}
			});
			if (ciObj == null) return false;
			if (ciObj is CIMRasterStretchColorizer) return true;

			string uri = string.Empty;
			if (obj is RasterLayer)
			{
				uri = await GetDatasetConnectionFromLayerOrDatasetAsync(obj as RasterLayer, "");
			}
			else if (obj is ImageServiceLayer)
			{
				uri = await GetDatasetConnectionFromLayerOrDatasetAsync(obj as ImageServiceLayer, "");
			}
			if (string.IsNullOrEmpty(uri)) return false;

			double dMin = double.NaN, dMax = double.NaN;

			var xProps = GeoprocessingModule.SAService.GetRasterProperties2(uri);
			if (xProps != null && xProps.ContainsKey("StatsMin") && xProps.ContainsKey("StatsMax"))
			{
				// The stored statistics are unboxed straight to double. A value of any other type
				// throws InvalidCastException rather than returning false.
				dMin = (double)xProps.GetValue("StatsMin");
				dMax = (double)xProps.GetValue("StatsMax");
			}
			if (double.IsNaN(dMin) || double.IsNaN(dMax)) return false;

			// The lambda is async, so GetColorRampFromLayer is awaited inside the queued task. If
			// the layer has no ramp, its colorizer is left unchanged, but the method still returns
			// true.
			await QueuedTask.Run(async () =>
			{
				CIMColorRamp origColorRamp = null;

				if (obj is RasterLayer)
				{
					var rl = obj as RasterLayer;
					origColorRamp = await GetColorRampFromLayer(rl);
				}
				else if (obj is ImageServiceLayer)
				{
					var rl = obj as ImageServiceLayer;
					origColorRamp = await GetColorRampFromLayer(rl);
				}

				if (origColorRamp != null)
				{
					var cbr = new CIMRasterStretchColorizer();
					cbr.ColorRamp = origColorRamp;
					cbr.StretchType = RasterStretchType.MinimumMaximum;
					cbr.Invert = false;
					// The stretch keeps the layer's own ramp. It spans the dataset's stored min
					// and max, with two end labels, for example "0" and "255" for 8-bit statistics
					// of 0 and 255.
					var sclLabel = new CIMRasterStretchClass() { Label = Convert.ToString(dMin), Value = dMin };
					var sclLabel2 = new CIMRasterStretchClass() { Label = Convert.ToString(dMax), Value = dMax };
					cbr.StretchClasses = new CIMRasterStretchClass[] { sclLabel, sclLabel2 };
					var statsHisto = new StatsHistogram();
					statsHisto.min = dMin;
					statsHisto.max = dMax;
					cbr.StretchStats = statsHisto;

					if (obj is RasterLayer)
					{
						(obj as RasterLayer).SetColorizer(cbr);
					}
					else if (obj is ImageServiceLayer)
					{
						(obj as ImageServiceLayer).SetColorizer(cbr);
					}
				}
			});

			return true;
		}

		/// <summary>
		/// Returns false only when the row or the Suitability panel is missing, leaving both
		/// outputs at -1. Otherwise the panel's scale range is used. When the property set holds a
		/// non-empty mask value, the row's own transform range replaces it. For example, scale 1 to
		/// 10 with a mask and a row range of 3.2 to 8 yields 3.2 and 8.
		/// </summary>
		private bool GetTransformRangesForColorizer(SuitabilityRow row, INativePropertySet pXProps, out double min, out double max)
		{
			min = -1; max = -1;
			var sp = GetPanelParameters("Suitability") as SuitabilityParameters;
			if (row == null || sp == null) return false;

			min = sp.FromScale;
			max = sp.ToScale;

			bool bHaveClip = false;
			if (pXProps != null) bHaveClip = !string.IsNullOrEmpty((string)pXProps.GetValue("mask"));
			if (bHaveClip)
			{
				min = row.TransformMin;
				max = row.TransformMax;
			}

			return true;
		}

		/// <summary>
		/// With no environment mask, the input connection comes back unchanged. With a mask, the
		/// service writes masked output using the project's default geodatabase as the temp
		/// workspace and returns the output connection XML. A null service result gives an empty
		/// string. If the property set cannot be created, the unmasked input is returned.
		/// </summary>
		internal string ApplyMaskToSuitabilityData(string dataConnect, string lookupField = "")
		{
			var sp = GetPanelParameters("Suitability") as SuitabilityParameters;
			if (sp == null) return string.Empty;

			if (string.IsNullOrEmpty(dataConnect)) return string.Empty;
			var xConnect = dataConnect;
			if (!string.IsNullOrEmpty(sp.EnvironmentMaskConnect))
			{
				var pXProps = GeoprocessingModule.SAService.CreateNativePropertySet();
				if (pXProps != null)
				{
					pXProps.SetValue("DataConnection", dataConnect);
					pXProps.SetValue("LookupField", lookupField);
					pXProps.SetValue("EnvironmentMaskConnect", sp.EnvironmentMaskConnect);
					pXProps.SetValue("TempWorkspace", Project.Current.DefaultGeodatabasePath);

					var resProps = GeoprocessingModule.SAService.ApplyMaskToSuitabilityData(pXProps);
					if (resProps == null) return string.Empty;
					xConnect = (string)resProps.GetValue("OutputConnectXML");
				}
			}
			return xConnect;
		}
	}
}
