/*
 * Represents a glossary table on a layout as a map surround element. Init resolves the map member
 * named by the CIM definition's MapMemberURI and stores it with its map. ToolTip and Select build
 * on that result, so both behave as if there is no member until Init's lookup has finished. Static
 * helpers read the active table of contents and the layout selection for controls, and the style
 * members let the definition be saved as a layout style item.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Layouts;
using ServiceContracts;
using LayoutsModule = ArcGIS.Desktop.Layouts.LayoutsModule;
using ElementUtil = ArcGIS.Desktop.Internal.Layouts.Utilities.ElementUtil;
using TopographicRes = ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources.TopographicRes;
using Resources = ArcGIS.Desktop.Internal.Layouts.Properties.Resources;
using Util = ArcGIS.Desktop.Internal.Models.Utilities.Util;
using System.Windows.Media;
using System.Windows;
using System.ComponentModel;
using ArcGIS.Desktop.Catalog;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts
{
  internal class GlossaryTable : MapSurround
  {
    private string _type = "ArcGIS.Desktop.Layouts.GlossaryTable";
    internal GlossaryTable(IElementContainer container, Layout layout)
          : base(container, layout)
    {
      IsRotationDisabled = true;
    }

    ~GlossaryTable()
    {
    }

    /// <summary>
    /// Because Init is async void, its caller resumes at the first await, and Map and the tooltip
    /// notice follow only once the lookup completes.
    /// </summary>
    internal override async void Init(CIMElement cimElement)
    {
      base.Init(cimElement);
      this.ElementType = ServiceContracts.LayoutElementType.GlossaryTable;
      _type = "ArcGIS.Desktop.Layouts.GlossaryTable";
      ImagePath = "GlossaryTable16";
      try
      {
        // A CIM element that is not a CIMGlossaryTable passes a null URI, and any exception from
        // the lookup is discarded, leaving MapMember as it was.
        MapMember = await LayoutsModule.MappingInternal.GetMapMemberAsync(CIMGlossaryTable?.MapMemberURI);
      }
      catch (System.Exception ) { }
      if (MapMember != null)
      {
        Map = MapMember?.Map;
      }
      // ToolTip is derived from MapMember, so bound views are told to re-read it once the member
      // is known.
      this.NotifyPropertyChanged(() => ToolTip);
    }

    internal sealed override string Category => TopographicRes.CategoryGlossaryTable;

    /// <summary>
    /// Layer or standalone table that supplies the fields for the glossary table.
    /// </summary>
    internal MapMember MapMember { get; private set; }
    /// <summary>
    /// The map in which the member resides.
    /// </summary>
    internal Map Map { get; private set; }

    internal override string ToolTip
    {
      get
      {
        var member = this.MapMember;
        // Only IDisplayTable members get the formatted tip with their name; a null or other member
        // gives an empty string.
        if (member is IDisplayTable)
          return string.Format(
            TopographicRes.GlossaryTableTip,
            Resources.Layer, member.Name);

        return "";
      }
    }
    internal override string GetTypeString()
    {
      return _type;
    }

    internal CIMGlossaryTable CIMGlossaryTable => CIMElement as CIMGlossaryTable;

    internal void Select()
    {
      // Clearing first leaves only this element's member selected; with no member resolved, the
      // call just empties the selection.
      LayoutsModule.MappingInternal.ActiveTOC.ClearSelection();
      if (MapMember is Layer layer)
      {
        LayoutsModule.MappingInternal.ActiveTOC.SelectLayers(new Layer[] { layer });
        return;
      }

      if (MapMember is StandaloneTable standaloneTable)
      {
        LayoutsModule.MappingInternal.ActiveTOC.SelectStandaloneTables(new StandaloneTable[] { standaloneTable });
      }
    }

    internal static string SelectedMapURI
    {
      get
      {
        return LayoutsModule.MappingInternal.ActiveMapView?.Map?.URI;
      }
    }

    //Get the validated selected map member - for consumption by a control
    internal static MapMember SelectedLayerOrTable
    {
      get
      {
        MapMember mapMember = null;
        // A single selected layer takes precedence; the table branch runs only otherwise. Example:
        // two layers and one table selected gives a layer count of 2, so the lone table is chosen
        // and then passed to TableFrame.CheckMapMember.
        if (LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 1)
          mapMember = LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers[0];
        else if (LayoutsModule.MappingInternal.ActiveTOC.SelectedStandaloneTables.Count == 1)
          mapMember = LayoutsModule.MappingInternal.ActiveTOC.SelectedStandaloneTables[0] as MapMember;

        if (TableFrame.CheckMapMember(mapMember))
          return mapMember;

        return null;
      }
    }

    internal static MapMember SelectedLayer
    {
      get
      {
        MapMember mapMember = null;
        if (LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 1)
          mapMember = LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers[0];

        if (TableFrame.CheckMapMember(mapMember))
          return mapMember;

        return null;
      }
    }

    internal static GlossaryTable SelectedGlossaryTable
    {
      get
      {
        var selectedElements = ElementUtil.SelectedElements;
        // A null selection makes Count() null, which is not 1, so null is returned; two or more
        // selected elements also return null.
        if (selectedElements?.Count() != 1) return null;
        // A single selected element of another type casts to null.
        return selectedElements?.FirstOrDefault() as GlossaryTable;
      }
    }
    #region Style
    internal override bool CanSaveAsStyle => true;

    protected override async Task<object> GetStyleAsync()
    {
      return await Util.CloneAsync(CIMElement) as CIMGlossaryTable;
    }

    protected override StyleItemType GetStyleType()
    {
      return StyleItemType.Layout;
    }

    internal static ImageSource ImageUriPath(bool useSmall = false)
    {
      ImageSource image = null;
      // Each size tries its own resource key first, then the generic map surround image when that
      // key is missing or not an ImageSource; null is returned if both fail.
      if (useSmall)
      {
        image = Application.Current.Resources["GlossaryTable16"] as ImageSource;
        if (image is null) image = Application.Current.Resources["MapSurround16"] as ImageSource;
      }
      else
      {
        image = Application.Current.Resources["GlossaryTable32"] as ImageSource;
        if (image is null) image = Application.Current.Resources["MapSurround32"] as ImageSource;
      }
      return image;
    }
    #endregion
  }
}
