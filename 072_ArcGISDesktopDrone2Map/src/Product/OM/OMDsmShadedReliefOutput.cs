/*
 * Adds ICustomBackupDirectoryOutput to the base DSM shaded relief output. The class declares no
 * members of its own, so it behaves like DsmShadedReliefOutput except that it is recognized as an
 * ICustomBackupDirectoryOutput wherever outputs are checked for that interface.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.Service;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Drone2Map.Product.OM 
{
    internal class OMDsmShadedReliefOutput : DsmShadedReliefOutput, ICustomBackupDirectoryOutput
    {
        public OMDsmShadedReliefOutput()
        {
        }
    }
}
