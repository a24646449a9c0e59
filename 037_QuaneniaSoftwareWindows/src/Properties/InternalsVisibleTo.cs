using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ArcGIS.Desktop.Bars.Wpf")]
[assembly: InternalsVisibleTo("ArcGIS.Desktop.Ribbon.Wpf")]
