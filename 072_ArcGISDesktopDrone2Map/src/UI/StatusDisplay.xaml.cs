/*
 * Status severity levels in the order Valid, Warning, Error, with values 0 to 2.
 */
using ArcGIS.Desktop.Drone2Map.UI.Validation;

using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.UI
{
    public enum StatusLevelEnum { Valid, Warning, Error }
}
