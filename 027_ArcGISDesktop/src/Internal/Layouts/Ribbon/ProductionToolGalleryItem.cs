/*
 * Builds the ribbon gallery of production layout tools and activates the tool the user picks. Each
 * time the drop-down opens, CreateGalleryItems assembles a fresh list of ProductionToolGalleryItem
 * entries. Each block of entries is added only when its LicenseUtil.IsLicensed check passes, and
 * each entry carries a framework tool ID. The new list either replaces the gallery's current items
 * or fills an empty gallery. A click takes the chosen item's ToolID and makes it
 * FrameworkApplication.CurrentTool, so the gallery holds no state beyond its item collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources;
using ArcGIS.Desktop.Internal.Layouts.Aviation.LocalResources;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  /// <summary>
  /// A GalleryItem that also stores the framework tool ID to activate; the label, image, tooltip
  /// and group go to the base GalleryItem unchanged.
  /// </summary>
  internal class ProductionToolGalleryItem : GalleryItem
  {
    internal ProductionToolGalleryItem(string name, string toolID, System.Windows.Media.ImageSource imagePath, string toolTip, string group) : base(name, imagePath, toolTip, group)
    {
      ToolID = toolID;
    }

    internal string ToolID { get; set; }
  }
  internal class ProductionToolGalleryViewModel : Gallery
  {
    internal ProductionToolGalleryViewModel()
    {
      // Makes OnClick run even when the clicked item is already the selected one, so the same tool
      // can be picked again.
      AlwaysFireOnClick = true;
    }

    protected override void OnDropDownOpened()
    {
      base.OnDropDownOpened();
      // Items are rebuilt on every open, so a change in licensing shows up the next time the
      // drop-down opens.
      CreateGalleryItems();

      // The list is empty when none of the license checks pass. The gallery then reports a load
      // failure and shows a message instead of an empty drop-down.
      if(ItemCollection == null || ItemCollection.Count == 0)
      {
        // no items
        HasFailedToLoadItems = true;
        LoadingMessage = Resources.MapSurroundsMissing;
      }
    }

    protected override void OnClick(GalleryItem item)
    {
      // Only production tool items carry a ToolID; any other GalleryItem is ignored.
      if(!(item is ProductionToolGalleryItem productionToolItem))
        return;
      FrameworkApplication.CurrentTool = productionToolItem.ToolID;
    }

    private void CreateGalleryItems()
    {
      // Items appear in the order they are added here; the group string (Topographic or Aviation)
      // sorts them into gallery sections.
      List<ProductionToolGalleryItem> galleryItems = new List<ProductionToolGalleryItem>();

      // meter reference guide tool
      if(LicenseUtil.IsLicensed(LicenseCode.TopographicMapping, LicenseCode.Defense))
      {
        galleryItems.Add(new ProductionToolGalleryItem(Resources.TMMeterReferenceGuide, "esri_layouts_newTLMMeterReferenceGuideTool", MeterReferenceGuide.ImageUriPath("TLM", false), "", Resources.Topographic));
        galleryItems.Add(new ProductionToolGalleryItem(Resources.ICMMeterReferenceGuide, "esri_layouts_newICMMeterReferenceGuideTool", MeterReferenceGuide.ImageUriPath("ICM", false), "", Resources.Topographic));
        galleryItems.Add(new ProductionToolGalleryItem(Resources.JOGMeterReferenceGuide, "esri_layouts_newJOGMeterReferenceGuideTool", MeterReferenceGuide.ImageUriPath("JOG", false), "", Resources.Topographic));
      }

      // This check differs from the block above: it lists ProductionMapping where that block lists
      // Defense, so the US National Grid guide can appear without the three guides above it.
      if(LicenseUtil.IsLicensed(LicenseCode.TopographicMapping, LicenseCode.ProductionMapping))
      {
        galleryItems.Add(new ProductionToolGalleryItem(TopographicRes.USNationalGridReferenceGuide, "esri_layouts_newUSNGMeterReferenceGuideTool", MeterReferenceGuide.ImageUriPath("USTOPO", false), "", Resources.Topographic));
      }

      // glossary reference table tool
      if(LicenseUtil.IsLicensed(LicenseCode.TopographicMapping, LicenseCode.ProductionMapping, LicenseCode.Defense))
      {
        galleryItems.Add(new ProductionToolGalleryItem(Resources.GlossaryTable, "esri_layouts_newGlossaryTableTool", GlossaryTable.ImageUriPath(false), "", Resources.Topographic));
      }

      if(LicenseUtil.IsLicensed(LicenseCode.TopographicMapping, LicenseCode.Defense))
      {
        galleryItems.Add(new ProductionToolGalleryItem(Resources.ElevationGuideBar, "esri_layouts_newElevationGuideBarTool", ElevationGuideBar.ImageUriPath(false), "", Resources.Topographic));
        galleryItems.Add(new ProductionToolGalleryItem(Resources.SlopeGuide, "esri_layouts_newSlopeGuideTool", SlopeGuide.ImageUriPath(false), "", Resources.Topographic));
        galleryItems.Add(new ProductionToolGalleryItem(Resources.ProductFeatureGuide, "esri_layouts_newProductFeatureGuideTool", ProductFeatureGuide.ImageUriPath(false), "", Resources.Topographic));
        galleryItems.Add(new ProductionToolGalleryItem(Resources.ProductGridStreetIndex, "esri_layouts_newProductGridStreetIndexTool", ProductGridStreetIndex.ImageUriPath(false), "", Resources.Topographic));
      }

      // Aviation tools sit behind their own pair of license codes and go into the Aviation group.
      if(LicenseUtil.IsLicensed(LicenseCode.airport, LicenseCode.aviationcharting))
      {
        galleryItems.Add(new ProductionToolGalleryItem(Resources.TerrainObstacleProfile, "esri_layouts_newProfileFrameTool", ProfileFrame.ImageUriPath(false), "", Resources.Aviation));
        galleryItems.Add(new ProductionToolGalleryItem(AviationRes.CruisingAltitudeDiagramVertical, "esri_layouts_newVerticalCruisingAltitudeDiagramTool", CruisingAltitudeDiagram.ImageUriPath("Vertical", false), "", Resources.Aviation));
        galleryItems.Add(new ProductionToolGalleryItem(AviationRes.CruisingAltitudeDiagramHorizontal, "esri_layouts_newHorizontalCruisingAltitudeDiagramTool", CruisingAltitudeDiagram.ImageUriPath("Horizontal", false), "", Resources.Aviation));
        galleryItems.Add(new ProductionToolGalleryItem(AviationRes.CruisingAltitudeDiagramQuadrantal, "esri_layouts_newQuadrantalCruisingAltitudeDiagramTool", CruisingAltitudeDiagram.ImageUriPath("Quadrantal", false), "", Resources.Aviation));
        galleryItems.Add(new ProductionToolGalleryItem(AviationRes.AviationVerticalScaleBar, "esri_layouts_newVerticalScaleBarTool", AviationVerticalScaleBar.ImageUriPath(false), "", Resources.Aviation));
      }


      // When nothing qualifies, the gallery keeps whatever items it already had.
      if((galleryItems == null) || (!galleryItems.Any()))
        return;

      // A null ItemCollection counts as empty. Existing items are replaced through CopyFrom, while
      // an empty gallery is filled by adding items one at a time.
      if(ItemCollection?.Any() ?? false)
      {
        CopyFrom(galleryItems);
      }
      else
      {
        foreach(var item in galleryItems)
        {
          this.Add(item);
        }
      }

    }
  }
}
