/*
 * Builds a bindable dynamic record from a measurement result: copies its identity, type, icon,
 * text, timestamp and source onto an ObservableDynamicObject, adds sensor details from the
 * result's property set in some run modes, and attaches the view model's validator before
 * returning it.
 */
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
    internal partial class MeasurementResultsViewModel : ViewModelBase
    {
        /// <summary>
        /// Returns a new record on each call; because the method is virtual, a subclass can replace
        /// how records are built.
        /// </summary>
        internal virtual dynamic CreateNewResultRecord(IMeasurementResultInterop result)
        {
            dynamic resultObject = new ObservableDynamicObject();
            resultObject.ImageID = result.GetImageID();
            resultObject.MeasurementType = result.GetMeasurementMethod();
            // The icon resource key comes from the measurement method; if the resource is absent
            // or is not an ImageSource, the icon is null.
            resultObject.MeasurementTypeIcon = Application.Current.Resources[GetMeasurementTypeIcon(result.GetMeasurementMethod())] as ImageSource;
            resultObject.Tag = result.GetName();
            resultObject.Description = result.GetDescription();
            // The ticks are read as local time, so no time-zone conversion is applied.
            resultObject.Timestamp = new DateTime(result.GetTicks(), DateTimeKind.Local);
            resultObject.IsMultiSegment = false;
            resultObject.MeasurementDisplayText = result.GetMeasurementDisplayText();
            resultObject.SourceURL = result.GetSourceURL();
            // Keeps the original result on the record so that later code can reach it.
            resultObject.ResultInfoInterop = result;

            //measurement properties
            var propertySet = result.GetMeasurementProperties();
            // With no property set, or outside the Pro and AllSource modes, SensorName and
            // SensorModel are never added, so the record has no such members.
            if (propertySet != null)
            {
                if (DataSourcesRasterUtils.IsRunningAsPro || DataSourcesRasterUtils.IsRunningAsAllSource)
                {
                    // Each key is copied only when it is present; a value that is not a string
                    // becomes null.
                    if (propertySet.ContainsKey(MensurationResources.SensorName))
                        resultObject.SensorName = propertySet.GetValue(MensurationResources.SensorName) as string;
                    if (propertySet.ContainsKey(MensurationResources.SensorModel))
                        resultObject.SensorModel = propertySet.GetValue(MensurationResources.SensorModel) as string;
                }
            }
            //TagAutomationID for diagram node's label automation id
            resultObject.TagAutomationID = $"_measurementName_{result.GetOID()}";

            // Use dynamic members for properties on your view model to allow the view model to provide a custom data validator function.
            ((ObservableDynamicObject)resultObject).SetDataValidatorFunc(OnValidateProperties);
            return resultObject;
        }
    }
}
