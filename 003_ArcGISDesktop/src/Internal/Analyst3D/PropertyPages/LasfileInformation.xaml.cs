/*
 * Declares LasFilesViewType with two choices, AllFiles (0) and SingleFile (1), numbered implicitly
 * in declared order.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Analyst3D.lasx;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
    internal enum LasFilesViewType
    {
        AllFiles,
        SingleFile
    };
}
