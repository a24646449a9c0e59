using System;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    /// <summary>
    /// The argument of a raster function whose value an editor changed, and its new value, as the
    /// arguments editor's host hands them to the other editors.
    /// </summary>
    internal class RFxArgumentValueChangedEventArgs : EventArgs
    {
        public RFxArgumentValueChangedEventArgs(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }
}
