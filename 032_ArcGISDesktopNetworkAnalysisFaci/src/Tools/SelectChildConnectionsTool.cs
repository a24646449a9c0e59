/*
 * Sets up a ModifyAssociationsSelectTool by giving only the inherited cursor path and tool ID in
 * its constructor, and all of its behavior comes from the base class.
 */
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
    class SelectChildConnectionsTool : ModifyAssociationsSelectTool
    {
        public SelectChildConnectionsTool()
        {
            // The pack URI names a cursor file inside this assembly's resources.
            _cursorFile = @"/ArcGIS.Desktop.NetworkAnalysis.Facility;component/Cursors/InsertVertex.cur";
            _toolID = @"esri_networkanalysis_utility_associations_SelectChildConnectionsTool";
        }
    }
}
