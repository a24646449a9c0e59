/*
 * Applies a raster function's stored environment settings, given as a JSON string, to the bound
 * Settings object. The string becomes a dictionary, and each known key is read if present: output
 * coordinate system, processing extent, snap raster, cell size, resampling method, recycle
 * interval, retry count and parallel processing factor. Spatial references and the envelope are
 * built inside QueuedTask.Run, and NotifyPropertyChanged then refreshes the bindings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
	internal partial class RasterAnalysisSettingsViewModel : ViewModelBase
	{

		//Populate the embedded environments settings from the RasterFunction Settings values (JSON string)...
		private async Task PopulateFromJSON(string settingsAsJSON)
		{
			// A null or empty string leaves every current setting unchanged.
			if (String.IsNullOrEmpty(settingsAsJSON)) return;
			// Any exception, such as a failed unboxing cast, is swallowed by the catch below, so
			// settings applied before it stay in place and the rest are skipped.
			try
			{
				var settings = RFxEditorUtils.DeserializeJSONObject<Dictionary<string, object>>(settingsAsJSON);
				if (settings == null) return;
				//output cs...
				object out_cs;
				if (settings.TryGetValue("outSR", out out_cs))
				{
					if (out_cs is Dictionary<string, object> cs)
					{
						if (cs.TryGetValue("wkid", out object wkid))
						{
							// The wkid must be a boxed int for this cast, and it is kept in
							// _coordSysCode even when no Settings picker is there to show the
							// name.
							_coordSysCode = (int)wkid;
							// ArcGIS Pro geometry builders must run on its worker thread, hence
							// QueuedTask.Run and the await.
							SpatialReference sr = await QueuedTask.Run(() => { return SpatialReferenceBuilder.CreateSpatialReference((int)_coordSysCode); });
							if ((sr != null) && (Settings != null && Settings.CoordinateSystemPicker != null))
								_coordSysName = Settings.CoordinateSystemPicker.TextInput = sr.Name;
						}
					}
				}
				//Processing extent...
				object extent;
				if (settings.TryGetValue("extent", out extent))
				{
					// A string extent names a feature data source rather than coordinates.
					if (extent is string urlextent)
					{
						//a URL to feature data
						if ((!String.IsNullOrEmpty(urlextent)) && (Settings != null && Settings.ExtentPicker != null))
							Settings.ExtentPicker.SelectedURI = urlextent;
					}
					else
					{
						if (extent is Dictionary<string, object> envelope)
						{
							//geometry
							if (envelope.TryGetValue("xmin", out object XMin))
								Settings.XMin = XMin;
							if (envelope.TryGetValue("ymin", out object YMin))
								Settings.YMin = YMin;
							if (envelope.TryGetValue("xmax", out object XMax))
								Settings.XMax = XMax;
							if (envelope.TryGetValue("ymax", out object YMax))
								Settings.YMax = YMax;
							// int.MinValue stays as the wkid when the envelope carries no spatial
							// reference, and the envelope is then built without one.
							int wkid = int.MinValue;
							if (envelope.TryGetValue("spatialReference", out object spatRef))
							{
								if (spatRef is Dictionary<string, object> wkidref)
								{
									if (wkidref.TryGetValue("wkid", out object wkidval))
										wkid = (int)wkidval;
								}
							}
							// The corners are read back from Settings, so each value must be a
							// boxed double for the (double) casts to succeed.
							_extent = await QueuedTask.Run(() =>
							{
								SpatialReference sr = (wkid == int.MinValue) ? null : SpatialReferenceBuilder.CreateSpatialReference(wkid);
								return ArcGIS.Core.Geometry.EnvelopeBuilder.CreateEnvelope(
									                                                  (double)Settings.XMin,
																					  (double)Settings.YMin,
																					  (double)Settings.XMax,
																					  (double)Settings.YMax, sr);
							});
							// Showing the coordinate fields and setting the picker text to the
							// resource string marks the extent as explicit coordinates rather than
							// a source.
							Settings.ShowExtentCoords = true;
							Settings.ExtentPicker.TextInput = LocalResources.RasterResources.AsSpecifiedBelow;
						}
					}
				}
				//Snap raster...
				object urlsnap;
				if (settings.TryGetValue("snapRaster", out urlsnap))
				{
					if (urlsnap is Dictionary<string, object> snapURI)
					{
						if (snapURI.TryGetValue("url", out object Url))
							Settings.SnapRasterPicker.TextInput = Url as string;
					}
				}
				//Cell size...
				object csize;
				if (settings.TryGetValue("cellSize", out csize))
				{
					// A non-empty string names a raster to take the cell size from; any other
					// value, such as 30, goes to TextInput as "30", and an empty string becomes
					// empty text.
					if ((csize is string snapname) && (!String.IsNullOrEmpty(snapname)))
						Settings.CellSizePicker.SelectedURI = snapname;
					else
						Settings.CellSizePicker.TextInput = csize.ToString(); //Numeric value...
				}
				//Resampling method...
				if (settings.TryGetValue("resamplingMethod", out object resample))
				{
					if (Settings != null && Settings.ResamplingMethods != null)
						Settings.ResamplingMethod = resample as string;
				}

				// Returns null when the key is missing, the value isn't a string, or parsing
				// fails: "3" gives 3, while "abc" and a boxed number both give null.
				Func<string, int?> getIntSetting = (prop) =>
				{
					int? ret = null;
					if (settings.TryGetValue(prop, out object val))
					{
						if (val is string intstr)
						{
							try
							{
								ret = int.Parse(intstr);
							}
							catch { }
						}
					}

					return ret;
				};

				//recycle
				Settings.RecycleInterval = getIntSetting("recycleProcessingWorkers");
				//retries
				Settings.NumberOfRetries = getIntSetting("retryOnFailures");

				//pp
				if (PortalUtils.TryGetMemberValue(settings, "parallelProcessingFactor", out string ppFactor) && Settings != null && Settings.ParallelProcessingFactor != null)
					Settings.ParallelProcessingFactor = ppFactor;

				// Raising the change for the whole Settings object makes the view re-read every
				// field assigned above.
				NotifyPropertyChanged("Settings");
				//free memory...
				settings.Clear();
			}
			catch (Exception ) { }
		}
		
	}
}
