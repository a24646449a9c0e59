/*
 * Models a product feature guide on a layout as a map surround element. Init looks up the layer
 * named by the CIM definition's LayerURI and stores it with its map. ToolTip, Select and the style
 * members work from that state and from the CIM definition. Static helpers expose the current
 * table of contents and layout selection for controls.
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
  internal class ProductFeatureGuide : MapSurround
  {
    private string _type = "ArcGIS.Desktop.Internal.Layouts.ProductFeatureGuide";

    internal ProductFeatureGuide(IElementContainer container, Layout layout)
      : base(container, layout)
    {
      IsRotationDisabled = true;
    }

    ~ProductFeatureGuide()
    {
    }

    /// <summary>
    /// True only when the definition is a CIMMapProductFeatureGuide whose fitting strategy is
    /// AdjustFrameSize and whose DrawToSpecification is true. For any other element type, the
    /// null-conditional makes the first comparison false.
    /// </summary>
    internal override bool HasFixedFrame => (this.CIMElement as CIMMapProductFeatureGuide)?.FittingStrategy == TableFrameFittingStrategy.AdjustFrameSize
                    && ((CIMElement as CIMMapProductFeatureGuide)?.DrawToSpecification == true);

    /// <summary>
    /// Init returns to its caller at the await; the Map assignment and the tooltip notice run once
    /// the layer lookup completes.
    /// </summary>
    internal override async void Init(CIMElement cimElement)
    {
      base.Init(cimElement);
      this.ElementType = ServiceContracts.LayoutElementType.ProductFeatureGuide;
      _type = "ArcGIS.Desktop.Internal.Layouts.ProductFeatureGuide";
      ImagePath = "ICMGNF16";
      try
      {
        // A null URI is passed when CIMElement is not a feature guide, and any lookup exception is
        // discarded, so MapMember keeps its prior value.
        MapMember = await LayoutsModule.MappingInternal.GetMapMemberAsync(CIMFeatureGuide?.LayerURI);
      }
      catch (System.Exception ) { }
      // Map is left untouched when no member resolved.
      if (MapMember != null)
      {
        Map = MapMember?.Map;
      }
      // ToolTip depends on MapMember, so the change notice is raised after the lookup finishes.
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
        // Only a Layer gets the table frame tip with its name; a standalone table or a missing
        // member gives an empty string.
        if (member is Layer)
          return string.Format(Resources.TableFrameTip, Resources.Layer, member.Name);
        return "";
      }
    }

    internal sealed override string Category => TopographicRes.CategoryProductFeatureGuide;


    internal override string GetTypeString()
    {
      return _type;
    }

    internal CIMMapProductFeatureGuide CIMFeatureGuide => CIMElement as CIMMapProductFeatureGuide;

    internal void Select()
    {
      // The table of contents is cleared first, so afterwards it holds only this member, or
      // nothing when none resolved.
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
        // Exactly one selected layer wins; otherwise exactly one selected standalone table is
        // used. Any other selection leaves mapMember null before CheckMapMember sees it.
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
        // Tables are ignored here; mapMember is non-null only when exactly one layer is selected.
        if (LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 1)
          mapMember = LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers[0];

        if (TableFrame.CheckMapMember(mapMember))
          return mapMember;

        return null;
      }
    }

    internal static ProductFeatureGuide SelectedProductFeatureGuide
    {
      get
      {
        var selectedElements = ElementUtil.SelectedElements;
        // Null is returned when there is no selection list, when it holds other than one element,
        // or when that element is another type.
        if (selectedElements?.Count() != 1) return null;
        return selectedElements?.FirstOrDefault() as ProductFeatureGuide;
      }
    }

    #region Style Ribbon buttons

    internal override bool CanSaveAsStyle => true;

    protected override async Task<object> GetStyleAsync()
    {
      return await Util.CloneAsync(CIMElement) as CIMMapProductFeatureGuide;
    }

    protected override StyleItemType GetStyleType()
    {
      return StyleItemType.Layout;
    }

    internal static ImageSource ImageUriPath(bool useSmall = false)
    {
      ImageSource image = null;
      if (useSmall)
      {
        // The image falls back to the map surround resource when the ICMGNF key is absent or not
        // an ImageSource; the large branch does the same.
        image = Application.Current.Resources["ICMGNF16"] as ImageSource;
        if (image is null) image = Application.Current.Resources["MapSurround16"] as ImageSource;
      }
      else
      {
        image = Application.Current.Resources["ICMGNF32"] as ImageSource;
        if (image is null) image = Application.Current.Resources["MapSurround32"] as ImageSource;
      }
      return image;
    }
    #endregion
  }
}
