using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;


namespace ArcGIS.Desktop.Analyst3D.PropertyPages.Layer
{
}
