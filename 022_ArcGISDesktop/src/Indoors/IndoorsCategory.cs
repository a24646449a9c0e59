using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;

namespace ArcGIS.Desktop.Indoors
{
    /// <summary>
    /// Category Class.
    /// </summary>
    internal class IndoorsCategory : CategoryBase, IDisposable
    {
        #region Properties

        private bool _disposed = false;

        /// <summary> The layer URI. </summary>
        private string _layerUri;

        /// <summary> The feature service URL. </summary>
        private string _featureServiceLayerUrl;

        /// <summary> Definition Query. </summary>
        private string _filterExpression;

        /// <summary> The Suggestion Template. </summary>
        private string _suggestionTemplate;

        /// <summary>
        /// List of Search Fields
        /// </summary>
        private List<string> _searchFields = new List<string>();

        /// <summary> The unique identifier field name. </summary>
        private string _uniqueIdFieldName;

        /// <summary> The display field name. </summary>
        private string _displayFieldName;

        /// <summary> The subtitle field name. </summary>
        private string _subtitleFieldName;

        /// <summary> The facility identifier field name. </summary>
        private string _facilityIdFieldName;

        /// <summary> The facility name field name. </summary>
        private string _facilityNameFieldName;

        /// <summary> The level identifier field name. </summary>
        private string _levelIdFieldName;

        /// <summary> The name of the level name field. </summary>
        private string _levelNameFieldName;

        /// <summary> The level number field name. </summary>
        private string _levelNumberFieldName;

        /// <summary> The vertical order field name. </summary>
        private string _verticalOrderFieldName;

        /// <summary> The Work Order Id field name. </summary>
        private string _workOrderIdFieldName;

        /// <summary> The Work Order Title field name. </summary>
        private string _workOrderTitleFieldName;

        /// <summary> The Work Order Priority field name. </summary>
        private string _workOrderPriorityFieldName;

        /// <summary> The Work Order Status field name. </summary>
        private string _workOrderStatusFieldName;

        /// <summary> The Work Order CreatedOn field name. </summary>
        private string _workOrderCreatedOnFieldName;

        /// <summary> The Work Order CreatedBy field name. </summary>
        private string _workOrderCreatedByFieldName;

        /// <summary> The Work Order AssignedTo field name. </summary>
        private string _workOrderAssignedToFieldName;

        /// <summary> Is disconnected </summary>
        private bool _disconnected;

        #endregion Properties

        #region Event Handling

        /// <summary>
        /// Finalizer of IndoorsCategory.
        /// </summary>
        ~IndoorsCategory()
        {
            // The flag stops the finalizer from running Dispose a second time after an explicit
            // Dispose call.
            if (!_disposed)
            {
                this.Dispose();
            }
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public override void Dispose()
        {
            // The base class releases its part first. The object is marked disposed only after
            // that call returns, so if base.Dispose throws, the flag stays false.
            base.Dispose();
            _disposed = true;
        }

        #endregion

        /// <summary>
        /// Gets or sets the layer URI.
        /// </summary>
        /// <value>
        /// The layer URI.
        /// </value>
        public string LayerUri
        {
            get { return _layerUri; }
            set { SetProperty(ref _layerUri, value, () => LayerUri); }
        }

        /// <summary>
        /// Gets or sets the layer feature service URL.
        /// </summary>
        /// <value>
        /// The layer feature service URL.
        /// </value>
        public string FeatureServiceLayerUrl
        {
            get { return _featureServiceLayerUrl; }
            set { SetProperty(ref _featureServiceLayerUrl, value, () => FeatureServiceLayerUrl); }
        }

        /// <summary>
        /// Gets or sets the layer definition query
        /// </summary>
        /// <value>
        /// The layer definition query string
        /// </value>
        public string FilterExpression
        {
            get { return _filterExpression; }
            set { SetProperty(ref _filterExpression, value, () => FilterExpression); }
        }

        /// <summary>
        /// Gets or sets the Suggestion Template.
        /// </summary>
        /// <value>
        /// The Suggestion Template.
        /// </value>
        public string SuggestionTemplate
        {
            get { return _suggestionTemplate; }
            set { SetProperty(ref _suggestionTemplate, value, () => SuggestionTemplate); }
        }

        /// <summary>
        /// Gets or sets the List of Search Fields
        /// </summary>
        /// <value>
        /// The List of Search Fields
        /// </value>
        public List<string> SearchFields
        {
            get { return _searchFields; }
            // SetProperty runs only when the list reference is replaced. Adding to or removing
            // from the list does not raise a change.
            set { SetProperty(ref _searchFields, value, () => SearchFields); }
        }

        /// <summary>
        /// Gets or sets the name of the unique identifier field.
        /// </summary>
        /// <value>
        /// The name of the unique identifier field.
        /// </value>
        public string UniqueIdFieldName
        {
            get { return _uniqueIdFieldName; }
            set { SetProperty(ref _uniqueIdFieldName, value, () => UniqueIdFieldName); }
        }

        /// <summary>
        /// Gets or sets the display field.
        /// </summary>
        /// <value>
        /// The display field.
        /// </value>
        public string DisplayFieldName
        {
            get { return _displayFieldName; }
            set { SetProperty(ref _displayFieldName, value, () => DisplayFieldName); }
        }

        /// <summary>
        /// Gets or sets the subtitle field.
        /// </summary>
        /// <value>
        /// The subtitle field.
        /// </value>
        public string SubtitleFieldName
        {
            get { return _subtitleFieldName; }
            set { SetProperty(ref _subtitleFieldName, value, () => SubtitleFieldName); }
        }

        /// <summary>
        /// Gets or sets the name of the facility identifier field.
        /// </summary>
        /// <value>
        /// The name of the facility identifier field.
        /// </value>
        public string FacilityIdFieldName
        {
            get { return _facilityIdFieldName; }
            set { SetProperty(ref _facilityIdFieldName, value, () => FacilityIdFieldName); }
        }

        /// <summary>
        /// Gets or sets the name of the facility name field.
        /// </summary>
        /// <value>
        /// The name of the facility name field.
        /// </value>
        public string FacilityNameFieldName
        {
            get { return _facilityNameFieldName; }
            set { SetProperty(ref _facilityNameFieldName, value, () => FacilityNameFieldName); }
        }

        /// <summary>
        /// Gets or sets the name of the level identifier field.
        /// </summary>
        /// <value>
        /// The name of the level identifier field.
        /// </value>
        public string LevelIdFieldName
        {
            get { return _levelIdFieldName; }
            set { SetProperty(ref _levelIdFieldName, value, () => LevelIdFieldName); }
        }

        /// <summary>
        /// Gets or sets the name of the level name field.
        /// </summary>
        /// <value>
        /// The name of the level name field.
        /// </value>
        public string LevelNameFieldName
        {
            get { return _levelNameFieldName; }
            set { SetProperty(ref _levelNameFieldName, value, () => LevelNameFieldName); }
        }

        /// <summary>
        /// Gets or sets the name of the level number field.
        /// </summary>
        /// <value>
        /// The name of the level number field.
        /// </value>
        public string LevelNumberFieldName
        {
            get { return _levelNumberFieldName; }
            set { SetProperty(ref _levelNumberFieldName, value, () => LevelNumberFieldName); }
        }

        /// <summary>
        /// Gets or sets the name of the vertical order field.
        /// </summary>
        /// <value>
        /// The name of the vertical order field.
        /// </value>
        public string VerticalOrderFieldName
        {
            get { return _verticalOrderFieldName; }
            set { SetProperty(ref _verticalOrderFieldName, value, () => VerticalOrderFieldName); }
        }

        /// <summary>
        /// Gets or sets the name of the Work Order ID field.
        /// </summary>
        /// <value>
        /// The name of the Work Order ID field.
        /// </value>
        public string WorkOrderIdFieldName
        {
            get { return _workOrderIdFieldName; }
            set { SetProperty(ref _workOrderIdFieldName, value, () => WorkOrderIdFieldName); }
        }

        /// <summary>
        /// Gets or sets the name of the Work Order Title field.
        /// </summary>
        /// <value>
        /// The name of the Work Order Title field.
        /// </value>
        public string WorkOrderTitleFieldName
        {
            get { return _workOrderTitleFieldName; }
            set { SetProperty(ref _workOrderTitleFieldName, value, () => WorkOrderTitleFieldName); }
        }

        /// <summary>
        /// Gets or sets the name of the Work Order Priority field.
        /// </summary>
        /// <value>
        /// The name of the Work Order Priority field.
        /// </value>
        public string WorkOrderPriorityFieldName
        {
            get { return _workOrderPriorityFieldName; }
            set { SetProperty(ref _workOrderPriorityFieldName, value, () => WorkOrderPriorityFieldName); }
        }

        /// <summary>
        /// Gets or sets the name of the Work Order Status field.
        /// </summary>
        /// <value>
        /// The name of the Work Order Status field.
        /// </value>
        public string WorkOrderStatusFieldName
        {
            get { return _workOrderStatusFieldName; }
            set { SetProperty(ref _workOrderStatusFieldName, value, () => WorkOrderStatusFieldName); }
        }

        /// <summary>
        /// Gets or sets the name of the Work Order CreatedOn field.
        /// </summary>
        /// <value>
        /// The name of the Work Order CreatedOn field.
        /// </value>
        public string WorkOrderCreatedOnFieldName
        {
            get { return _workOrderCreatedOnFieldName; }
            set { SetProperty(ref _workOrderCreatedOnFieldName, value, () => WorkOrderCreatedOnFieldName); }
        }

        /// <summary>
        /// Gets or sets the name of the Work Order CreatedBy field.
        /// </summary>
        /// <value>
        /// The name of the Work Order CreatedBy field.
        /// </value>
        public string WorkOrderCreatedByFieldName
        {
            get { return _workOrderCreatedByFieldName; }
            set { SetProperty(ref _workOrderCreatedByFieldName, value, () => WorkOrderCreatedByFieldName); }
        }

        /// <summary>
        /// Gets or sets the name of the Work Order AssignedTo field.
        /// </summary>
        /// <value>
        /// The name of the Work Order AssignedTo field.
        /// </value>
        public string WorkOrderAssignedToFieldName
        {
            get { return _workOrderAssignedToFieldName; }
            set { SetProperty(ref _workOrderAssignedToFieldName, value, () => WorkOrderAssignedToFieldName); }
        }

        /// <summary>
        /// Read from the optional disconnected key, and passed to both service records.
        /// </summary>
        public bool Disconnected
        {
            get { return _disconnected; }
            set { SetProperty(ref _disconnected, value, () => Disconnected); }
        }

        /// <summary>
        /// Builds the service record without icon names or handles, so the icon fields keep their
        /// defaults. This method does not touch the UI thread.
        /// </summary>
        public ServiceContracts.IndoorsCategoryInfo GetDefaultCategoryInfo()
        {
            ServiceContracts.IndoorsCategoryInfo info = new ServiceContracts.IndoorsCategoryInfo
            {
                id = Id.ToString(),
                name = Name,
                layerUri = LayerUri,
                featureServiceLayerUrl = FeatureServiceLayerUrl,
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

            // Search fields are copied into a new array, so later changes to SearchFields do not
            // reach the returned record.
            List<string> searchFields = new List<string>();
            foreach (string item in SearchFields)
            {
                searchFields.Add(item);
            }

            info.searchFields = searchFields.ToArray();

            return info;
        }

        /// <summary>
        /// Builds the full service record, including icon names and bitmap handles. Unlike
        /// GetDefaultCategoryInfo, this must be able to reach the UI dispatcher and can throw when
        /// icon conversion fails.
        /// </summary>
        public ServiceContracts.IndoorsCategoryInfo GetCategoryInfo()
        {
            ServiceContracts.IndoorsCategoryInfo info = new ServiceContracts.IndoorsCategoryInfo
            {
                id = Id.ToString(),
                name = Name,
                smallIconName = SmallIconName,
                hSmallIcon = HandleSmallIcon,
                mediumIconName = MediumIconName,
                hMediumIcon = HandleMediumIcon,
                largeIconName = LargeIconName,
                hLargeIcon = HandleLargeIcon,
                layerUri = LayerUri,
                featureServiceLayerUrl = FeatureServiceLayerUrl,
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

            // GetCategoryInfo first copies the base handles, so only the icons whose handle is
            // still zero get a new bitmap handle.
            info = GetIconHandles(info);

            List<string> searchFields = new List<string>();
            foreach (string item in SearchFields)
            {
                searchFields.Add(item);
            }

            info.searchFields = searchFields.ToArray();

            return info;
        }

        /// <summary>
        /// Fills in a bitmap handle only for an icon slot that is still IntPtr.Zero, so handles
        /// already carried on the category info are passed through unchanged. The info is returned
        /// rather than changed in place, and the caller assigns the result back. This works whether
        /// IndoorsCategoryInfo is a value type or a reference type.
        /// </summary>
        private ServiceContracts.IndoorsCategoryInfo GetIconHandles(ServiceContracts.IndoorsCategoryInfo categoryInfo)
        {
            ServiceContracts.IndoorsCategoryInfo categoryInfoWithHandle = categoryInfo;
            Bitmap bmpLarge = null;
            IntPtr hLargeBitmap = IntPtr.Zero;
            Bitmap bmpMedium = null;
            IntPtr hMediumBitmap = IntPtr.Zero;
            Bitmap bmpSmall = null;
            IntPtr hSmallBitmap = IntPtr.Zero;
            
            try
            {
                // The icons are WPF ImageSource objects, which can only be read on the thread that
                // owns them, so the conversion runs on the application dispatcher. Invoke blocks
                // until the lambda finishes, so the locals assigned inside are set before the
                // return and the finally block run.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (categoryInfoWithHandle.hSmallIcon == IntPtr.Zero)
                    {
                        // If SmallIcon is null or cannot be converted, the exception is caught
                        // below and surfaces as the generic failure.
                        bmpSmall = CreateCategoryWizardModel.BitmapFromSource(SmallIcon);
                        // GetHbitmap creates a separate GDI bitmap that the Bitmap object does not
                        // own. Disposing the Bitmap in the finally block leaves this handle valid,
                        // and whoever holds the returned info owns it. Color.Transparent is the
                        // background used for transparent pixels.
                        hSmallBitmap = bmpSmall.GetHbitmap(Color.Transparent);
                        categoryInfoWithHandle.hSmallIcon = hSmallBitmap;
                    }

                    if (categoryInfoWithHandle.hMediumIcon == IntPtr.Zero)
                    {
                        bmpMedium = CreateCategoryWizardModel.BitmapFromSource(MediumIcon);
                        hMediumBitmap = bmpMedium.GetHbitmap(Color.Transparent);
                        categoryInfoWithHandle.hMediumIcon = hMediumBitmap;
                    }

                    if (categoryInfoWithHandle.hLargeIcon == IntPtr.Zero)
                    {
                        bmpLarge = CreateCategoryWizardModel.BitmapFromSource(LargeIcon);
                        hLargeBitmap = bmpLarge.GetHbitmap(Color.Transparent);
                        categoryInfoWithHandle.hLargeIcon = hLargeBitmap;
                    }
                });

                return categoryInfoWithHandle;
            }
            catch (COMException ex)
            {
                Trace.WriteLine(ex.ToString());
                DeleteBitmapHandle(hSmallBitmap);
                DeleteBitmapHandle(hMediumBitmap);
                DeleteBitmapHandle(hLargeBitmap);
                throw new Exception("Failed to update category");
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                DeleteBitmapHandle(hSmallBitmap);
                DeleteBitmapHandle(hMediumBitmap);
                DeleteBitmapHandle(hLargeBitmap);
                throw new Exception("Failed to update category");
            }
            finally
            {
                if (bmpLarge != null)
                    bmpLarge.Dispose();
                if (bmpMedium != null)
                    bmpMedium.Dispose();
                if (bmpSmall != null)
                    bmpSmall.Dispose();
            }
        }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        private static void DeleteBitmapHandle(IntPtr handle)
        {
            if (handle != IntPtr.Zero)
                DeleteObject(handle);
        }

        [DllImport("user32.dll")]
        private static extern IntPtr CopyImage(IntPtr hImage, uint uType, int cxDesired, int cyDesired, uint fuFlags);

        internal static IntPtr CopyBitmapHandle(IntPtr handle)
        {
            // IMAGE_BITMAP (0), LR_CREATEDIBSECTION (0x2000)
            return handle == IntPtr.Zero ? IntPtr.Zero : CopyImage(handle, 0, 0, 0, 0x2000);
        }

        /// <summary>
        /// Deserializes the json to create CategoryBase object.
        /// </summary>
        /// <param name="categoryJson">JSON data of a category.</param>
        /// <returns>True is deserialization succeeds, false otherwise.</returns>
        public override bool DeserializeJSON(string categoryJson)
        {
            // Reset first, because SearchFields is appended to below and every optional key that
            // is absent must not keep a value from an earlier load.
            Clear();

            // If the base part fails, this returns false right after Clear, so the Indoors fields
            // are left empty rather than unchanged.
            if (!base.DeserializeJSON(categoryJson))
                return false;

            // The text is parsed a second time here, after the base class has read its own part.
            JObject parser = JObject.Parse(categoryJson);
            JToken tokenObject;

            // layerUri, searchFields and suggestionTemplate are required. When one is missing, the
            // method returns false, but values read before that point stay set on the object.
            if (parser.TryGetValue("layerUri", out tokenObject))
            {
                // JToken.ToString on a string token returns the bare text, without quotes.
                this.LayerUri = tokenObject.ToString();
            }
            else
            {
                return false;
            }

            if (parser.TryGetValue("featureServiceLayerUrl", out tokenObject))
            {
                this.FeatureServiceLayerUrl = tokenObject.ToString();
            }

            if (parser.TryGetValue("filterExpression", out tokenObject))
            {
                this.FilterExpression = tokenObject.ToString();
            }

            if (parser.TryGetValue("searchFields", out tokenObject))
            {
                // The direct cast throws InvalidCastException if searchFields is present but is
                // not a JSON array, for example a string or null. The null check does not catch
                // that case.
                JArray searchFields = (JArray)tokenObject;
                if (searchFields != null)
                {
                    foreach (JToken item in searchFields)
                    {
                        // Each element is stored through JToken.ToString, so a non-string element
                        // such as a number is kept as its JSON text. Duplicate entries are kept as
                        // given.
                        SearchFields.Add(item.ToString());
                    }
                }
            }
            else
            {
                return false;
            }

            if (parser.TryGetValue("suggestionTemplate", out tokenObject))
            {
                this.SuggestionTemplate = tokenObject.ToString();
            }
            else
            {
                return false;
            }

            if (parser.TryGetValue("uniqueIdFieldName", out tokenObject))
            {
                this.UniqueIdFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("displayFieldName", out tokenObject))
            {
                this.DisplayFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("subtitleFieldName", out tokenObject))
            {
                this.SubtitleFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("facilityIdFieldName", out tokenObject))
            {
                this.FacilityIdFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("facilityNameFieldName", out tokenObject))
            {
                this.FacilityNameFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("levelIdFieldName", out tokenObject))
            {
                LevelIdFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("levelNameFieldName", out tokenObject))
            {
                LevelNameFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("levelNumberFieldName", out tokenObject))
            {
                LevelNumberFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("verticalOrderFieldName", out tokenObject))
            {
                VerticalOrderFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("workOrderIdFieldName", out tokenObject))
            {
                WorkOrderIdFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("workOrderTitleFieldName", out tokenObject))
            {
                WorkOrderTitleFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("workOrderPriorityFieldName", out tokenObject))
            {
                WorkOrderPriorityFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("workOrderStatusFieldName", out tokenObject))
            {
                WorkOrderStatusFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("workOrderCreatedOnFieldName", out tokenObject))
            {
                WorkOrderCreatedOnFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("workOrderCreatedByFieldName", out tokenObject))
            {
                WorkOrderCreatedByFieldName = tokenObject.ToString();
            }

            if (parser.TryGetValue("workOrderAssignedToFieldName", out tokenObject))
            {
                WorkOrderAssignedToFieldName = tokenObject.ToString();
            }

            // ToObject<bool> throws if the value cannot be converted to a boolean. When the key is
            // absent, Disconnected keeps the false set by Clear.
            if (parser.TryGetValue("disconnected", out tokenObject))
            {
                Disconnected = tokenObject.ToObject<bool>();
            }

            // Reaching here means all three required keys were present. Optional field names that
            // were not in the JSON are empty strings, not null.
            return true;
        }

        /// <summary>
        /// Creates a deep copy of original category object.
        /// </summary>
        /// <param name="original">Original category.</param>
        /// <returns>Duplicate copy of original category object.</returns>
        public static new IndoorsCategory DeepCopy(ref IndoorsCategory original)
        {
            // The ImageSource objects are cloned and each icon handle is duplicated, so the copy
            // and the original hold their own bitmap handles.
            IndoorsCategory copiedCategory = new IndoorsCategory
            {
                Id = original.Id,
                Name = original.Name,
                SmallIconName = original.SmallIconName,
                HandleSmallIcon = CopyBitmapHandle(original.HandleSmallIcon),
                SmallIcon = original.SmallIcon == null ? null : (System.Windows.Media.ImageSource)original.SmallIcon.Clone(),
                MediumIconName = original.MediumIconName,
                HandleMediumIcon = CopyBitmapHandle(original.HandleMediumIcon),
                MediumIcon = original.MediumIcon == null ? null : (System.Windows.Media.ImageSource)original.MediumIcon.Clone(),
                LargeIconName = original.LargeIconName,
                HandleLargeIcon = CopyBitmapHandle(original.HandleLargeIcon),
                LargeIcon = original.LargeIcon == null ? null : (System.Windows.Media.ImageSource)original.LargeIcon.Clone(),

                LayerUri = original.LayerUri,
                FeatureServiceLayerUrl = original.FeatureServiceLayerUrl,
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

                Disconnected = original.Disconnected,

                SearchFields = new List<string>()
            };

            // A null or empty source list leaves the copy with an empty list, never null.
            if (original.SearchFields != null && original.SearchFields.Count > 0)
            {
                foreach (string item in original.SearchFields)
                {
                    // string.Copy makes a new string instance for each field name. Equal values
                    // compare the same either way.
                    copiedCategory.SearchFields.Add(string.Copy(item));
                }
            }

            return copiedCategory;
        }
        /// <summary>
        /// Resets every Indoors setting through its property setter, so change notifications are
        /// raised for each one. SearchFields is emptied in place, so anyone holding the same list
        /// sees it cleared. The base fields such as Id, Name and the icons are not touched here.
        /// </summary>
        private void Clear()
        {
            LayerUri = string.Empty;
            FeatureServiceLayerUrl = string.Empty;
            FilterExpression = string.Empty;
            SuggestionTemplate = string.Empty;
            // Clear on the list raises no property-change notification. Only assigning a new list
            // through the SearchFields setter does.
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
