/*
 * Fills the table context menu with sharing buttons. OnPopup needs an active pane, the signed-in
 * state and at least one standalone table selected in the active contents view. It adds nothing if
 * any selected table uses a feature service workspace. When layers are selected as well, it offers
 * the web layer share and overwrite buttons in place of the table ones, unless pane states rule
 * them out. Otherwise it offers share-as-table plus an overwrite button picked by whether the
 * portal state is set.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShareAsTableDynamicMenu : DynamicMenu
  {
    public ShareAsTableDynamicMenu()
    {
    }

    protected override void OnPopup()
    {
      Pane pane = FrameworkApplication.Panes.ActivePane;

      if (pane == null)
        return;

      if (!FrameworkApplication.State.Contains("esri_core_isSignedIn"))
        return;

      // A missing contents view or an empty table selection ends the popup before any table is
      // inspected.
      if (SharingModule.MappingInternal.ActiveTOC == null || SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables.Count == 0)
        return;

      // does not support feature service
      foreach (var selTable in SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables)
      {
        // Tables whose connection is not a standard data connection cast to null and are allowed
        // through.
        CIMStandardDataConnection standardDataConnection = ((IInternalMapMember)selTable).DataConnection as CIMStandardDataConnection;
        if (standardDataConnection != null && standardDataConnection.WorkspaceFactory == ArcGIS.Core.CIM.WorkspaceFactory.FeatureService)
          return;
      }

      if (SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count > 0)
      {
        // if all layers selected topic is service layer. Should not overwrite feature service from table menu
        // hide this menu if 3d layer though BUG-000068298
        if (pane.State.Contains("esri_mapping_AllServiceLayersSelectedState") || 
                    (pane.State.Contains("esri_mapping_mapViewingMode3DGlobeState") || pane.State.Contains("esri_mapping_mapViewingMode3DPerspectiveState")) && !pane.State.Contains("esri_mapping_all2DLayersSelectedState"))
          return;
        AddReference("esri_sharing_SharingAsWebLayerCXMUBtn");
        AddReference("esri_sharing_OverwriteWebLayerCXMUBtn");
        // Returning here keeps the table-only buttons out of a mixed selection of layers and
        // tables.
        return;
      }

      AddReference("esri_sharing_ShareAsTable");

      // With the portal state set, the portal overwrite button is used; otherwise the online
      // overwrite button is used.
      if (FrameworkApplication.State.Contains("esri_core_isPortal"))        // portal
         AddReference("esri_sharing_Portal_OverwriteTablePaneBtn");
      else
         AddReference("esri_sharing_AGO_OverwriteTablePaneBtn");     // arcgisonline
    }
  }
}
