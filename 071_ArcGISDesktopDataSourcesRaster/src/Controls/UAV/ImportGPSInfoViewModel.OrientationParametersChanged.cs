/*
 * Reacts to changes on OrientationParameters, which hold the settings for importing a GPS or
 * orientation file. The handler unsubscribes itself while it runs and subscribes again in finally,
 * so properties it sets on OrientationParameters (ImportRow, ShowEstimatedFlightHeight,
 * IsAltitudeFlightHeight) do not invoke it again. Depending on the property name it adds or
 * removes field groups, reparses field names from the file, starts a mismatch check, refreshes the
 * sample record, or shows or hides the flight-height notice. It then marks the view model dirty
 * and revalidates.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    internal partial class ImportGPSInfoViewModel : ViewModelBase
    {                       
     
        private void OnOrientationParametersChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The unsubscribe inside try pairs with the subscribe in finally, so the handler is
            // attached again even when a step throws.
            try
            {
                ((System.ComponentModel.INotifyPropertyChanged)OrientationParameters).PropertyChanged -= OnOrientationParametersChanged;
                if (e.PropertyName == "LoadOrientationInfo")
                {
                    // Turning the flag on adds the orientation fields and then reparses the
                    // current file. Turning it off only removes them, with no reparse.
                    if (OrientationParameters.LoadOrientationInfo)
                    {
                        AddOrientationFields();
                        ParseFieldNamesFromGPSFile(OrientationParameters.OrientationFile);
                    }
                    else
                    {
                        RemoveOrientationFields();
                    }
                }
                if (e.PropertyName == "LoadStdInfo")
                {
                    // Same pattern as the orientation flag, applied to the standard-deviation
                    // fields.
                    if (OrientationParameters.LoadStdInfo)
                    {
                        AddStdFields();
                        ParseFieldNamesFromGPSFile(OrientationParameters.OrientationFile);
                    }
                    else
                    {
                        RemoveStdFields();
                    }
                }
                // A file change resets the parameters only once something has already been edited.
                // The switch below still reparses the new file either way.
                if (IsDirty && e.PropertyName == "OrientationFile")
                {
                    ResetOrientationParameters();
                }

                if (e.PropertyName == "HasHeaders")
                {
                    // For example, with headers on and HeaderRow 1, ImportRow becomes 2; with
                    // headers off, it is 1. Because the handler is detached here, the "ImportRow"
                    // case does not run for this assignment.
                    OrientationParameters.ImportRow = (!OrientationParameters.HasHeaders) ? 1 : OrientationParameters.HeaderRow + 1;                               
                }        
                switch (e.PropertyName)
                {
                    case "OrientationFile":
                    case "Delimiter":
                    case "HeaderRow":
                    case "ConsecutiveDelimiters":
                    case "HasHeaders":
                        ParseFieldNamesFromGPSFile(OrientationParameters.OrientationFile);
                        // The mismatch check is started without awaiting it, so IsDirty and
                        // EnsureIsValid below can run before it completes.
                        Util.NonAwaitCall(() => CheckMisMatchAsync(OrientationParameters.NameIndex)); 
                        break;
                    case "ImagesFolder":
                    case "ImageFormat":
                    case "IncludeImgSubFolder":
                        Util.NonAwaitCall(() => CheckMisMatchAsync(OrientationParameters.NameIndex)); 
                        break;
                    case "FlightHeightOption":
                        // Option 0 shows the estimated height and option 1 marks altitude as
                        // flight height; any other value clears both flags.
                        OrientationParameters.ShowEstimatedFlightHeight = OrientationParameters.FlightHeightOption == 0;
                        OrientationParameters.IsAltitudeFlightHeight = OrientationParameters.FlightHeightOption == 1;
                        if (OrientationParameters.FlightHeightOption == 1 && OrientationParameters.NotificationInfo != null)
                        {
                            OrientationParameters.NotificationInfo.Type = MessageType.Warning;
                            OrientationParameters.NotificationInfo.Message = OrthoMappingResources.GPSVCSConsistentWithDEMMsg;
                            OrientationParameters.NotificationInfo.IsVisible = true;
                        }
                        else if (OrientationParameters.NotificationInfo != null)
                        {
                            // Any other option hides the notification when one exists.
                            OrientationParameters.NotificationInfo.IsVisible = false;
                        }
                        break;
                    case "ImportRow":
                    case "NameIndex":
                    case "StdXIndex":
                    case "StdYIndex":
                    case "StdZIndex":
                    case "OmegaIndex":
                    case "KappaIndex":
                    case "ImageIDIndex":
                    case "StdPhiIndex":
                    case "LatitudeIndex":
                    case "AltitudeIndex":
                    case "CameraIDIndex":
                    case "StdOmegaIndex":
                    case "StdKappaIndex":
                    case "StripNumIndex":
                    case "LongitudeIndex":
                    case "XIndex":
                    case "YIndex":
                    case "ZIndex":
                    case "PhiIndex":
                    case "FCSIndex":
                        // Changing a column index or the import row only refreshes the sample
                        // record; the field names are not reparsed.
                        UpdateSampleRecord(OrientationParameters.OrientationFile);       
                        break;
                    case "OrientationAngleFormat":
                        SwitchItemDisplayName();
                        // The display names are switched before the reparse, which passes true as
                        // its second argument.
                        ParseFieldNamesFromGPSFile(OrientationParameters.OrientationFile, true);
                        break;
                }

                // Every change reaches this point, including property names no case above handles.
                IsDirty = true;
                EnsureIsValid();
            }
            catch (Exception exception)
            {
                // The exception is handed to ProcessException and not rethrown, so the caller's
                // property set does not fail.
                OrthoUtils.ProcessException("ImportGPSInfoViewModel", "OnOrientationParametersChanged", exception);
            }
            finally
            {
                ((System.ComponentModel.INotifyPropertyChanged)OrientationParameters).PropertyChanged += OnOrientationParametersChanged;
            }
        }
    }
}
