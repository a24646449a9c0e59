/*
 * Builds a context menu listing the extra sub-items of the first selected NITF layer, and opens
 * the one the user picks. On popup, each extra item string of the form name:::factory:::display is
 * split, stored in a map keyed by display name, and added as a menu entry that passes that display
 * name to a delegate. On click, the delegate looks up the pair, builds a path from the layer's
 * workspace name, creates an item on the queued task, and hands it to the layer to open.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.NITF
{
  internal class OpenNitfSubLayerDynamicMenu : DynamicMenu
  {
    private OpenSubLayerDelegate _onOpenSubLayerDelegate;
    /// <summary>
    /// Display name to (workspace factory, name); a repeated display name overwrites the earlier
    /// pair.
    /// </summary>
    private Dictionary<string, (string, string)> _itemMapping = new Dictionary<string, (string, string)>();

    public OpenNitfSubLayerDynamicMenu()
    {
      _onOpenSubLayerDelegate = new OpenSubLayerDelegate(OnOpenSubLayerDelegate);
    }

    protected override void OnPopup()
    {
      if (DataSourcesRasterModule.MappingInternal.ActiveTOC.SelectedLayers.Count==0)
        return;

      var nitfLayer = DataSourcesRasterModule.MappingInternal.ActiveTOC.SelectedLayers[0] as NitfLayer;
      if (nitfLayer != null)
      {
        var extraItems = ((IInternalNitfLayer)nitfLayer).GetExtraItems();
        foreach (var item in extraItems)
        {
          var parts = item.Split(":::");
          // Strings that do not split into exactly three parts are skipped without a menu entry.
          if (parts.Length == 3)
          {
            var name = parts[0];
            var workspaceFactory = parts[1];
            var displayName = parts[2];
            _itemMapping[displayName] = (workspaceFactory, name);
            this.Add(displayName, "", "", "", null, false, true, false, _onOpenSubLayerDelegate, displayName);
          }
        }

        // The placeholder appears only when the layer reports no items, so a list made up only of
        // malformed strings shows an empty menu.
        if (extraItems.Count == 0)
        {
          this.Add(RasterResources.None, "", "", "", null, false, false, false, null);
        }
      }
    }
    protected override void OnClick(int index)
    {
      base.OnClick(index);
    }
    private delegate void OpenSubLayerDelegate(string layer);

    private async void OnOpenSubLayerDelegate(string displayName)
    {
      if (DataSourcesRasterModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 0)
        return;

      if(_itemMapping.TryGetValue(displayName, out var item))
      {
        var selectedLayer = DataSourcesRasterModule.MappingInternal.ActiveTOC.SelectedLayers[0];
        var nitfLayer = selectedLayer as NitfLayer;
        if (nitfLayer != null)
        {
          string workspaceName = ((IInternalMapMember)nitfLayer).WorkspaceName;
          // The factory segment is appended only when the workspace name does not already contain
          // it.
          if (!workspaceName.Contains(item.Item1))
            workspaceName += @"\" + item.Item1;

          workspaceName = workspaceName + "#" + item.Item2;
          // For example, workspace C:\d\a.ntf with factory F and name N gives C:\d\a.ntf\F#N, then
          // C:\d\a.ntf\F\N; any '#' already in the workspace name is replaced too.
          var itemUriToAdd = workspaceName.Replace("#",@"\");
          var sublayeritem= await QueuedTask.Run(() =>
          {
            return ItemFactory.Instance.Create(itemUriToAdd, ArcGIS.Desktop.Core.ItemFactory.ItemType.PathItem);
          });

          await
            ((IInternalNitfLayer)nitfLayer).OpenExtraItem(sublayeritem);
        }
      }
    }
  }
}
