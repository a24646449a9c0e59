/*
 * Reacts to a change in the measurement results selection by recording the selected item or items,
 * collecting their measurement interop objects, asking MensurationManager to show them on the map
 * and then rebuilding the properties of the selected result. OnSelectionChangedAsync drives this
 * flow and calls RePopulateMeasurementProps only after the map update has been awaited.
 * RePopulateMeasurementProps either rebuilds per-segment properties with a total distance or
 * rebuilds one property set with display text. It then raises a change notification for
 * SelectedResult so bound views refresh.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;


namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
    internal partial class MeasurementResultsViewModel : ViewModelBase
    {
        #region Private Methods

        /// <summary>
        /// Returns early without raising a notification when there is no selected result or its
        /// interop data is not of the expected type, which leaves the earlier properties in place.
        /// </summary>
        void RePopulateMeasurementProps()
        {
            if (SelectedResult == null)
                return;

            IReadOnlyDictionary<string, object> segmentProperties;
            string sTotalDistance;

            if (SelectedResult.IsMultiSegment)
            {
                IMeasurementResultInterop[] measurementResultInterops = SelectedResult.ResultInfoInterops as IMeasurementResultInterop[];
                if (measurementResultInterops == null)
                    return;

                // The old multi-segment property set is passed to DisposeSegmentProps before the
                // new one is built and assigned.
                IReadOnlyDictionary<string, object> mprops = SelectedResult.MeasurementProperties as IReadOnlyDictionary<string, object>;
                if (mprops != null)
                    DisposeSegmentProps(ref mprops);

                // Builds one property set from all segment interops and returns it through out
                // parameters together with the combined total distance string.
                CreateMultiSegmentMeasurementProperties(measurementResultInterops, out segmentProperties, out sTotalDistance);

                //Set the MensurationAnalysisResult fields
                SelectedResult.TotalDistance = sTotalDistance;
                SelectedResult.MeasurementProperties = segmentProperties; 
            }
            else
            {
                IMeasurementResultInterop measurementResultInterop = SelectedResult.ResultInfoInterop as IMeasurementResultInterop;
                if (measurementResultInterop == null)
                    return;

                //update the SelectedResult measurement props
                SelectedResult.MeasurementProperties = CreateMeasurementPropertyPairs(measurementResultInterop.GetMeasurementProperties());

                //update the mensuration panel display text
                SelectedResult.MeasurementDisplayText = measurementResultInterop.GetMeasurementDisplayText();
            }

            // Raised after either branch, so bindings to SelectedResult re-read the replaced
            // properties and display text.
            NotifyPropertyChanged("SelectedResult");
        }

        /// <summary>
        /// Expects o to be the list of selected items. Any other type, the ignore flag being set,
        /// or missing or empty measurements ends the handler without changing any state.
        /// </summary>
        async Task OnSelectionChangedAsync(object o)
        {
            try
            {
                if (_ignoreSelectionChanges || _measurements == null)
                    return;

                //Deals with the case where the measurements panel has not been instantiated.
                if (_measurements.Count == 0)
                    return;

                //Cast the SelectionChange event args to an IList list
                IList<object> arr = o as IList<object>;

                //This case covers when something other than a list is passed in
                if (arr == null)
                    return;

                //Get the items count
                int count = arr.Count;

                //Set the selected result
                _selectedResult = count == 1 ? arr[0] : null;

                //Set the SelectedResults to the array.
                SelectedResults = count > 0 ? arr : null;

                //Set the SelectedResultInfo
                List<IMeasurementResultInterop> selectedInterops = new List<IMeasurementResultInterop>();

                // For example, selecting one single-segment result and one multi-segment result
                // with two segments gives three interops, while _selectedResult stays null because
                // count is 2.
                for (int i = 0; i < count; i++)
                {
                    ObservableDynamicObject item = arr[i] as ObservableDynamicObject;

                    if (item != null)
                    {
                        //Single segment
                        if (item.HasDynamicMember("ResultInfoInterop"))
                        {
                            // The two members are checked separately, so an item that carries both
                            // adds its interops from each.
                            selectedInterops.Add(item["ResultInfoInterop"] as IMeasurementResultInterop);
                        }
                        //Multi-segment
                        if (item.HasDynamicMember("ResultInfoInterops"))
                        {
                            //Add all elements in to one array
                            selectedInterops.AddRange(item["ResultInfoInterops"] as IMeasurementResultInterop[]);
                        }
                    }
                }

                //Copy the interops into a SelectedResultInfos
                SelectedResultInfos = selectedInterops.ToArray();
                // An empty selection still reaches this call and passes an empty array.
                await MensurationManager.ShowSelectedResultsOnMapAsync(SelectedResultInfos);

                // The properties are rebuilt only after the map update has finished.
                if (SelectedResult != null)
                {
                    RePopulateMeasurementProps();
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the map update, goes to
                // OrthoUtils.ProcessException with the class and method names instead of escaping
                // the async handler.
                ArcGIS.Desktop.DataSourcesRaster.OrthoMapping.OrthoUtils.ProcessException(nameof(MeasurementResultsViewModel), nameof(OnSelectionChangedAsync), ex);
            }
        }
        #endregion Private Methods
    }
}
