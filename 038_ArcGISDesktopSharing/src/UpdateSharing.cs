/*
 * UpdateSharingItem holds the id, name, owner, type and type keywords of one item and derives an
 * icon for it by mapping its type and keywords to an image name passed to
 * SharingUtilities.GetImage. UpdateSharingViewModel backs a confirmation dialog listing such
 * items: it keeps a lazily created collection of them, reports their count, and picks one of three
 * warning messages from the flags given to its constructor. DialogResult and UpdateItems raise
 * change notification through ViewModelBase.SetProperty, and OnOK sets DialogResult to true.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Sharing.Views;

namespace ArcGIS.Desktop.Sharing
{
    // UI-bindable helper class
    internal class UpdateSharingItem
    {
        public string ItemID { get; set; }
        public string ItemName { get; set; }
        public string ItemOwner { get; set; }
        public string ItemType { get; set; }
        public string ItemTypeKeywords { get; set; }

        #region UI Bindables

        public System.Windows.Media.ImageSource TypeImage
        {
            get
            {
                // try to find a more precise image based on the type and keywords
                if (ItemType == @"Map Service")
                {
                    // ItemTypeKeywords must be non-null in this branch and in the scene and
                    // feature branches. Lowercasing makes the test case-insensitive, so map
                    // services whose keywords mention "Hosted Service" get TiledWebLayer16 and all
                    // others get MapImages16.
                    if (!ItemTypeKeywords.ToLower().Contains(@"hosted service"))
                        return SharingUtilities.GetImage(@"MapImages16");
                    return SharingUtilities.GetImage(@"TiledWebLayer16");
                }
                else if (ItemType == @"Vector Tile Service")
                {
                    return SharingUtilities.GetImage(@"PlatformVectorTile16");
                }
                else if (ItemType == @"Scene Service")
                {
                    // pointcloud, 3dobject, point, polygon, line, hybrid, building, integratedmesh, voxel
                    if (ItemTypeKeywords.Contains(@"PointCloud"))
                        return SharingUtilities.GetImage(@"PointCloudLayer16");
                    // These Contains tests are case-sensitive substring checks, and the first
                    // match wins, so order matters: keywords containing "PointCloud" also contain
                    // "Point", so PointCloud is tested first to avoid being shown as
                    // I3SFeaturePoint16.
                    if (ItemTypeKeywords.Contains(@"3DObject"))
                        return SharingUtilities.GetImage(@"I3SFeatureMultiPatch16");
                    if (ItemTypeKeywords.Contains(@"Point"))
                        return SharingUtilities.GetImage(@"I3SFeaturePoint16");
                    if (ItemTypeKeywords.Contains(@"Polygon"))
                        return SharingUtilities.GetImage(@"I3SFeaturePolygon16");
                    if (ItemTypeKeywords.Contains(@"Line"))
                        return SharingUtilities.GetImage(@"I3SFeatureLine16");
                    if (ItemTypeKeywords.Contains(@"Building"))
                        return SharingUtilities.GetImage(@"I3SBuildingSceneLayer16");
                    if (ItemTypeKeywords.Contains(@"IntegratedMesh"))
                        return SharingUtilities.GetImage(@"IntegratedMesh16");
                    if (ItemTypeKeywords.Contains(@"Voxel"))
                        return SharingUtilities.GetImage(@"VoxelLayer16");
                    return SharingUtilities.GetImage(@"SceneWebLayer16");
                }
                else if (ItemType == @"Image Service")
                {
                    return SharingUtilities.GetImage(@"LayerRaster16");
                }
                else if (ItemType == @"Feature Service")
                {
                    // The literal includes the double quotes, so only the quoted word "table" in
                    // the lowercased keywords selects TableLayer16. For example, a keyword string
                    // containing "Table" in quotes matches, while a bare Table does not.
                    if (!ItemTypeKeywords.ToLower().Contains(@"""table"""))
                        return SharingUtilities.GetImage(@"FeatureWebLayer16");
                    return SharingUtilities.GetImage(@"TableLayer16");
                }
                else if (ItemType == SharingJob.type_HostedMapService)
                {
                    return SharingUtilities.GetImage(@"MapImages16");
                }
                else // default
                {
                    // Any type not matched above falls back to the feature web layer icon.
                    return SharingUtilities.GetImage(@"FeatureWebLayer16");
                }
            }
        }

        #endregion UI Bindables

        /// <summary>
        /// Values are stored as given, with no validation; TypeImage reads them on every access.
        /// </summary>
        public UpdateSharingItem(string ID, string name, string owner, string type, string typeKeywords)
        {
            this.ItemID = ID;
            this.ItemName = name;
            this.ItemOwner = owner;
            this.ItemType = type;
            this.ItemTypeKeywords = typeKeywords;
        }
    }

    internal class UpdateSharingViewModel : ViewModelBase
    {
        #region null-backers

        private bool? _dialogResult = null;
        private bool _forScene = false;
        private bool _forLinkChart = false;
        private ObservableCollection<UpdateSharingItem> _updateItems = null;

        #endregion null-backers

        #region ctor

        /// <summary>
        /// When both flags are true, UpdateWarningMsg uses the scene message, because _forScene is
        /// checked first.
        /// </summary>
        public UpdateSharingViewModel(bool forScene, bool forLinkChart = false)
        {
            _forScene = forScene;
            _forLinkChart = forLinkChart;
        }

        #endregion ctor

        #region UI Bindables

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                // SetProperty raises change notification only when the value differs.
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }

        public string UpdateWarningMsg
        {
            get
            {
                if (_forScene)
                    return SharingPaneViewRes.UpdateSharingForSceneMsg;
                else if (_forLinkChart)
                    return SharingPaneViewRes.UpdateSharingForLinkChartMsg;
                else
                    return SharingPaneViewRes.UpdateSharingMsg;
            }
        }

        public ObservableCollection<UpdateSharingItem> UpdateItems
        {
            // The collection is created on first read, so this getter never returns null, even
            // after being set to null.
            get { return _updateItems ??= new ObservableCollection<UpdateSharingItem>(); }
            set
            {
                SetProperty(ref _updateItems, value, () => UpdateItems);
            }
        }

        /// <summary>
        /// The count is read from the current collection each time it is accessed.
        /// </summary>
        public int NumOfUpdates => UpdateItems.Count;

        #endregion UI Bindables

        #region Button Actions

        public void OnOK()
        {
            // Only true is set here; nothing in this class sets DialogResult to false.
            this.DialogResult = true;
        }

        #endregion Button Actions
    }
}
