/*
 * Refreshes the symbology control for a color-coded layer: it fills in a default
 * standard-deviation interval, rebuilds the classification and, on the ArcGIS main thread, matches
 * the chosen color ramp to the current number of breaks. The work is serialized by
 * `_updateSymbologyLock`. For online data sources, TOC selection tracking is paused and
 * `Calculating` is raised for as long as any overlapping run is active. Once the lock is released,
 * the results pane's active tab is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.Results.Common;
using ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.BusinessAnalyst.ColorCodedLayer.ViewModels
{
	using DataSourceType = ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource.DataSourceType;
	internal partial class BAColorCodedLayerSymbologyViewModel : DefaultViewModelBase, IResultsPaneSync
	{
		/// <summary>
		/// Counts online runs that are still in progress. Only the first run unsubscribes from TOC
		/// selection changes, and only the run that brings the count back to zero resubscribes.
		/// </summary>
		private int _onlineUpdateDepth;

		internal async Task UpdateSymbologyControlAsync()
		{
			bool pausedTracking = false;
			try
			{
				// Only online sources pause TOC tracking and set `Calculating`. Other sources
				// record nothing here, so the finally block leaves tracking alone for them.
				if (_dataSourceSettings?.SourceType == DataSourceType.Online)
				{
					Calculating = true;
					pausedTracking = true;
					// Post-increment: with no run active, the depth goes from 0 to 1 and this run
					// unsubscribes. A second overlapping run goes from 1 to 2 and skips it.
					if (_onlineUpdateDepth++ == 0)
					{
						TOCSelectionChangedEvent.Unsubscribe(OnTocSelectionChanged);
					}
				}
				// Holding the lock keeps concurrent calls from interleaving their reads and writes
				// of the shared break collections.
				using (await _updateSymbologyLock.Lock())
				{
					FeatureRendererType? rendererType = _selectedStyleItem?.RendererType;
					if (SelectedClassificationMethod?.Method == ClassificationMethod.StandardDeviation)
					{
						if (_stdDevIntervalInfo == null)
						{
							// When no interval has been chosen yet, the first entry of
							// `AllInvervalSizes` becomes the default.
							_stdDevIntervalInfo = AllInvervalSizes[0];
						}
						NotifyPropertyChanged(() => SelectedStdDevIntervalInfo);
						_ = _stdDevIntervalInfo.Interval;
					}
					UpdateClassificationMethod(rendererType);
					bool updatedColorRamp = false;
					// `updatedColorRamp` is set inside the queued delegate and read only after the
					// await, so the property notification is raised back on the calling context.
					await QueuedTask.Run(delegate
					{
						string fixedFieldName = SymbolizerUtils.GetFixedFieldName(_selectedValueField.FieldName);
						if (fixedFieldName != null)
						{
							bool context = false;
							switch (_selectedStyleItem?.RendererType)
							{
							case FeatureRendererType.Unique:
							{
								ObservableCollection<ClassBreakContainer> uniqueBreaks = GetBreaksToDisplayWithNullOrNa((SelectedClassificationMethod as UniqueValueClassificationMethod).GetBreaks());
								IEnumerable<ColorRampItem> colorRamps = _colorRampService.RetrieveColorRamps(context);
								ColorRampItem selectedColorRamp = _selectedColorRampItem;
								// The ramp is picked by matching `Id` against the current
								// selection, falling back to the default ramp. For example, with
								// no selection, or a selected `Id` that is not among the retrieved
								// ramps, the ramp marked `IsDefault` is used.
								ColorRampItem colorRampItem = ((selectedColorRamp != null) ? colorRamps.FirstOrDefault((ColorRampItem r) => r.Id == selectedColorRamp.Id) : null) ?? colorRamps.FirstOrDefault((ColorRampItem r) => r.IsDefault);
								// Colors are regenerated only when at least one break exists, so
								// an empty classification leaves the ramp untouched.
								if (uniqueBreaks.Count > 0 && colorRampItem.UpdateColors(uniqueBreaks.Count))
								{
									updatedColorRamp = true;
								}
								// On first use the new breaks replace the empty collection.
								// Afterwards the existing collection is passed by reference to
								// `Reconcile` together with the new breaks.
								if (_breaksToDisplayWithNullOrNa == null || _breaksToDisplayWithNullOrNa.Count == 0)
								{
									_breaksToDisplayWithNullOrNa = uniqueBreaks;
								}
								else
								{
									Reconcile(uniqueBreaks, ref _breaksToDisplayWithNullOrNa);
								}
								break;
							}
							case FeatureRendererType.ClassBreaks:
							{
								IEnumerable<ColorRampItem> colorRamps = _colorRampService.RetrieveColorRamps(context);
								ColorRampItem selectedColorRamp = _selectedColorRampItem;
								ColorRampItem colorRampItem = ((selectedColorRamp != null) ? colorRamps.FirstOrDefault((ColorRampItem r) => r.Id == selectedColorRamp.Id) : null) ?? colorRamps.FirstOrDefault((ColorRampItem r) => r.IsDefault);
								if (_classBreaksToDisplayWithNullOrNa.Count > 0 && colorRampItem.UpdateColors(_classBreaksToDisplayWithNullOrNa.Count))
								{
									updatedColorRamp = true;
								}
								break;
							}
							}
						}
					});
					if (updatedColorRamp)
					{
						NotifyPropertyChanged(() => SelectedColorRamp);
					}
				}
				// The results pane refresh runs after the lock is released but still inside try,
				// so the finally block runs even if this call throws.
				await ResultsPaneViewModel.UpdateResultsPaneActivewTabAsync();
			}
			finally
			{
				// Tracking is only restored where it was paused, once the last overlapping run ends.
				if (pausedTracking && --_onlineUpdateDepth == 0)
				{
					TOCSelectionChangedEvent.Subscribe(OnTocSelectionChanged);
					Calculating = false;
				}
			}
		}
	}
}
