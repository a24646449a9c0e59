namespace ArcGIS.Desktop.Internal.Layouts.Properties
{
    using System;

    internal partial class Resources
    {
        public static string ExportDescriptionXLSX => GetResourceString("ExportDescriptionXLSX", Array.Empty<string>());
    }
}
