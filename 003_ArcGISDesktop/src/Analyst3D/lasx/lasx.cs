using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Analyst3D.lasx
{
}
