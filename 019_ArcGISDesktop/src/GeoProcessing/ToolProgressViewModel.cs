using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing;

/// <summary>The progress of the tools that run, as a progress window shows it.</summary>
internal partial class ToolProgressViewModel : PropertyChangedBase
{
}
