/*
 * Holds one indoors search category: a layer URI, service URLs, a filter, a suggestion template, a
 * list of search fields and the names of many attribute fields, each exposed as a property whose
 * setter goes through SetProperty. DeserializeJSON resets every indoors field with Clear and then
 * fills the fields from a JSON object, deriving the map service URL from the feature service URL.
 * GetDefaultCategoryInfo and GetCategoryInfo flatten this state into a
 * ServiceContracts.IndoorsCategoryInfo. GetCategoryInfo also passes the info through
 * GetIconHandles, which turns each missing icon into a GDI bitmap handle on the UI thread.
 * DeepCopy builds a separate category with cloned icons, copied handles and its own search field
 * list.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Windows;
using System.Diagnostics;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Id, Name, the three icons, their names and their handles are used here but not declared here,
  /// so they come from CategoryBase; this class adds only the indoors data.
  /// </summary>
  internal class IndoorsCategory : CategoryBase, IDisposable
  {
    /// <summary>
    /// Set by Dispose so that the finalizer skips Dispose for an object that was already disposed
    /// explicitly.
    /// </summary>
    private bool _disposed;
    /// <summary>
    /// Marks that no map service layer id is known. DeserializeJSON derives MapServiceLayerUrl only
    /// when the id differs from this value, and Clear resets the id to it.
    /// </summary>
    public const int MissingMapServiceLayerId = -1;
    private string _layerUri;
    private string _featureServiceLayerUrl;
    private string _mapServiceLayerUrl;
    /// <summary>
    /// Starts at the same value as MissingMapServiceLayerId, so a new category counts as having no
    /// layer id.
    /// </summary>
    private int _mapServiceLayerId = -1;
    private string _filterExpression;
    private string _suggestionTemplate;
    /// <summary>
    /// Created empty so that DeserializeJSON and Clear can add to it and clear it without a null
    /// check.
    /// </summary>
    private List<string> _searchFields = new List<string>();
    private string _uniqueIdFieldName;
    private string _displayFieldName;
    private string _subtitleFieldName;
    private string _facilityIdFieldName;
    private string _facilityNameFieldName;
    private string _levelIdFieldName;
    private string _levelNameFieldName;
    private string _levelNumberFieldName;
    private string _verticalOrderFieldName;
    private string _workOrderIdFieldName;
    private string _workOrderTitleFieldName;
    private string _workOrderPriorityFieldName;
    private string _workOrderStatusFieldName;
    private string _workOrderCreatedOnFieldName;
    private string _workOrderCreatedByFieldName;
    private string _workOrderAssignedToFieldName;
    private bool _disconnected;

    /// <summary>
    /// Runs only if Dispose was never called, and in that case base.Dispose executes on the
    /// finalizer thread.
    /// </summary>
    ~IndoorsCategory()
    {
      if (!_disposed)
        Dispose();
    }

    /// <summary>
    /// Releases base resources first and then marks the object disposed. The flag is not checked
    /// here, so each call reaches base.Dispose.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();

      _disposed = true;
    }

    #region Properties

    public string LayerUri
    {
      get => _layerUri;
      // Each setter passes SetProperty a lambda that names the property, so the stored value and
      // the change notification stay tied to that name; every property below follows the same
      // pattern.
      set => SetProperty(ref _layerUri, value, () => LayerUri);
    }

    public string FeatureServiceLayerUrl
    {
      get => _featureServiceLayerUrl;
      set => SetProperty(ref _featureServiceLayerUrl, value, () => FeatureServiceLayerUrl);
    }

    public string MapServiceLayerUrl
    {
      get => _mapServiceLayerUrl;
      set => SetProperty(ref _mapServiceLayerUrl, value, () => MapServiceLayerUrl);
    }

    public int MapServiceLayerId
    {
      get => _mapServiceLayerId;
      set => SetProperty(ref _mapServiceLayerId, value, () => MapServiceLayerId);
    }

    public string FilterExpression
    {
      get => _filterExpression;
      set => SetProperty(ref _filterExpression, value, () => FilterExpression);
    }

    public string SuggestionTemplate
    {
      get => _suggestionTemplate;
      set => SetProperty(ref _suggestionTemplate, value, () => SuggestionTemplate);
    }

    public List<string> SearchFields
    {
      get => _searchFields;
      // Only assigning a new list goes through SetProperty; SearchFields.Add and
      // SearchFields.Clear change the existing list in place and do not pass through this setter.
      set => SetProperty(ref _searchFields, value, () => SearchFields);
    }

    public string UniqueIdFieldName
    {
      get => _uniqueIdFieldName;
      set => SetProperty(ref _uniqueIdFieldName, value, () => UniqueIdFieldName);
    }

    public string DisplayFieldName
    {
      get => _displayFieldName;
      set => SetProperty(ref _displayFieldName, value, () => DisplayFieldName);
    }

    public string SubtitleFieldName
    {
      get => _subtitleFieldName;
      set => SetProperty(ref _subtitleFieldName, value, () => SubtitleFieldName);
    }

    public string FacilityIdFieldName
    {
      get => _facilityIdFieldName;
      set => SetProperty(ref _facilityIdFieldName, value, () => FacilityIdFieldName);
    }

    public string FacilityNameFieldName
    {
      get => _facilityNameFieldName;
      set => SetProperty(ref _facilityNameFieldName, value, () => FacilityNameFieldName);
    }

    public string LevelIdFieldName
    {
      get => _levelIdFieldName;
      set => SetProperty(ref _levelIdFieldName, value, () => LevelIdFieldName);
    }

    public string LevelNameFieldName
    {
      get => _levelNameFieldName;
      set => SetProperty(ref _levelNameFieldName, value, () => LevelNameFieldName);
    }

    public string LevelNumberFieldName
    {
      get => _levelNumberFieldName;
      set => SetProperty(ref _levelNumberFieldName, value, () => LevelNumberFieldName);
    }

    public string VerticalOrderFieldName
    {
      get => _verticalOrderFieldName;
      set => SetProperty(ref _verticalOrderFieldName, value, () => VerticalOrderFieldName);
    }

    public string WorkOrderIdFieldName
    {
      get => _workOrderIdFieldName;
      set => SetProperty(ref _workOrderIdFieldName, value, () => WorkOrderIdFieldName);
    }

    public string WorkOrderTitleFieldName
    {
      get => _workOrderTitleFieldName;
      set => SetProperty(ref _workOrderTitleFieldName, value, () => WorkOrderTitleFieldName);
    }

    public string WorkOrderPriorityFieldName
    {
      get => _workOrderPriorityFieldName;
      set => SetProperty(ref _workOrderPriorityFieldName, value, () => WorkOrderPriorityFieldName);
    }

    public string WorkOrderStatusFieldName
    {
      get => _workOrderStatusFieldName;
      set => SetProperty(ref _workOrderStatusFieldName, value, () => WorkOrderStatusFieldName);
    }

    public string WorkOrderCreatedOnFieldName
    {
      get => _workOrderCreatedOnFieldName;
      set => SetProperty(ref _workOrderCreatedOnFieldName, value, () => WorkOrderCreatedOnFieldName);
    }

    public string WorkOrderCreatedByFieldName
    {
      get => _workOrderCreatedByFieldName;
      set => SetProperty(ref _workOrderCreatedByFieldName, value, () => WorkOrderCreatedByFieldName);
    }

    public string WorkOrderAssignedToFieldName
    {
      get => _workOrderAssignedToFieldName;
      set => SetProperty(ref _workOrderAssignedToFieldName, value, () => WorkOrderAssignedToFieldName);
    }

    public bool Disconnected
    {
      get => _disconnected;
      set => SetProperty(ref _disconnected, value, () => Disconnected);
    }

    #endregion - Properties

    /// <summary>
    /// Constructs an IndoorsCategoryInfo for the ServiceProvider taking no icons.
    /// </summary>
    /// <returns></returns>
    public ServiceContracts.IndoorsCategoryInfo GetDefaultCategoryInfo()
    {
      // Icon names and handles are left at their defaults, so a receiver gets no images.
      // GetIconHandles is not called, so this version does not need the UI dispatcher. Every other
      // scalar property is copied as it is.
      var categoryInfo = new ServiceContracts.IndoorsCategoryInfo()
      {
        id = this.Id.ToString(),
        name = this.Name,
        // icons are null in this case.
        layerUri = this.LayerUri,
        featureServiceLayerUrl = FeatureServiceLayerUrl,
        mapServiceLayerUrl = MapServiceLayerUrl,
        mapServiceLayerId = MapServiceLayerId,
        filterExpression = FilterExpression,
        suggestionTemplate = SuggestionTemplate,
        uniqueIdFieldName = UniqueIdFieldName,
        displayFieldName = DisplayFieldName,
        subtitleFieldName = SubtitleFieldName,
        facilityIdFieldName = FacilityIdFieldName,
        facilityNameFieldName = FacilityNameFieldName,
        levelIdFieldName = LevelIdFieldName,
        levelNameFieldName = LevelNameFieldName,
        levelNumberFieldName = LevelNumberFieldName,
        verticalOrderFieldName = VerticalOrderFieldName,
        workOrderIdFieldName = WorkOrderIdFieldName,
        workOrderTitleFieldName = WorkOrderTitleFieldName,
        workOrderPriorityFieldName = WorkOrderPriorityFieldName,
        workOrderStatusFieldName = WorkOrderStatusFieldName,
        workOrderCreatedOnFieldName = WorkOrderCreatedOnFieldName,
        workOrderCreatedByFieldName = WorkOrderCreatedByFieldName,
        workOrderAssignedToFieldName = WorkOrderAssignedToFieldName,
        disconnected = Disconnected
      };

      // add search fields
      List<string> list = new List<string>();
      // Copying into a fresh array keeps the info from sharing storage with this category's list,
      // so later edits to SearchFields do not reach an info that was already handed out.
      foreach (var field in SearchFields)
      {
        list.Add(field);
      }
      categoryInfo.searchFields = list.ToArray();

      return categoryInfo;
    }

    /// <summary>
    /// Constructs an IndoorsCategoryInfo for the ServiceProvider with the icon handles.
    /// </summary>
    /// <returns></returns>
    public ServiceContracts.IndoorsCategoryInfo GetCategoryInfo()
    {
      // Starts from the handles the base class already holds; GetIconHandles then fills in any
      // handle that is still IntPtr.Zero.
      var categoryInfo = new ServiceContracts.IndoorsCategoryInfo()
      {
        id = this.Id.ToString(),
        name = this.Name,
        smallIconName = this.SmallIconName,
        hSmallIcon = this.HandleSmallIcon,
        mediumIconName = this.MediumIconName,
        hMediumIcon = this.HandleMediumIcon,
        largeIconName = this.LargeIconName,
        hLargeIcon = this.HandleLargeIcon,
        layerUri = this.LayerUri,
        featureServiceLayerUrl = FeatureServiceLayerUrl,
        mapServiceLayerUrl = MapServiceLayerUrl,
        mapServiceLayerId = MapServiceLayerId,
        filterExpression = FilterExpression,
        suggestionTemplate = SuggestionTemplate,
        uniqueIdFieldName = UniqueIdFieldName,
        displayFieldName = DisplayFieldName,
        subtitleFieldName = SubtitleFieldName,
        facilityIdFieldName = FacilityIdFieldName,
        facilityNameFieldName = FacilityNameFieldName,
        levelIdFieldName = LevelIdFieldName,
        levelNameFieldName = LevelNameFieldName,
        levelNumberFieldName = LevelNumberFieldName,
        verticalOrderFieldName = VerticalOrderFieldName,
        workOrderIdFieldName = WorkOrderIdFieldName,
        workOrderTitleFieldName = WorkOrderTitleFieldName,
        workOrderPriorityFieldName = WorkOrderPriorityFieldName,
        workOrderStatusFieldName = WorkOrderStatusFieldName,
        workOrderCreatedOnFieldName = WorkOrderCreatedOnFieldName,
        workOrderCreatedByFieldName = WorkOrderCreatedByFieldName,
        workOrderAssignedToFieldName = WorkOrderAssignedToFieldName,
        disconnected = Disconnected
      };

      // A new bitmap is made only for a zero handle. For example, with a stored small handle and
      // zero medium and large handles, two new HBITMAPs are created and the small handle passes
      // through unchanged.
      categoryInfo = GetIconHandles(categoryInfo);

      // add search fields
      List<string> list = new List<string>();
      foreach (var field in SearchFields)
      {
        list.Add(field);
      }
      categoryInfo.searchFields = list.ToArray();

      return categoryInfo;
    }

    /// <summary>
    /// Frees a GDI object. Here it releases only the bitmaps that GetIconHandles created when that
    /// method does not finish.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdi32.dll")]
    private static extern bool DeleteObject(IntPtr hObject);

    /// <summary>
    /// Get the GDI handles for each icon so ArcGIS Pro isn't marshalling arrays
    /// </summary>
    /// <param name="categoryInfo"></param>
    /// <returns></returns>
    private ServiceContracts.IndoorsCategoryInfo GetIconHandles(ServiceContracts.IndoorsCategoryInfo categoryInfo)
    {
      // The dispatcher lambda writes into this variable, and it is returned after the UI-thread
      // work has finished.
      ServiceContracts.IndoorsCategoryInfo categoryInfoWithHandle = categoryInfo;
      System.Drawing.Bitmap bmpLarge = null;
      IntPtr hLargeBitmap = IntPtr.Zero;
      System.Drawing.Bitmap bmpMedium = null;
      IntPtr hMediumBitmap = IntPtr.Zero;
      System.Drawing.Bitmap bmpSmall = null;
      IntPtr hSmallBitmap = IntPtr.Zero;
      // Stays false until the Invoke call returns, so the finally block can tell full success from
      // an exception partway through.
      bool handlesReturned = false;

      try
      {
        //NOTE: This must run on the UI thread.
        Application.Current.Dispatcher.Invoke(() =>
          {
            //Get the small icon handle.
            if (categoryInfoWithHandle.hSmallIcon == IntPtr.Zero)
            {
              // BitmapFromSource yields a System.Drawing.Bitmap, and GetHbitmap creates a separate
              // GDI bitmap with Transparent as its background colour. Because of that, the managed
              // Bitmap can be disposed in finally while the handle stays usable.
              bmpSmall = CreateCategoryWizardModel.BitmapFromSource(SmallIcon);
              hSmallBitmap = bmpSmall.GetHbitmap(System.Drawing.Color.Transparent);
              categoryInfoWithHandle.hSmallIcon = hSmallBitmap;
            }
            //Get the medium icon handle.
            if (categoryInfoWithHandle.hMediumIcon == IntPtr.Zero)
            {
              bmpMedium = CreateCategoryWizardModel.BitmapFromSource(MediumIcon);
              hMediumBitmap = bmpMedium.GetHbitmap(System.Drawing.Color.Transparent);
              categoryInfoWithHandle.hMediumIcon = hMediumBitmap;
            }

            //Get the large icon handle.
            if (categoryInfoWithHandle.hLargeIcon == IntPtr.Zero)
            {
              bmpLarge = CreateCategoryWizardModel.BitmapFromSource(LargeIcon);
              hLargeBitmap = bmpLarge.GetHbitmap(System.Drawing.Color.Transparent);
              categoryInfoWithHandle.hLargeIcon = hLargeBitmap;
            }
          });

        // Reached only after all three icon steps succeed, because Dispatcher.Invoke runs the
        // lambda synchronously and rethrows its exceptions here.
        handlesReturned = true;
        return categoryInfoWithHandle;
      }
      catch (System.Runtime.InteropServices.COMException ex)
      {
        // Both handlers write the full exception to Trace and throw a new exception with the same
        // message. Callers therefore see one exception type whether the failure came from COM or
        // elsewhere, and the original details appear only in the trace output.
        Trace.WriteLine(ex.ToString());
        throw new System.Exception("Failed to update category");
      }
      catch (System.Exception ex)
      {
        Trace.WriteLine(ex.ToString());
        throw new System.Exception("Failed to update category");
      }
      finally
      {
        // On success only the managed Bitmaps are disposed here, and the HBITMAPs handed out above
        // stay valid.
        if (!handlesReturned)
        {
          // Deletes only handles created in this call. A handle that was already set on the info
          // was never assigned to these locals, so it is left alone.
          if (hLargeBitmap != IntPtr.Zero)
            DeleteObject(hLargeBitmap);
          if (hMediumBitmap != IntPtr.Zero)
            DeleteObject(hMediumBitmap);
          if (hSmallBitmap != IntPtr.Zero)
            DeleteObject(hSmallBitmap);
        }

        // Runs on both the success and the failure path, because the managed Bitmaps are needed
        // only to produce the handles.
        if (bmpLarge != null)
          bmpLarge.Dispose();

        if (bmpMedium != null)
          bmpMedium.Dispose();

        if (bmpSmall != null)
          bmpSmall.Dispose();
      }
    }

    /// <summary>
    /// Deserializes category properties.
    /// </summary>
    /// <param name="categoryJson">The complete JSON string.</param>
    public override bool DeserializeJSON(string categoryJson)
    {
      // Clear runs before the base parse, so a failed or partial parse never leaves indoors values
      // from an earlier load in place.
      Clear();
      // If the base returns false, the method stops here and the indoors fields keep their cleared
      // values.
      if (!base.DeserializeJSON(categoryJson))
        return false;

      // Create IndoorsCategory specific properties from jObject
      var jObject = JObject.Parse(categoryJson);

      // layerUri, searchFields and suggestionTemplate are required, and a missing one returns
      // false. Properties assigned before that point keep their new values. Every other key is
      // optional and keeps its cleared value when absent.
      if (jObject.TryGetValue("layerUri", out JToken jtoken))
        LayerUri = jtoken.ToString();
      else
        return false;

      if (jObject.TryGetValue("featureServiceLayerUrl", out jtoken))
        FeatureServiceLayerUrl = jtoken.ToString();

      // Without this key, the id stays at MissingMapServiceLayerId from Clear.
      if (jObject.TryGetValue("mapServiceLayerId", out jtoken))
        MapServiceLayerId = jtoken.ToInt();

      // Needs both values read above, so it must stay after them. The map service URL is never
      // read from the JSON; it is the feature service URL with its last path segment removed, so
      // "svc/FeatureServer/3" gives "svc/FeatureServer". If the URL has no "/", or the id is
      // missing or equals MissingMapServiceLayerId, MapServiceLayerUrl stays empty.
      if (!string.IsNullOrEmpty(FeatureServiceLayerUrl) && MapServiceLayerId != MissingMapServiceLayerId)
      {
        int lastDelimIdx = FeatureServiceLayerUrl.LastIndexOf("/");
        if (lastDelimIdx != -1)
          MapServiceLayerUrl = FeatureServiceLayerUrl.Substring(0, lastDelimIdx);
      }

      if (jObject.TryGetValue("filterExpression", out jtoken))
        FilterExpression = jtoken.ToString();

      if (jObject.TryGetValue("searchFields", out jtoken))
      {
        // The token is cast directly to JArray. Each element's ToString text is appended to the
        // list that Clear emptied, so duplicates in the JSON are kept.
        var searchFields = (JArray)jtoken;

        if (searchFields != null)
        {
          foreach (var field in searchFields)
          {
            SearchFields.Add(field.ToString());
          }
        }
      }
      else
        return false;

      if (jObject.TryGetValue("suggestionTemplate", out jtoken))
        SuggestionTemplate = jtoken.ToString();
      else
        return false;

      if (jObject.TryGetValue("uniqueIdFieldName", out jtoken))
        UniqueIdFieldName = jtoken.ToString();

      if (jObject.TryGetValue("displayFieldName", out jtoken))
        DisplayFieldName = jtoken.ToString();

      if (jObject.TryGetValue("subtitleFieldName", out jtoken))
        SubtitleFieldName = jtoken.ToString();

      if (jObject.TryGetValue("facilityIdFieldName", out jtoken))
        FacilityIdFieldName = jtoken.ToString();

      if (jObject.TryGetValue("facilityNameFieldName", out jtoken))
        FacilityNameFieldName = jtoken.ToString();

      if (jObject.TryGetValue("levelIdFieldName", out jtoken))
        LevelIdFieldName = jtoken.ToString();

      if (jObject.TryGetValue("levelNameFieldName", out jtoken))
        LevelNameFieldName = jtoken.ToString();

      if (jObject.TryGetValue("levelNumberFieldName", out jtoken))
        LevelNumberFieldName = jtoken.ToString();

      if (jObject.TryGetValue("verticalOrderFieldName", out jtoken))
        VerticalOrderFieldName = jtoken.ToString();

      if (jObject.TryGetValue("workOrderIdFieldName", out jtoken))
        WorkOrderIdFieldName = jtoken.ToString();

      if (jObject.TryGetValue("workOrderTitleFieldName", out jtoken))
        WorkOrderTitleFieldName = jtoken.ToString();

      if (jObject.TryGetValue("workOrderPriorityFieldName", out jtoken))
        WorkOrderPriorityFieldName = jtoken.ToString();

      if (jObject.TryGetValue("workOrderStatusFieldName", out jtoken))
        WorkOrderStatusFieldName = jtoken.ToString();

      if (jObject.TryGetValue("workOrderCreatedOnFieldName", out jtoken))
        WorkOrderCreatedOnFieldName = jtoken.ToString();

      if (jObject.TryGetValue("workOrderCreatedByFieldName", out jtoken))
        WorkOrderCreatedByFieldName = jtoken.ToString();

      if (jObject.TryGetValue("workOrderAssignedToFieldName", out jtoken))
        WorkOrderAssignedToFieldName = jtoken.ToString();

      // ToObject<bool> converts the token through Newtonsoft's serializer. Without the key,
      // Disconnected stays false from Clear.
      if (jObject.TryGetValue("disconnected", out jtoken))
        Disconnected = jtoken.ToObject<bool>();

      return true;
    }

    /// <summary>
    /// Performs a deep copy of original and returns the copy. The original
    /// will not be modified in any way.
    /// </summary>
    /// <param name="original">Original IndoorsCategory.</param>
    /// <returns>Copy of the original IndoorsCategory.</returns>
    public static IndoorsCategory DeepCopy(ref IndoorsCategory original)
    {
      // The original is passed by ref but never reassigned or changed. The icon images are cloned,
      // and each icon handle is duplicated, so each category holds its own GDI handles.
      var newCategory = new IndoorsCategory() // Copy base class properties first.
      {
        Id = original.Id,
        Name = original.Name,
        SmallIconName = original.SmallIconName,
        HandleSmallIcon = CopyHandle(original.HandleSmallIcon),
        SmallIcon = original.SmallIcon == null ? null : original.SmallIcon.Clone(),
        MediumIconName = original.MediumIconName,
        HandleMediumIcon = CopyHandle(original.HandleMediumIcon),
        MediumIcon = original.MediumIcon == null ? null : original.MediumIcon.Clone(),
        LargeIconName = original.LargeIconName,
        HandleLargeIcon = CopyHandle(original.HandleLargeIcon),
        LargeIcon = original.LargeIcon == null ? null : original.LargeIcon.Clone(),
        // Indoors Category properties.
        LayerUri = original.LayerUri,
        FeatureServiceLayerUrl = original.FeatureServiceLayerUrl,
        MapServiceLayerUrl = original.MapServiceLayerUrl,
        MapServiceLayerId = original.MapServiceLayerId,
        FilterExpression = original.FilterExpression,
        SuggestionTemplate = original.SuggestionTemplate,
        UniqueIdFieldName = original.UniqueIdFieldName,
        DisplayFieldName = original.DisplayFieldName,
        SubtitleFieldName = original.SubtitleFieldName,
        FacilityIdFieldName = original.FacilityIdFieldName,
        FacilityNameFieldName = original.FacilityNameFieldName,
        LevelIdFieldName = original.LevelIdFieldName,
        LevelNameFieldName = original.LevelNameFieldName,
        LevelNumberFieldName = original.LevelNumberFieldName,
        VerticalOrderFieldName = original.VerticalOrderFieldName,
        WorkOrderIdFieldName = original.WorkOrderIdFieldName,
        WorkOrderTitleFieldName = original.WorkOrderTitleFieldName,
        WorkOrderPriorityFieldName = original.WorkOrderPriorityFieldName,
        WorkOrderStatusFieldName = original.WorkOrderStatusFieldName,
        WorkOrderCreatedOnFieldName = original.WorkOrderCreatedOnFieldName,
        WorkOrderCreatedByFieldName = original.WorkOrderCreatedByFieldName,
        WorkOrderAssignedToFieldName = original.WorkOrderAssignedToFieldName,
        Disconnected = original.Disconnected
      };

      // Assigning a new list means the copy and the original never share a list object. The
      // strings themselves are immutable, so copying their references is enough.
      newCategory.SearchFields = new List<string>();
      // A null or empty source list leaves the copy with an empty list rather than null.
      if (original.SearchFields != null && original.SearchFields.Count > 0)
      {
        foreach (string fieldName in original.SearchFields)
        {
          newCategory.SearchFields.Add(fieldName);
        }
      }

      return newCategory;
    }

    /// <summary>
    /// Resets every indoors property: strings become string.Empty rather than null, the layer id
    /// becomes MissingMapServiceLayerId and Disconnected becomes false. Each assignment goes
    /// through its property setter, so the reset follows the same path as any other change.
    /// </summary>
    private void Clear()
    {
      LayerUri = string.Empty;
      FeatureServiceLayerUrl = string.Empty;
      MapServiceLayerUrl = string.Empty;
      MapServiceLayerId = MissingMapServiceLayerId;
      FilterExpression = string.Empty;
      SuggestionTemplate = string.Empty;
      // The list is emptied in place rather than replaced, so any other holder of the same list
      // instance also sees it empty.
      SearchFields.Clear();
      UniqueIdFieldName = string.Empty;
      DisplayFieldName = string.Empty;
      SubtitleFieldName = string.Empty;
      FacilityIdFieldName = string.Empty;
      FacilityNameFieldName = string.Empty;
      LevelIdFieldName = string.Empty;
      LevelNameFieldName = string.Empty;
      LevelNumberFieldName = string.Empty;
      VerticalOrderFieldName = string.Empty;
      WorkOrderIdFieldName = string.Empty;
      WorkOrderTitleFieldName = string.Empty;
      WorkOrderPriorityFieldName = string.Empty;
      WorkOrderStatusFieldName = string.Empty;
      WorkOrderCreatedOnFieldName = string.Empty;
      WorkOrderCreatedByFieldName = string.Empty;
      WorkOrderAssignedToFieldName = string.Empty;
      Disconnected = false;
    }
  }
}
