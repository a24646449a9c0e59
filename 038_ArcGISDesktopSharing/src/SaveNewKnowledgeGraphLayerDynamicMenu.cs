/*
 * Fills the context menu with the save-as-new knowledge graph layer button only when it applies.
 * Each popup runs a chain of guards: an active pane, an active map view whose map type is Map,
 * exactly one selected layer that is a knowledge graph layer, and a data connection whose
 * workspace factory is not ArcGIS Pipeline. Failing any guard leaves the menu empty.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Sharing
{
    internal class SaveNewKnowledgeGraphLayerDynamicMenu : DynamicMenu
    {
        public SaveNewKnowledgeGraphLayerDynamicMenu() : base() { }
        protected override void OnPopup()
        {
            if (FrameworkApplication.Panes.ActivePane == null)
                return;

            if (SharingModule.MappingInternal?.ActiveMapView == null)
                return;

            if (SharingModule.MappingInternal?.ActiveMapView?.Map.MapType != ArcGIS.Core.CIM.MapType.Map)
                return;

            if (SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 1)
            {
                if (SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0] is ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer)
                {
                    // If the connection is not a knowledge graph connection, the cast gives null,
                    // which compares unequal, so the button is still added.
                    if ((((IInternalMapMember)SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0]).DataConnection as ArcGIS.Core.CIM.CIMKnowledgeGraphDataConnection)?.WorkspaceFactory == ArcGIS.Core.CIM.WorkspaceFactory.ArcGISPipeline)
                        return;
                    AddReference("esri_sharing_SaveAsNewKnowledgeGraphLayerBtn");
                }
            }
        }
    }
}
