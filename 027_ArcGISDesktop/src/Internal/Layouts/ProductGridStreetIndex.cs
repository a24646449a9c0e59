/*
 * Models a grid street index on a layout as a map surround element. Init resolves the layer
 * referenced by the CIM definition's LayerURI and keeps it with its map. The tooltip, table of
 * contents selection and style saving build on that state and on the CIM definition. Static
 * helpers report what is selected in the active table of contents and on the layout.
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
  internal class ProductGridStreetIndex : MapSurround
  {
    private string _type = "ArcGIS.Desktop.Layouts.ProductGridStreetIndex";
    internal ProductGridStreetIndex(IElementContainer container, Layout layout)
      : base(container, layout)
    {
      IsRotationDisabled = true;
    }

    ~ProductGridStreetIndex()
    {
    }

    /// <summary>
    /// Example: AdjustFrameSize with DrawToSpecification true gives true. Either condition false,
    /// or a CIM element that is not a CIMMapProductGridStreetIndex, gives false, because the null
    /// from the cast never equals the enum value.
    /// </summary>
    internal override bool HasFixedFrame => (this.CIMElement as CIMMapProductGridStreetIndex)?.FittingStrategy == TableFrameFittingStrategy.AdjustFrameSize
                   && ((CIMElement as CIMMapProductGridStreetIndex)?.DrawToSpecification == true);

    /// <summary>
    /// The base initialization runs before CIMProductGridStreetIndex is read. The rest of Init
    /// continues only after the awaited lookup, while the caller is not held up.
    /// </summary>
    internal override async void Init(CIMElement cimElement)
    {
      base.Init(cimElement);
      this.ElementType = ServiceContracts.LayoutElementType.ProductGridStreetIndex;
      _type = "ArcGIS.Desktop.Layouts.ProductGridStreetIndex";
      ImagePath = "ICMStreetIndex16";
      try
      {
        // An exception from the lookup is swallowed, so an unresolved URI leaves MapMember at its
        // earlier value.
        MapMember = await LayoutsModule.MappingInternal.GetMapMemberAsync(CIMProductGridStreetIndex?.LayerURI);
      }
      catch (System.Exception ) { }
      if (MapMember != null)
      {
        Map = MapMember?.Map;
      }
      // Raised after the lookup so bindings pick up a tooltip built from the resolved layer.
      NotifyPropertyChanged("ToolTip");
    }

    /// <summary>
    /// The search layer that supplies the grid.
    /// </summary>
    internal MapMember MapMember { get; private set; }
    /// <summary>
    /// The map in which the layer resides.
    /// </summary>
    internal Map Map { get; private set; }

    internal override string ToolTip
    {
      get
      {
        var member = this.MapMember;
        // Only a Layer member produces a tip; standalone tables and null give an empty string.
        if (member is Layer)
          return string.Format(Resources.TableFrameTip, Resources.Layer, member.Name);
        return "";
      }
    }
    internal sealed override string Category => TopographicRes.CategoryProductGridStreetIndex;

    internal override string GetTypeString()
    {
      return _type;
    }

    internal CIMMapProductGridStreetIndex CIMProductGridStreetIndex => CIMElement as CIMMapProductGridStreetIndex;

    internal void Select()
    {
      // Clearing before selecting replaces the current table of contents selection instead of
      // adding to it.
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
        // Example: one selected layer and one selected table picks the layer, since the table
        // branch runs only when the layer count is not 1.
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
        // Standalone tables are never picked, and more than one selected layer leaves mapMember
        // null.
        if (LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 1)
          mapMember = LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers[0];

        if (TableFrame.CheckMapMember(mapMember))
          return mapMember;

        return null;
      }
    }

    internal static ProductGridStreetIndex SelectedProductGridStreetIndex
    {
      get
      {
        var selectedElements = ElementUtil.SelectedElements;
        // With no selection list, Count() is null and not 1, so null is returned; a single element
        // of another type also casts to null.
        if (selectedElements?.Count() != 1) return null;
        return selectedElements?.FirstOrDefault() as ProductGridStreetIndex;
      }
    }


    #region Style Ribbon buttons

    internal override bool CanSaveAsStyle => true;

    protected override async Task<object> GetStyleAsync()
    {
      // The cloned definition is cast to CIMMapProductGridStreetIndex, so any other result becomes
      // null.
      return await Util.CloneAsync(CIMElement) as CIMMapProductGridStreetIndex;
    }

    protected override StyleItemType GetStyleType()
    {
      return StyleItemType.Layout;
    }

    internal static ImageSource ImageUriPath(bool useSmall = false)
    {
      ImageSource image = null;
      // Small and large requests each try their own street index key first and fall back to the
      // map surround image; null is returned when neither resource is an ImageSource.
      if (useSmall)
      {
        image = Application.Current.Resources["ICMStreetIndex16"] as ImageSource;
        if (image is null) image = Application.Current.Resources["MapSurround16"] as ImageSource;
      }
      else
      {
        image = Application.Current.Resources["ICMStreetIndex32"] as ImageSource;
        if (image is null) image = Application.Current.Resources["MapSurround32"] as ImageSource;
      }
      return image;
    }
    #endregion
  }
}
