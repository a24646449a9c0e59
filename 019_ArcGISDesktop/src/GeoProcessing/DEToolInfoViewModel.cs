/*
 * Wraps a tool's XML element for the data engineering gallery, and uses a null element to mean a
 * separator row. Group reads and writes the gallery_group attribute on that element, falling back
 * to GpResources.Gallery_PrimaryGroup. The commands open a tool's dialog, or hand a system or
 * portal tool to the data engineering dock pane to be located.
 */
using System;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using System.Windows;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal sealed class DEToolInfoViewModel : ToolInfoViewModelBase
  {
    public bool IsFavorite { get; internal set; } = false;

    ContextMenu _menu = null;

    public bool IsSeparator => _node == null;

    public string SeparatorToolTip { get; internal set; }

    public string Group
    {
      get
      {
        // An absent or empty attribute, or a separator's null element, all read as the primary
        // group.
        var att = _node?.Attribute("gallery_group");
        if (att == null) return GpResources.Gallery_PrimaryGroup;
        if (!string.IsNullOrEmpty(att.Value)) return att.Value;
        return GpResources.Gallery_PrimaryGroup;
      }
      set
      {
        // The setter dereferences _node, so it needs a non-separator item.
        var att = _node.Attribute("gallery_group");
        if (att == null)
          _node.SetAttributeValue("gallery_group", value);
        else
        {
          // The comparison goes through the getter and its fallback, so setting the primary group
          // name on an empty attribute returns without writing it.
          if (Group == value) return;
          att.Value = value;
        }
        notify(() => Group);
      }
    }

    internal static DEToolInfoViewModel createSeparator(string lable, string tooltip = null) =>
        new DEToolInfoViewModel(null, null) { Lable = lable, SeparatorToolTip = tooltip, IsFavorite = false };

    /// <summary>
    /// The label comes from Name only when an element exists; separators get theirs from
    /// createSeparator.
    /// </summary>
    internal DEToolInfoViewModel(XElement e, ContextMenu menu) : base(e)
    {
      _menu = menu;
      if (e != null)
        Lable = Name;
    }

    public string Lable { get; internal set; }

    public ContextMenu GetMenu => _menu; 

    #region commands 

    public static ICommand OnOpen =>
              new RelayCommand(o =>
              {
                if (o is DEToolInfoViewModel tool)
                  GeoprocessingModule.Current.openToolDialogLocalDE(tool, null, null);
              },
             () => true);

    /// <summary>
    /// True only while the application is not busy.
    /// </summary>
    public static bool CanOpenExecute() => ArcGIS.Desktop.Framework.FrameworkApplication.IsBusy == false;

    public static ICommand OnLocate =>
              new RelayCommand(o =>
              {
                var tool = o as DEToolInfoViewModel;
                // Only system or portal tools are forwarded; others do nothing.
                if (SysToolsUtil.isSystem(tool) || SysToolsUtil.isPortal(tool))
                {
                  // If the pane is not found or is another type, vm is null and the call is
                  // skipped.
                  DEDockPaneFunctionViewModel vm = ArcGIS.Desktop.Framework.FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_dataEngineeringDockPaneFunction") as DEDockPaneFunctionViewModel;
                  vm?.LocateTool(tool);
                }
              },
             () => true);

    #endregion commands 

  }
}
