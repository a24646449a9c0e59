using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// One way of showing a map's contents (drawing order, data source, selection, ...): the
  /// contents tree of a map is built for one such view.
  /// </summary>
  public abstract class TOCView
  {
    protected TOCView(Map map)
    {
      Map = map;
    }

    /// <summary>The map whose contents the view shows.</summary>
    public Map Map { get; }

    #region The check box of each member

    /// <summary>The property of a map member that its check box shows and sets.</summary>
    public virtual MapMemberFlag MapMemberFlag => MapMemberFlag.Visibility;

    /// <summary>The name under which a map member announces a change of <see cref="MapMemberFlag"/>.</summary>
    public virtual string FlagPropertyName => MapMemberFlag.ToPropertyName();

    /// <summary>The tooltip of the check box.</summary>
    public virtual string MapMemberFlagTooltip => ArcGIS.Desktop.Internal.Mapping.Properties.Resources.TOC_DefaultVisibilityTooltip;

    /// <summary>Whether the member's check box may be changed.</summary>
    public virtual bool MapMemberFlagIsEnabled(MapMember mapMember) => true;

    /// <summary>Whether the member shows a check box: layers do, tables have no visibility.</summary>
    public virtual bool MapMemberFlagIsVisible(MapMember mapMember) => mapMember is Layer;

    #endregion

    #region Charms

    /// <summary>The map member properties whose change asks the member's node for its charms again.</summary>
    public virtual IEnumerable<string> CharmPropertyNames => Array.Empty<string>();

    /// <summary>
    /// The tooltip, charm (an image beside the name), charm text, charm tooltip and help topic the
    /// view shows for the member; a view that shows none leaves them as they are.
    /// </summary>
    public virtual void QueryCharms(MapMember mapMember, ref string toolTip, ref ImageSource charm, ref string charmString, ref string charmToolTip, ref string helpTopic)
    {
    }

    #endregion

    #region Children

    /// <summary>
    /// Fills the map's node: in this view the map's layers in drawing order (top first), then
    /// its standalone tables.
    /// </summary>
    internal virtual void LoadMapChildren(TOCMapViewModel mapViewModel)
    {
      var map = mapViewModel.Map;
      if (map == null)
        return;
      foreach (var layer in map.Layers.ToList())
        mapViewModel.Children.Add(TOCUtils.CreateViewModel(layer, mapViewModel.TOCControlViewModel, mapViewModel.Root, mapViewModel));
      foreach (var table in map.StandaloneTables.ToList())
        mapViewModel.Children.Add(TOCUtils.CreateViewModel(table, mapViewModel.TOCControlViewModel, mapViewModel.Root, mapViewModel));
    }

    /// <summary>
    /// Fills a member's node with the members it holds: a composite layer's sublayers, then its
    /// standalone tables.
    /// </summary>
    internal virtual void LoadMapMemberChildren(TOCMapMemberViewModel memberViewModel)
    {
      if (memberViewModel.Model is ILayerContainer layers)
      {
        foreach (var layer in layers.GetSnapshot())
          memberViewModel.Children.Add(TOCUtils.CreateViewModel(layer, memberViewModel.TOCControlViewModel, memberViewModel.Root, memberViewModel));
      }
      if (memberViewModel.Model is IStandaloneTableContainer tables)
      {
        foreach (var table in tables.GetSnapshot())
          memberViewModel.Children.Add(TOCUtils.CreateViewModel(table, memberViewModel.TOCControlViewModel, memberViewModel.Root, memberViewModel));
      }
    }

    /// <summary>Shows the expander of a member's node when the member holds layers or tables.</summary>
    internal virtual void RefreshExpander(TOCMapMemberViewModel memberViewModel)
    {
      bool hasMembers = (memberViewModel.Model as ILayerContainer)?.Layers.Count > 0
        || (memberViewModel.Model as IStandaloneTableContainer)?.StandaloneTables.Count > 0;
      memberViewModel.ExpanderVisibility = hasMembers ? Visibility.Visible : Visibility.Hidden;
    }

    #endregion
  }

  /// <summary>The contents listed by drawing order: layers as they draw, top first, with check boxes for their visibility.</summary>
  internal class DrawingOrderView : TOCView
  {
    public DrawingOrderView(Map map)
      : base(map)
    {
    }
  }

  /// <summary>The contents listed by data source: a heading for each workspace the members' data comes from, its members under it.</summary>
  internal class DataSourceView : TOCView
  {
    public DataSourceView(Map map)
      : base(map)
    {
    }

    internal override void LoadMapChildren(TOCMapViewModel mapViewModel)
    {
      if (mapViewModel.Map == null)
        return;
      foreach (var category in new DataSourceCategorization(mapViewModel.Map).GetCategories())
      {
        var categoryNode = new TOCCategoryViewModel(category, mapViewModel.Root, mapViewModel) { IsExpanded = true };
        foreach (var member in category.Members)
          categoryNode.Children.Add(TOCUtils.CreateViewModel(member, mapViewModel.TOCControlViewModel, mapViewModel.Root, categoryNode));
        mapViewModel.Children.Add(categoryNode);
      }
    }
  }
}
