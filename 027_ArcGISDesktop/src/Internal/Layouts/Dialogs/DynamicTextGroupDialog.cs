/*
 * A modal dialog lets the user pick one or more attributes of a category (metadata, portal user,
 * camera, spatial reference) and turns them into a string of dyn text tags. Each category supplies
 * DynamicTextItem subclasses whose GetToken writes the opening of a tag, and a static dialog class
 * that builds those items and calls DynamicTextGroupDialog.Show. Show creates the view model,
 * which reads the active layout view to resolve the layout name, map frame and map URI, and after
 * OK concatenates the tokens of the checked items. Show returns that string only when DialogResult
 * is true, and otherwise returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
    #region Dialog

    /// <summary>
    /// View model shared by every category. It works in two modes chosen once in the constructor:
    /// creating (several checked items plus a title) and editing (a single selected item).
    /// </summary>
    internal class DynamicTextGroupDialogViewModel : ViewModelBase
    {
        #region Title/Name/Optionals

        protected string _title;
        protected string _mapUri;
        protected string _mapFrameName;
        private bool _isMapFrameVisible = false;

        /// <summary>
        /// Holds "" rather than null after Init has resolved a map member function that returned
        /// null.
        /// </summary>
        protected string _mapMemberUri;
        private bool _isMapMemberVisible = false;

        /// <summary>
        /// True when every item starts out checked. An empty array also counts, because All is true
        /// on an empty sequence, and a null array gives false. In editing mode Init preselects the
        /// first checked item instead.
        /// </summary>
        public bool Creating { get; set; }

        public string Title
        {
            get { return _title; }
        }

        public string LayoutName { get; private set; }

        internal DynamicTextGroupDialogViewModel()
            : base()
        {
        }

        /// <summary>
        /// Creating must be set before Init runs, because Init reads it to decide whether to
        /// preselect an item. Init is not awaited, so it runs synchronously only up to its await on
        /// mapMemberFunc; IsOkEnabled is set while the map member may still be pending.
        /// </summary>
        internal DynamicTextGroupDialogViewModel(string title, DynamicTextItem[] items, string mapFrameName = null, Func<Task<string>> mapMemberFunc = null)
        {
            Creating = items != null ? items.All(i => i.IsChecked) : false;
            NotifyPropertyChanged(() => Creating);
            _title = title;
            NotifyPropertyChanged(() => Title);
            Init(items, mapFrameName, mapMemberFunc);
            IsOkEnabled = true;
        }

        /// <summary>
        /// A null items array leaves the layout name, map frame, items and map member all unset.
        /// The visibility flags are raised even when they stay false, so the view always reads the
        /// final value.
        /// </summary>
        internal async void Init(DynamicTextItem[] items, string mapFrameName = null, Func<Task<string>> mapMemberFunc = null)
        {
            if (items == null)
            {
                return;
            }
            // Evaluates to null when no layout view is active; later, CreateResult passes that
            // null to the layout tokens.
            LayoutName = LayoutsModule.ActiveLayoutView?.Layout?.Name;
            NotifyPropertyChanged(() => LayoutName);

            if (mapFrameName != null)
            {
                _mapFrameName = mapFrameName;
                NotifyPropertyChanged(() => MapFrameName);
                _isMapFrameVisible = true;
            }
            NotifyPropertyChanged(() => IsMapFrameVisible);

            // Must follow the assignment of _mapFrameName, since MapFrame looks the frame up by
            // that name.
            _mapUri = MapFrame?.Map?.URI;
            NotifyPropertyChanged(() => MapURI);

            // Assigned through the property setter so that each item's IsChecked changes refresh
            // AllSelected.
            Items = items.ToArray();
            if (!Creating)
            {
                _selectedItem = Items.FirstOrDefault(i => i.IsChecked);
                NotifyPropertyChanged(() => SelectedItem);
            }

            // The map member URI is produced asynchronously, for example by
            // GetDefaultMetadataMapMember on the queued task. The member row stays hidden until
            // the URI arrives, and it is never shown when no function is given.
            if (mapMemberFunc != null)
            {
                string uri = await mapMemberFunc();
                _mapMemberUri = uri ?? "";
                NotifyPropertyChanged(() => MapMemberURI);
                _isMapMemberVisible = true;
            }
            NotifyPropertyChanged(() => IsMapMemberVisible);
        }

        public string MapURI
        {
            get { return _mapUri; }
            set
            {
                // Null or empty values are ignored, so the current map URI cannot be cleared
                // through this setter.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                // The body runs only when SetProperty reports an actual change of value.
                if (SetProperty(ref _mapUri, value, () => MapURI))
                {
                    // Tests whether the current member URI still names a layer or a standalone
                    // table, searched through the flattened lists so nested members count, in the
                    // map of the currently named frame. A missing frame or map also makes both
                    // tests fail.
                    if (MapFrame?.Map?.GetLayersAsFlattenedList()?.Any(l => l.URI == _mapMemberUri) != true &&
                        MapFrame?.Map?.GetStandaloneTablesAsFlattenedList()?.Any(t => t.URI == _mapMemberUri) != true)
                    {
                        MapMemberURI = null;
                    }
                    IsOkEnabled = true;
                }
            }
        }

        public string MapFrameName
        {
            get { return _mapFrameName; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                // Changing the frame name re-derives the map URI from the newly named frame.
                if (SetProperty(ref _mapFrameName, value, () => MapFrameName))
                {
                    MapURI = MapFrame?.Map?.URI;
                    IsOkEnabled = true;
                }
            }
        }

        public bool IsMapFrameVisible
        {
            get { return _isMapFrameVisible; }
        }

        /// <summary>
        /// Resolved afresh from the active layout on every access rather than cached, so it tracks
        /// the current layout and _mapFrameName; it is null when no element has that name or the
        /// element is not a MapFrame.
        /// </summary>
        protected MapFrame MapFrame
        {
            get
            {
                return LayoutsModule.ActiveLayoutView?.Layout?.FindElement(_mapFrameName) as MapFrame;
            }
        }

        public string MapMemberURI
        {
            get { return _mapMemberUri; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                if (SetProperty(ref _mapMemberUri, value, () => MapMemberURI))
                {
                    IsOkEnabled = true;
                }
            }
        }
        public bool IsMapMemberVisible
        {
            get { return _isMapMemberVisible; }
        }

        /// <summary>
        /// Predicate handed to the view so that only map members supporting metadata are offered.
        /// </summary>
        public Func<MapMember, bool> MapMemberFilter
        {
            get
            {
                return SupportsMetadata;
            }
        }

        public static bool SupportsMetadata(MapMember mapMember)
        {
            if(mapMember == null)
            {
                return false;
            }
            return mapMember.SupportsMetadata;
        }

        #endregion

        #region Property Grid Items
        /// <summary>
        /// Tri-state check box value: true when all items are checked, false when none are, null
        /// when mixed or when Items is null. An empty array reads as true because the all-checked
        /// test comes first.
        /// </summary>
        public bool? AllSelected
        {
            get { 
                if(Items?.All(i => i.IsChecked) == true)
                {
                    return true;
                }

                if (Items?.All(i => !i.IsChecked) == true)
                {
                    return false;
                }

                return null;
            }
            // Setting null changes nothing. True or false rewrites every item, and each change
            // that an item reports as IsChecked fires OnItemPropertyChanged. Items is expected to
            // be non-null here.
            set
            {
                if (value == true)
                {
                    foreach (var item in Items)
                    {
                        item.IsChecked = true;
                    }
                }
                else if (value == false)
                {
                    foreach (var item in Items)
                    {
                        item.IsChecked = false;
                    }
                }
            }
        }

        private DynamicTextItem _selectedItem;
        /// <summary>
        /// Single-selection editing: checks only the chosen item and unchecks every other one, so
        /// null unchecks them all. The getter returns the stored value, so it is not recalculated
        /// from later check changes.
        /// </summary>
        public DynamicTextItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                foreach (var item in Items)
                {
                    item.IsChecked = (item == value);
                }
                IsOkEnabled = true;
            }
        }

        private DynamicTextItem[] _items;
        public DynamicTextItem[] Items
        {
            get { return _items; }
            // Old items are unsubscribed first so that a replaced array stops raising AllSelected
            // notifications; new items are subscribed only when SetProperty reports a change.
            private set
            {
                if (_items != null)
                {
                    foreach (var item in _items)
                    {
                        item.PropertyChanged -= OnItemPropertyChanged;
                    }
                }
                if (SetProperty(ref _items, value, "Items"))
                {
                    if (_items != null)
                    {
                        foreach (var item in _items)
                        {
                            item.PropertyChanged += OnItemPropertyChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the AllSelected check box in step when any item's IsChecked changes, whatever
        /// caused it.
        /// </summary>
        protected void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e?.PropertyName == "IsChecked")
            {
                NotifyPropertyChanged(() => AllSelected);
            }
        }
        #endregion

        #region Ok/Cancel
        private string _result;
        public string Result
        {
            get { return _result; }
        }

        /// <summary>
        /// Builds the final text by concatenating the token of each checked item in array order.
        /// </summary>
        private string CreateResult()
        {
            // Select projects every item, so this count is the total number of items and not the
            // checked ones. In creating mode with two or more items, the title is prepended; with
            // exactly one item it is left off.
            bool addTitle = (Creating && Items?.Select(i => i.IsChecked).Count() != 1);

            string result = addTitle ? _title : "";

            foreach (var item in Items)
            {
                if (item.IsChecked)
                {
                    // GetToken leaves the tag open and this suffix closes it. For a project
                    // metadata item with tag "title" and caption "Title", the text added is <dyn
                    // type="project" property="metadata" attribute="title" preStr="Title: "
                    // newLine="true" emptyStr=""/>.
                    result += item.GetToken(LayoutName, MapFrameName, MapMemberURI) + string.Format("preStr=\"{0}: \" newLine=\"true\" emptyStr=\"\"/>", item.Caption);
                }
            }

            return result;
        }

        private bool? _dialogResult;
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        private bool _isOkEnabled;
        public bool IsOkEnabled
        {
            get { return _isOkEnabled; }
            set
            {
                SetProperty(ref _isOkEnabled, value, () => IsOkEnabled);
            }
        }

        public void OnOk()
        {
            try
            {
                _result = CreateResult();
                // Nothing checked and no title gives an empty result, which closes the dialog as
                // cancelled rather than returning empty text.
                if (string.IsNullOrEmpty(_result))
                {
                    NotifyPropertyChanged(() => IsOkEnabled);
                    DialogResult = false;
                    return;
                }
                DialogResult = true;
            }
            catch (Exception)
            {
                // Any exception from building the result leaves DialogResult unchanged, so the
                // dialog stays open.
                return;
            }
        }

        public void OnCancel()
        {
            DialogResult = false;
        }
        #endregion
    }

    /// <summary>
    /// Base of the category dialogs. Its static Show is the single entry point that the subclasses'
    /// own Show overloads forward to.
    /// </summary>
    internal class DynamicTextGroupDialog
    {
        #region Dialog Methods
        public static string DefaultMapFrameName
        {
            get
            {
                // Gives "" when there is no active layout view or no default map frame.
                return LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Name ?? "";
            }
        }

        /// <summary>
        /// DialogResult is read only after ShowDialog returns, and the text is returned only when
        /// DialogResult is true; false or null both give null.
        /// </summary>
        internal static string Show(string title, DynamicTextItem[] items, string mapFrameName = null, Func<Task<string>> mapMemberFunc = null)
        {
            
            var viewModel = new DynamicTextGroupDialogViewModel(title, items, mapFrameName, mapMemberFunc);

            Internal.Framework.DialogManager.ShowDialog(viewModel);
            if (viewModel.DialogResult == true)
            {
                return viewModel.Result;
            }
            return null;
        }
        #endregion
    }
    #endregion

    #region Metadata
    /// <summary>
    /// Builds metadata tokens whose dyn type is chosen by the category title the item was created
    /// with.
    /// </summary>
    internal class MetadataDynamicTextItem : DynamicTextItem
    {
        private string _title;

        public MetadataDynamicTextItem(string title, string caption, string tooltip, string tag, string selectedTag) : base(caption, tooltip, tag, selectedTag)
        {
            _title = title;
        }

        /// <summary>
        /// The title is compared with the localized resource strings for each category. A title
        /// that matches none of them yields "", leaving CreateResult to append only the closing
        /// suffix. Map member tokens use type mapframe plus a layerUri attribute rather than a
        /// separate type.
        /// </summary>
        public override string GetToken(string LayoutName, string MapFrameName, string MapMemberUri)
        {
            string result = "";

            if (_title == Properties.Resources.ProjectMetadata)
            {
                result = string.Format("<dyn type=\"project\" property=\"metadata\" attribute=\"{0}\" ", Tag);
            }
            else if (_title == Properties.Resources.LayoutMetadata)
            {
                result = string.Format("<dyn type=\"layout\" property=\"metadata\" attribute=\"{0}\" name=\"{1}\" ", Tag, LayoutName);
            }
            else if (_title == Properties.Resources.MapMetadata)
            {
                result = string.Format("<dyn type=\"mapframe\" property=\"metadata\" attribute=\"{0}\" name=\"{1}\" ", Tag, MapFrameName);
            }
            else if (_title == Properties.Resources.MapMemberMetadata)
            {
                result = string.Format("<dyn type=\"mapframe\" property=\"metadata\" attribute=\"{0}\" name=\"{1}\" layerUri=\"{2}\" ", Tag, MapFrameName, MapMemberUri);
            }

            return result;
        }
    }

    internal class MetadataTextDialog : DynamicTextGroupDialog
    {
        /// <summary>
        /// Static, so it persists between dialogs. ShowMapMember sets it on every call, and only
        /// GetDefaultMetadataMapMember reads it.
        /// </summary>
        private static string _defaultLayerUri;

        #region Dialog Methods
        /// <summary>
        /// Builds the metadata items for the given category and forwards them to the shared dialog.
        /// </summary>
        internal static string Show(string title, string selectedTag, string mapFrameName = null, Func<Task<string>> mapMemberFunc = null)
        {
            return Show(title, GetItems(title, selectedTag), mapFrameName, mapMemberFunc);
        }

        /// <summary>
        /// The tag strings become the attribute value in each token, and selectedTag is handed to
        /// every item's base constructor.
        /// </summary>
        internal static DynamicTextItem[] GetItems(string title, string selectedTag)
        {
            List<DynamicTextItem> items = new List<DynamicTextItem>()
            {
                new MetadataDynamicTextItem(title, Properties.Resources.MetadataTypeTitle,       Properties.Resources.MetadataTypeTitleTip, "title", selectedTag),
                new MetadataDynamicTextItem(title, Properties.Resources.MetadataTypeTags,        Properties.Resources.MetadataTypeTagsTip, "tags", selectedTag),
                new MetadataDynamicTextItem(title, Properties.Resources.MetadataTypeDescription, Properties.Resources.MetadataTypeDescriptionTip, "description", selectedTag),
                new MetadataDynamicTextItem(title, Properties.Resources.MetadataTypeSummary,     Properties.Resources.MetadataTypeSummaryTip, "summary", selectedTag),
                new MetadataDynamicTextItem(title, Properties.Resources.MetadataTypeCredits,     Properties.Resources.MetadataTypeCreditsTip, "credits", selectedTag),
                new MetadataDynamicTextItem(title, Properties.Resources.MetadataTypeUseLimit,    Properties.Resources.MetadataTypeUseLimitTip, "useLimit", selectedTag),
            };
            return items.ToArray();
        }

        /// <summary>
        /// A URI passed to ShowMapMember takes precedence. Otherwise the code chooses, in the
        /// default map frame, the member that supports metadata and has the longest metadata
        /// string, and it returns "" when there is no default frame or no such member.
        /// </summary>
        internal static async Task<string> GetDefaultMetadataMapMember()
        {
            

            if (_defaultLayerUri != null)
            {
                return _defaultLayerUri;
            }

            MapFrame mapFrame = LayoutsModule.ActiveLayoutView?.DefaultMapFrame;
            if (mapFrame == null)
            {
                return "";
            }
            // GetMetadata is called inside QueuedTask.Run, as ArcGIS Pro requires for these map
            // member calls.
            return await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => {
                MapMember selectedMapMember = null;

                IReadOnlyList<Layer> allLayers = mapFrame?.Map?.GetLayersAsFlattenedList();
                int max = -1;
                if (allLayers != null && allLayers.Any())
                {
                    foreach (Layer l in allLayers)
                    {
                        if (l?.SupportsMetadata == true)
                        {
                            string meta = l?.GetMetadata();
                            // The comparison is strict, so on equal lengths the earlier member
                            // wins: layers are scanned before tables, so a table of 120 characters
                            // loses to a layer of 120, but one of 200 wins.
                            if(meta != null && max < meta.Length)
                            {
                                max = meta.Length;
                                selectedMapMember = l;
                            }
                        }
                    }
                }

                var standaloneTables = mapFrame?.Map?.GetStandaloneTablesAsFlattenedList();
                if (standaloneTables != null && standaloneTables.Any())
                {
                    foreach (StandaloneTable t in standaloneTables)
                    {
                        if (t?.SupportsMetadata == true)
                        {
                            string meta = t?.GetMetadata();
                            if(meta != null && max < meta.Length)
                            {
                                max = meta.Length;
                                selectedMapMember = t;
                            }
                        }
                    }
                }

                // When no member returned a metadata string, the code falls back to the first
                // layer and then the first standalone table that supports metadata.
                if(selectedMapMember == null)
                {
                    selectedMapMember = allLayers?.FirstOrDefault(mm => mm?.SupportsMetadata == true);
                }
                if (selectedMapMember == null)
                {
                    selectedMapMember = standaloneTables?.FirstOrDefault(mm => mm?.SupportsMetadata == true);
                }

                return selectedMapMember?.URI ?? "";
            });
        }

        internal static string ShowProject(string selectedTag = null)
        {
            return Show(Properties.Resources.ProjectMetadata, selectedTag);
        }
        internal static string ShowLayout(string selectedTag = null)
        {
            return Show(Properties.Resources.LayoutMetadata, selectedTag);
        }

        /// <summary>
        /// A null frame name is replaced by the default frame, which also makes the map frame row
        /// visible.
        /// </summary>
        internal static string ShowMap(string selectedTag = null, string mapFrameName = null)
        {
            return Show(Properties.Resources.MapMetadata, selectedTag, mapFrameName ?? DefaultMapFrameName);
        }

        /// <summary>
        /// Stores the given URI (null allowed) before showing, so that the map member function
        /// either returns it or computes a default.
        /// </summary>
        internal static string ShowMapMember(string selectedTag = null, string mapFrameName = null, string layerUri = null)
        {
            _defaultLayerUri = layerUri;
                return Show(Properties.Resources.MapMemberMetadata, selectedTag, mapFrameName ?? DefaultMapFrameName, GetDefaultMetadataMapMember);
        }

        /// <summary>
        /// Reopens the dialog from the properties of an existing tag. The presence of a non-empty
        /// layeruri decides between the map dialog and the map member dialog when the type is
        /// mapframe, and an unknown type returns null without showing anything.
        /// </summary>
        internal static string Show(Dictionary<string, string> props)
        {
            string type = Utilities.DynamicTextUtil.ReadProp(props, "type");
            string selectedTag = Utilities.DynamicTextUtil.ReadProp(props, "attribute");
            string mapFrameName = Utilities.DynamicTextUtil.ReadProp(props, "name");
            string mapmemberuri = Utilities.DynamicTextUtil.ReadProp(props, "layeruri");

            if (type.Equals("project", StringComparison.OrdinalIgnoreCase))
            {
                return ShowProject(selectedTag);
            }

            if (type.Equals("layout", StringComparison.OrdinalIgnoreCase))
            {
                return ShowLayout(selectedTag);
            }

            if (type.Equals("mapframe", StringComparison.OrdinalIgnoreCase) 
                && string.IsNullOrEmpty(mapmemberuri))
            {
                return ShowMap(selectedTag, mapFrameName ?? "");
            }

            if (type.Equals("mapframe", StringComparison.OrdinalIgnoreCase)
                && !string.IsNullOrEmpty(mapmemberuri))
            {
                return ShowMapMember(selectedTag, mapFrameName ?? "", mapmemberuri ?? "");
            }

            return null;
        }
        #endregion
    }


    #endregion

    #region Portal
    /// <summary>
    /// The token depends only on the tag; the title and the name arguments are not used by
    /// GetToken.
    /// </summary>
    internal class PortalDynamicTextItem : DynamicTextItem
    {
        private string _title;

        public PortalDynamicTextItem(string title, string caption, string tooltip, string tag, string selectedTag) : base(caption, tooltip, tag, selectedTag) 
        {
            _title = title;
        }

        public override string GetToken(string LayoutName, string MapFrameName, string MapMemberUri)
        {
            return string.Format("<dyn type=\"project\" property=\"portal\" attribute=\"{0}\"", Tag);
        }
    }

    /// <summary>
    /// Portal category dialog. Its items carry no map frame or map member, so those rows stay
    /// hidden.
    /// </summary>
    internal class PortalTextDialog : DynamicTextGroupDialog
    {
        #region Dialog Methods
        internal static string Show(string title, string selectedTag, string mapFrameName = null, Func<Task<string>> mapMemberFunc = null)
        {
            return Show(title, GetItems(title, selectedTag), mapFrameName, mapMemberFunc);
        }

        /// <summary>
        /// Each tag becomes the attribute of a project portal token.
        /// </summary>
        internal static DynamicTextItem[] GetItems(string title, string selectedTag)
        {
            List<DynamicTextItem> items = new List<DynamicTextItem>()
            {
                new PortalDynamicTextItem(title, Properties.Resources.PortalUserName,         Properties.Resources.PortalUserNameTip, "username", selectedTag),
                new PortalDynamicTextItem(title, Properties.Resources.PortalFirstName,        Properties.Resources.PortalFirstNameTip, "firstname", selectedTag),
                new PortalDynamicTextItem(title, Properties.Resources.PortalLastName,         Properties.Resources.PortalLastNameTip, "lastname", selectedTag),
                new PortalDynamicTextItem(title, Properties.Resources.PortalFullName,         Properties.Resources.PortalFullNameTip, "fullname", selectedTag),
                new PortalDynamicTextItem(title, Properties.Resources.PortalOrganizationName, Properties.Resources.PortalOrganizationNameTip, "orgname", selectedTag),
            };
            return items.ToArray();
        }

        internal static string Show(string selectedTag = null)
        {
            return Show(Properties.Resources.Portal, selectedTag);
        }

        /// <summary>
        /// Only the attribute property is carried into the dialog, as the initially selected tag.
        /// </summary>
        internal static string Show(Dictionary<string, string> props)
        {
            string type = Utilities.DynamicTextUtil.ReadProp(props, "type");
            string selectedTag = Utilities.DynamicTextUtil.ReadProp(props, "attribute");
            string portaluri = Utilities.DynamicTextUtil.ReadProp(props, "portaluri");
            return Show(selectedTag);
        }
        #endregion
    }
    #endregion

    #region Camera
    /// <summary>
    /// Camera tokens name the map frame and use the tag as the property.
    /// </summary>
    internal class CameraDynamicTextItem : DynamicTextItem
    {
        public CameraDynamicTextItem(string caption, string tooltip, string tag, string selectedTag) : base(caption, tooltip, tag, selectedTag) { }

        public override string GetToken(string LayoutName, string MapFrameName, string MapMemberUri)
        {
            string result = "";
            // X and Y are formatted in degrees, minutes and seconds with zero decimal places, and
            // every other camera property uses the default formatting.
            switch (Tag)
            {
                case "camera.x":
                case "camera.y":
                    result = string.Format("<dyn type=\"mapFrame\" name=\"{0}\" property=\"{1}\" units=\"dms\" decimalPlaces=\"0\" ", MapFrameName, Tag);
                    break;
                default:
                    result = string.Format("<dyn type=\"mapFrame\" name=\"{0}\" property=\"{1}\" ", MapFrameName, Tag);
                    break;
            }
            return result;
        }
    }

    /// <summary>
    /// Camera dialog. It always has a map frame name, so the frame row is shown.
    /// </summary>
    internal class CameraTextDialog : DynamicTextGroupDialog
    {
        internal static DynamicTextItem[] GetItems(string selectedTag)
        {
            List<DynamicTextItem> items = new List<DynamicTextItem>()
            {
                new CameraDynamicTextItem(Properties.Resources.X,       Properties.Resources.CameraXTip, "camera.x", selectedTag),
                new CameraDynamicTextItem(Properties.Resources.Y,       Properties.Resources.CameraYTip, "camera.y", selectedTag),
                new CameraDynamicTextItem(Properties.Resources.Z,       Properties.Resources.CameraZTip, "camera.z", selectedTag),
                new CameraDynamicTextItem(Properties.Resources.Scale,   Properties.Resources.CameraScaleTip, "camera.scale", selectedTag),
                   new CameraDynamicTextItem(Properties.Resources.Heading, Properties.Resources.CameraHeadingTip, "camera.heading", selectedTag),
                new CameraDynamicTextItem(Properties.Resources.Pitch,   Properties.Resources.CameraPitchTip, "camera.pitch", selectedTag),
                   new CameraDynamicTextItem(Properties.Resources.Roll,    Properties.Resources.CameraRollTip, "camera.roll", selectedTag),
            };
            return items.ToArray();
        }
        /// <summary>
        /// Reopening an existing tag keeps its frame name and uses its property as the selected
        /// tag. When ReadProp gives no name, the default map frame name is used instead.
        /// </summary>
        internal static string Show(Dictionary<string, string> props = null)
        {
            string mapFrameName = Utilities.DynamicTextUtil.ReadProp(props, "name") ?? DefaultMapFrameName;
            string selectedTag = Utilities.DynamicTextUtil.ReadProp(props, "property");

            return Show(Properties.Resources.Camera, GetItems(selectedTag), mapFrameName ?? DefaultMapFrameName);
        }
    }
    #endregion

    #region Spatial Reference
    /// <summary>
    /// Spatial reference tokens pass the tag as srProperty and use the fixed property sr for the
    /// named map frame.
    /// </summary>
    internal class SpatialReferenceDynamicTextItem : DynamicTextItem
    {
        public SpatialReferenceDynamicTextItem(string caption, string tooltip, string tag, string selectedTag) 
            : base(caption, tooltip, tag, selectedTag) 
        {
        }

        public override string GetToken(string LayoutName, string MapFrameName, string MapMemberUri)
        {
            return string.Format("<dyn type=\"mapFrame\" name=\"{0}\" property=\"sr\" srProperty=\"{1}\" ", MapFrameName, Tag);
        }
    }

    #endregion
}
