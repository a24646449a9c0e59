/*
 * Builds the ribbon gallery of topographic and aviation map surrounds, plus the buttons that
 * insert them into the active layout view. The gallery loads a fixed list of items once, at
 * construction. Each item is tagged with an element type, a subtype string and license codes, and
 * the gallery collects the union of those codes to enable itself. Each time the drop-down opens,
 * the visible items are rebuilt from that list, keeping only licensed ones. A click picks a button
 * class by element type and calls its static CreateAsync, which finds the default map frame,
 * builds the CIM element through ElementFactory and inserts it.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using Gallery = ArcGIS.Desktop.Framework.Contracts.Gallery;
using GalleryItem = ArcGIS.Desktop.Framework.Contracts.GalleryItem;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.Internal.CIM;
using Button = ArcGIS.Desktop.Framework.Contracts.Button;
using ArcGIS.Core.CIM;

using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  /// <summary>
  /// Carries what a click needs to create an element. ElementType chooses the creator, and SubType
  /// is passed on to it, as with the meter reference guide product codes.
  /// </summary>
  internal class MapSurroundGalleryItem : GalleryItem
  {
    internal MapSurroundGalleryItem(string text, object imagePath, string toolTip, string group,
          ServiceContracts.LayoutElementType elemType, string elemSubType, Utilities.LicenseCode[] licenseCodes = null) : base(text, imagePath, toolTip, group)
    {
      ElementType = elemType;
      _licenseCodes = licenseCodes;
      SubType = elemSubType;
    }

    /// <summary>
    /// Single-code form. It chains to the main constructor with null, then replaces the codes with
    /// a one-element array.
    /// </summary>
    internal MapSurroundGalleryItem(string text, object imagePath, string toolTip, string group,
        ServiceContracts.LayoutElementType elemType, string elemSubType, Utilities.LicenseCode licenseCode) :
               this(text, imagePath, toolTip, group, elemType, elemSubType, null)
    {
      _licenseCodes = new Utilities.LicenseCode[] { licenseCode };
    }

    internal ServiceContracts.LayoutElementType ElementType { get; private set; }

    internal String SubType { get; private set; }

    /// <summary>
    /// Evaluated on every read rather than cached. CreateGalleryItems reads it each time the
    /// drop-down opens.
    /// </summary>
    internal bool IsLicensed
    {
      get { return LicenseUtil.IsLicensed(_licenseCodes);  }
    }

    internal Utilities.LicenseCode[] LicenseCodes
    {
      get
      {
        return _licenseCodes;
      }
    }

    private Utilities.LicenseCode[] _licenseCodes;
  }

  internal class MapSurroundGalleryViewModel : Gallery
  {
    internal MapSurroundGalleryViewModel()
    {
      AlwaysFireOnClick = true;
      // The item list and license codes are built here because OnUpdate and the drop-down both
      // read them.
      LoadMapSurrounds();
      
    }

		protected override void OnDropDownOpened()
		{
			// Call the base class function to ensure correct behaviour of the Gallery
			base.OnDropDownOpened();

      // If you want images in the gallery, the call to CreateGalleryItems has to happen here.  If you do it
      // when the gallery is loaded, images won't be loaded in the gallery.
      CreateGalleryItems();

      // check for failure to load items
      if (ItemCollection == null || ItemCollection.Count == 0)
      {
        // Shows a message instead of an empty list, for example when none of the six items is
        // licensed.
        HasFailedToLoadItems = true;
        LoadingMessage = Properties.Resources.MapSurroundsMissing;
      }
    }

    protected override void OnUpdate()
    {
      // Enabled state comes from the codes gathered across all items in LoadMapSurrounds, not from
      // any single item.
      Enabled = LicenseUtil.IsLicensed(_licenseCodes);
    }

    protected override void OnClick(GalleryItem item)
    {
      var mapSurroundGalleryItem = item as MapSurroundGalleryItem;
      if (mapSurroundGalleryItem == null)
        return;

      // Each item has exactly one ElementType, so at most one of these three independent checks
      // creates an element.
      if (mapSurroundGalleryItem.ElementType == ServiceContracts.LayoutElementType.MeterReferenceGuide)
      {
        // A subtype such as "JOG" goes to CreateAsync, which maps it to the matching
        // MapProductSpecType.
        NewMeterReferenceGuideButton.CreateAsync(mapSurroundGalleryItem.SubType);
      }
      if (mapSurroundGalleryItem.ElementType == ServiceContracts.LayoutElementType.ElevationGuideBar)
      {
        NewTMElevationGuideBarButton.CreateAsync();
      }
      if (mapSurroundGalleryItem.ElementType == ServiceContracts.LayoutElementType.TerrainObstacleProfile)
      {
        ArcGIS.Desktop.Layouts.Ribbon.NewTerrainObstacleProfileButton.CreateAsync();
      }
    }

    private void LoadMapSurrounds()
    {
      _mapSurrounds = new System.Collections.Generic.List<MapSurroundGalleryItem>();

			string meterReferenceGuideGroup = Properties.Resources.Topographic;
			_mapSurrounds.Add(new MapSurroundGalleryItem(
			Properties.Resources.TMMeterReferenceGuide, MeterReferenceGuide.ImageUriPath("TLM"), "", meterReferenceGuideGroup,
			ServiceContracts.LayoutElementType.MeterReferenceGuide, "TLM", LicenseCode.Defense));
      _mapSurrounds.Add(new MapSurroundGalleryItem(
      Properties.Resources.ICMMeterReferenceGuide, MeterReferenceGuide.ImageUriPath("ICM"), "", meterReferenceGuideGroup,
      ServiceContracts.LayoutElementType.MeterReferenceGuide, "ICM", LicenseCode.Defense));
      _mapSurrounds.Add(new MapSurroundGalleryItem(
      Properties.Resources.JOGMeterReferenceGuide, MeterReferenceGuide.ImageUriPath("JOG"), "", meterReferenceGuideGroup,
      ServiceContracts.LayoutElementType.MeterReferenceGuide, "JOG", LicenseCode.Defense));

      _mapSurrounds.Add(new MapSurroundGalleryItem(
      ArcGIS.Desktop.Layouts.Topographic.LocalResources.TopographicRes.USNationalGridReferenceGuide, MeterReferenceGuide.ImageUriPath("USTOPO"), "", Properties.Resources.Topographic,
      ServiceContracts.LayoutElementType.MeterReferenceGuide, "USTOPO", LicenseCode.ProductionMapping));

      string aviationGroup = Properties.Resources.Aviation;
      _mapSurrounds.Add(new MapSurroundGalleryItem(
      Properties.Resources.ElevationGuideBar, ElevationGuideBar.ImageUriPath(false), "", Properties.Resources.Topographic,
      ServiceContracts.LayoutElementType.ElevationGuideBar, "Elevation Guide Bar",
      LicenseCode.Defense));
      _mapSurrounds.Add(new MapSurroundGalleryItem(
      Properties.Resources.TerrainObstacleProfile, ProfileFrame.ImageUriPath(false), "", aviationGroup,
      ServiceContracts.LayoutElementType.TerrainObstacleProfile, "Terrain and Obstacle Profile",
      LicenseCode.airport));

      // record all the license codes
      System.Collections.Generic.HashSet<LicenseCode> licenseCodes = new System.Collections.Generic.HashSet<LicenseCode>();
      // Builds the union over all items, and the set drops duplicates. The six items yield three
      // codes: Defense from four items, plus ProductionMapping and airport.
      foreach (var mgi in _mapSurrounds)
      {
        // Items built without codes add nothing instead of throwing.
        foreach (var lc in mgi.LicenseCodes ?? Enumerable.Empty<LicenseCode>())
          licenseCodes.Add(lc);
      }

      _licenseCodes = licenseCodes.ToArray();
  }

  // we only see Gallery items for the ones we actually have a license for
  private void CreateGalleryItems()
    {
      // Clearing first stops repeated drop-down openings from adding the same items twice.
      Clear();

			// Loop through and create individual gallery items
			foreach (var mapSurroundGalleryItem in _mapSurrounds)
			{
        if (mapSurroundGalleryItem.IsLicensed) // only add what we are licensed for
				  Add(mapSurroundGalleryItem);
			}
    }
    private System.Collections.Generic.List<MapSurroundGalleryItem> _mapSurrounds;

    private LicenseCode[] _licenseCodes;
  }


internal class NewMeterReferenceGuideButton : Button
  {
    public NewMeterReferenceGuideButton()
    {
    }

		protected override async void OnClick()
		{
			await CreateAsync();
		}

    /// <summary>
    /// The button's own click passes an empty subtype, which falls to the default case and gives a
    /// TLM guide.
    /// </summary>
    public static async Task CreateAsync(String elemSubType = "")
    {
      var layoutView = LayoutsModule.ActiveLayoutView;
      if (layoutView == null)
        return;

      ArcGIS.Core.CIM.MapProductSpecType specType;
      switch (elemSubType)
      {
        case "TLM":
          specType = MapProductSpecType.TLM;
          break;
        case "ICM":
          specType = MapProductSpecType.ICM;
          break;
        case "JOG":
          specType = MapProductSpecType.JOG;
          break;
        case "USTOPO":
          specType = MapProductSpecType.USTOPO;
          break;
        default:
          specType = MapProductSpecType.TLM;
          break;
      }

      // set the MR to the correct product type
      await SetDefaultMeterReferenceStyle(specType);

      // get the name of the default map frame
      string mapFrameName = layoutView.DefaultMapFrame != null ? layoutView.DefaultMapFrame.Name : String.Empty;

      // Creation can return null, in which case nothing is inserted.
      CIMMeterReferenceGuide mr = await ElementFactory.CreateMeterReferenceGuideAsync(layoutView, mapFrameName, null, specType);
      if (mr != null)
        await ElementFactory.InsertElement(layoutView, mr);
    }

		/// <summary>
		/// Round-trips the stored default style XML on the QueuedTask. It deserializes the style,
		/// sets ProductSpecification and serializes it back, so the stored default keeps the last
		/// product type chosen. A null result from deserialization leaves the default untouched.
		/// </summary>
		public static async Task SetDefaultMeterReferenceStyle(MapProductSpecType type)
		{
			CIMMeterReferenceGuide cimMeterRef =
				await QueuedTask.Run(() => (CIMMeterReferenceGuide)XmlUtil.DeserializeCIMObject(LayoutsModule.InsertDefaults.DefaultMeterReferenceGuideStyleXml));
			
      // change the spec
      var meterRefStyle = cimMeterRef;

      // set the specification
      if (meterRefStyle != null)
      {
        meterRefStyle.ProductSpecification = type;

        await QueuedTask.Run(() => LayoutsModule.InsertDefaults.DefaultMeterReferenceGuideStyleXml = XmlUtil.SerializeCartoXObject(meterRefStyle));
      }

    }
  }

	/// <summary>
	/// Follows the same create-then-insert path as the other buttons, building a north arrow tied
	/// to the default map frame's name.
	/// </summary>
	internal class NewTopoNorthArrowButton : Button
	{
		public NewTopoNorthArrowButton()
		{
		}

		protected override async void OnClick()
		{
      await CreateAsync();
    }

    public static async System.Threading.Tasks.Task CreateAsync()
    {
      var layoutView = LayoutsModule.ActiveLayoutView;
      if ( layoutView == null)
			  return;

      // get the name of the default map frame
      string mapFrameName = layoutView.DefaultMapFrame != null ? layoutView.DefaultMapFrame.Name : String.Empty;

      var nt = await ElementFactory.CreateTopoNorthArrowAsync(layoutView, mapFrameName);

      if (nt!=null)
        await ElementFactory.InsertElement(layoutView, nt);
    }
	}

  internal class NewTMElevationGuideBarButton : Button
  {
    public NewTMElevationGuideBarButton()
    {
    }

    protected override async void OnClick()
    {
      await CreateAsync();
    }

    public static async System.Threading.Tasks.Task CreateAsync()
    {
      var layoutView = LayoutsModule.ActiveLayoutView;
      if (layoutView == null)
        return;

      // get the name of the default map frame
      string mapFrameName = layoutView.DefaultMapFrame != null ? layoutView.DefaultMapFrame.Name : String.Empty;

      // An empty name is passed when the view has no default map frame, and nothing is inserted if
      // creation returns null.
      var egb = await ElementFactory.CreateTMElevationGuideBarAsync(layoutView, mapFrameName);

      if (egb != null)
        await ElementFactory.InsertElement(layoutView, egb);
    }
  }
}
