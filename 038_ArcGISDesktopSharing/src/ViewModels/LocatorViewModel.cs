/*
 * Fills a ribbon gallery with the project's locators that pass a set of sharing checks, and opens
 * the sharing pane for the one the user clicks. Opening the drop-down clears the gallery and
 * rebuilds it through InitAsync, which sorts the project's locators by name, tests each with
 * IsValidForSharing and wraps each one that passes in a LocatorItem. A generation counter, shared
 * across calls, makes an older rebuild stop adding items once a newer one has started. Clicking an
 * item passes its path to SharingUtilities.OpenSharingPane with the locator sharing type.
 * LocatorItem exposes the locator's name, path, group and type-dependent icons for binding.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing.ViewModels
{
  /// <summary>
  /// Model to contain locator item
  /// </summary>
  internal class LocatorItem : PropertyChangedBase
  {
    private ImageSource _image = null;
    private string _path = string.Empty;
    private string _name = string.Empty;
    private string _typeId = string.Empty;
    /// <summary>
    /// Every item starts in the resource-defined "locators in project" group unless Group is set
    /// later.
    /// </summary>
    private string _group = Resources.LocatorsInProject;

    /// <summary>
    /// The name backs Text, Name, CaptionName, Tooltip and ToolTipHeader; the path backs Path and
    /// ToolTipDescription.
    /// </summary>
    public LocatorItem(string path, string name, string typeId)
    {
      this._path = path;
      this._name = name;
      this._typeId = typeId;
    }
    public string Text 
    {
        get
        {
            return _name;
        }
        set
        {
            SetProperty(ref _name, value, () => Text);
        }

    }
    public ImageSource IconLarge
    {
        get
        {
            string key = "GeocodeAddressLocator16";
            // The comparison ignores case, so composite locators get the 32-pixel resource key and
            // all others the 16-pixel key; the "as" cast yields null if the resource is absent or
            // is not an ImageSource.
            if (string.Compare(_typeId, "locator_general_composite", true) == 0)
            {
                key = "GeocodeAddressLocator32";
            }
            return Application.Current.Resources[key] as ImageSource;
        }
        set
        {
            SetProperty(ref _image, value, () => Image);
        }
    }
    public string Tooltip
    {
        get
        {
            return _name;
        }
    }
    public ImageSource Image
    {
        get
        {
            string key = "GeocodeAddressLocator16";
            if (string.Compare(_typeId, "locator_general_composite", true) == 0)
            {
                key = "GeocodeAddressLocator16";
            }
            return Application.Current.Resources[key] as ImageSource;
        }
        set
        {
            SetProperty(ref _image, value, () => Image);
        }
    }
    public string Group
    {
      get
      {
        return _group;
      }
      set
      {
        SetProperty(ref _group, value, () => Group);
      }
    }
    public string ToolTipHeader
    {
      get
      {
        return _name;
      }
    }
    public string ToolTipDescription
    {
      get
      {
        return _path;
      }
    }

    public string CaptionName
    {
      get
      {
        return _name;
      }
      set
      {
        SetProperty(ref _name, value, () => Name);
      }
    }

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        SetProperty(ref _name, value, () => Name);
      }
    }
    public string Path
    {
      get
      {
        return _path;
      }
    }
    public ImageSource SmallImage
    {
      get
      {
        string key = "GeocodeAddressLocator16";
        // For composite locators the small image uses the "add" variant of the icon resource.
        if (string.Compare(_typeId, "locator_general_composite", true) == 0)
        {
          key = "GeocodeAddressLocatorAdd16";
        }
        return Application.Current.Resources[key] as ImageSource;
      }
    }

  }

  /// <summary>
  /// Locator Gallery
  /// </summary>
  internal class LocatorGalleryViewModel : Gallery
  {
    /// <summary>
    /// Counts InitAsync calls so that a rebuild can tell whether a newer one has begun while it was
    /// awaiting.
    /// </summary>
    private int _initGeneration = 0;
    protected override async void OnDropDownOpened()
    {
      // The base handler runs before the gallery is rebuilt.
      base.OnDropDownOpened();
      await this.InitAsync();
    }
    /// <summary>
    /// Called when [click] gallery item.
    /// </summary>
    /// <param name="item">The gallery item that was clicked.</param>
    protected override async void OnClick(object item)
    {
      await this.ApplyAsync(item);
    }

    public async Task ApplyAsync(object item)
    {
      // Clicks on anything other than a LocatorItem are ignored.
      LocatorItem selectedItem = item as LocatorItem;
      if (selectedItem == null)
        return;

      string path = selectedItem.Path;

      await ArcGIS.Desktop.Sharing.SharingUtilities.OpenSharingPane(SharingType.Locators, path);

    }
    private async Task<bool> IsValidForSharing(ArcGIS.Desktop.Catalog.LocatorsConnectionProjectItem loc)
    {
      // is valid for sharing if:
      //1. It has a Valid = true, error description == "" in the properties
      //2. not an internet locator
      //3. is a locator_general_composite, or locator_eagle
      //4. path isn't an http, if entered manually into the db
      bool retValue = false;
      if (!loc.IsInvalid)
      {
        IItemInternal itemInternal = loc as IItemInternal;
        if (itemInternal != null)
        {
          // A null property XML rejects the locator, while an empty string skips the property
          // checks and goes on to the path and type checks.
          string xmlContent = itemInternal.PropertiesXml;
          if (xmlContent == null)
            return retValue;
          if (xmlContent.Length != 0)
          {
            // The XML has its namespace version changed by LocatorConfiguration before
            // deserialization, which runs on the QueuedTask thread.
            PropertySet propertySet = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run<PropertySet>(() =>
            { return XmlUtil.DeserializeXMLEx<PropertySet>(LocatorConfiguration.changeNSVersion(xmlContent), false); });
            if (propertySet == null)
              return retValue;
            foreach (PropertySetProperty property in propertySet.PropertyArray)
            {
              if (property.Key == "ISVALID")
              {
                if (!(bool)property.Value)
                  return retValue;
              }
              else if (property.Key == "ERROR_DESCRIPTION")
              {
                // Any non-empty error description rejects the locator, even if ISVALID is true.
                if (!string.IsNullOrEmpty(property.Value.ToString()))
                {
                  return retValue;
                }
              }
            }
          }
        }

        if (!string.IsNullOrEmpty(loc.Path))
        {
          // Locators whose path starts with "http:" or "https:" are rejected.
          if (loc.Path.StartsWith("http:") || loc.Path.StartsWith("https:"))
          {
            return retValue;
          }
        }

        string typeId = string.Empty;
        // If reading TypeID throws, typeId stays empty, which matches neither accepted type, so
        // the locator is rejected.
        try
        {
          typeId = loc.TypeID;
        }
        catch { }
        if (string.Compare(typeId, "locator_general_composite", true) == 0
            || string.Compare(typeId, "locator_eagle", true) == 0)
        {
          retValue = true;
        }
      }
      return retValue;

    }


    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public async Task InitAsync()
    {
      // The gallery is emptied before the generation is taken, so a newer call always starts from
      // an empty list.
      base.Clear();
      // For example, if the drop-down opens twice quickly, the first call takes generation 1 and
      // the second takes 2; when the first resumes after an await it sees 1 != 2 and stops adding.
      int generation = ++_initGeneration;
      Project proj = Project.Current;

      // only add locator from the locator container in project. 
      if (proj != null && ItemCacheFactory.Current.ExistsProjectItemContainer("LocatorsConnection"))
      {
        // Locators are listed in ascending order of name.
        IOrderedEnumerable<ArcGIS.Desktop.Catalog.LocatorsConnectionProjectItem> sortedLocators = proj.GetLocators().OrderBy(it => it.Name);
        foreach (ArcGIS.Desktop.Catalog.LocatorsConnectionProjectItem loc in sortedLocators)
        {
          if (await IsValidForSharing(loc))
          {
            string typeId = string.Empty;
            try
            {
              typeId = loc.TypeID;
            }
            catch { }
            // Checked after the awaited validity test and just before adding, because that await
            // is where a newer call can start.
            if (generation != _initGeneration)
              return;
            base.Add(new LocatorItem(loc.Path, loc.Name, typeId));
          }
        }
      }
    }
  }
}
