using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Dialogs
{
    /// <summary>
    /// List row wrapper around a model; SortLevel is fixed at construction and does not follow
    /// later changes to the model.
    /// </summary>
    public sealed class NDDataSourceConnectionItemViewModel : PropertyChangedBase
    {

        internal NDDataSourceConnectionItemViewModel(
            NDDataSourceConnectionModel dscm,
            bool isLowPriority = false)
        {
            this.Model = dscm;
            InitializeSortLevel(isLowPriority);
        }

        internal NDDataSourceConnectionModel Model { get; set; }
        /// <summary>
        /// Gets the Url property.
        /// </summary>
        public string Url
        {
            get
            {
                return this.Model.ParamUrl;
            }
        }

        /// <summary>
        /// Gets the PrimaryDescription property.
        /// </summary>
        public string PrimaryDescription
        {
            get
            {
                // Descriptions are capped at 80 characters so rows keep a steady width in the
                // 480-pixel dialog.
                return this.Model.QueryPrimaryDescription(false, 80);
            }
        }
        /// <summary>
        /// Gets the SecondaryDescription property.
        /// </summary>
        public string SecondaryDescription
        {
            get
            {
                return this.Model.QuerySecondaryDescription(false, 80);
            }
        }
        /// <summary>
        /// Gets the OrganizationName property.
        /// </summary>
        public string OrganizationName
        {
            get
            {
                return this.Model.OrganizationName.QueryHeaderedValueString(Properties.Resources.NDDataSource_Header_OrganizationName, true);
            }
        }
        /// <summary>
        /// Gets the AssociatedNetworkDatasetLayers property.
        /// </summary>
        public string AssociatedNetworkDatasetLayers
        {
            get
            {
                return this.Model.QueryCombinedAssociatedNetworkDatasetLayerPaths(false, 80, true, true);
            }
        }
        /// <summary>
        /// Gets the AssociatedNetworkAnalystLayers property.
        /// </summary>
        public string AssociatedNetworkAnalystLayers
        {
            get
            {
                return this.Model.QueryCombinedAssociatedNetworkAnalystLayerPaths(false, 80, true, true);
            }
        }

        /// <summary>
        /// Get/Set the SortLevel property.
        /// </summary>
        public int SortLevel { get; set; }

        /// <summary>
        /// Gets the UsesService property.
        /// </summary>
        public bool UsesService
        {
            get
            {
                return this.Model.UsesService;
            }
        }


        /// <summary>
        /// Gets the Image property.
        /// </summary>
        public System.Windows.Media.ImageSource Image
        {
            get
            {
                return NAEnumConverter.NDDataSourceTypeToImage(
                    this.Model.CategoryType, false, 32);
            }
        }

        /// <summary>
        /// Levels: 0 for a service on AGOL, 1 for another web service, then 2 to 5 for Geodatabase,
        /// Enterprise, Shapefile, and other local types. A low-priority entry gets 4 more, so 6 to
        /// 9, and a background Shapefile gets 2+2+4 = 8 and sorts after every browsed or passed
        /// local item. Any new level must keep these ranges from overlapping.
        /// </summary>
        private void InitializeSortLevel(bool isLowPriority = false)
        {
            // Lowest = higher number in SortLevel, which in turn orders associated SortDescriptions and their Comparers.
            // If further options were to be added here, all sort levelas (incl LivePriority) would need to be updated.
            int sortLevelCur = -1;
            if (this.UsesService)
            {
                sortLevelCur = this.Model.UsesAGOL ?
                    0 : // Collaboration-Service by AGOL
                    1; // WEB
            }
            else
            {
                int ndType = 0;
                switch (this.Model.CategoryType)
                {
                    case NDDataSourceType.Geodatabase: ndType = 0; break;
                    case NDDataSourceType.Enterprise: ndType = 1; break;
                    case NDDataSourceType.Shapefile: ndType = 2; break;
                    //  Coverage, Stream, etc
                    default: ndType = 3; break;
                }

                if (isLowPriority)
                {
                    //Any type will pop after higher priority instances listed in the sort types, above
                    ndType += 4;
                }
                sortLevelCur =
                    2 + // URL space
                    ndType;
            }

            SortLevel = sortLevelCur;
        }
    }
}
