/*
 * Gallery entry that presents the default network data source connection in a ribbon gallery. The
 * constructor sets the display text, image and tooltip once. It takes them from the connection
 * model when the model has data, or uses an error message and the image for no data source type
 * when it does not. The remaining getters read the organization name and associated layer paths
 * from the model each time they are read, so they reflect its current state.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class DefaultNDDataSourceValueGalleryItem : GalleryItem
    {
        /// <summary>
        /// The base starts with empty text, no image and the data source group caption; text and
        /// image are assigned below.
        /// </summary>
        internal DefaultNDDataSourceValueGalleryItem(NDDataSourceConnectionModel dscm, ICommand browseCommand) :
            base("", null, "", Resources.NewNALayerGalleryItem_Group_DataSource)
        {
            Model = dscm;
            BrowseCmd = browseCommand;
            HelpContextID = "120001066";

            // The check goes through the Model property with a null-conditional, so a null
            // connection model takes the error branch.
            if (NDDataSourceSourceConnectionModel?.HasData == true)
            {
                MessageLabelType = Framework.Controls.MessageType.Information;
                MessageLabelText = String.Empty;
                Text = dscm.QueryPrimaryDescription(true, 70);
                SecondaryText = dscm.QuerySecondaryDescription(true, 70);
                Image = NAEnumConverter.NDDataSourceTypeToImage(dscm.CategoryType, false, 32);
                TooltipHeader = Resources.NewNALayerGalleryItem_Group_DataSource;
                Tooltip = dscm.QuerySummary();
            }
            else
            {
                MessageLabelType = Framework.Controls.MessageType.Error;
                MessageLabelText = Resources.NDDataSource_StatusOfDefault_Error;
                Text = string.Empty;
                SecondaryText = string.Empty;
                // In the error state the tooltip repeats the error text and the image is the one
                // for no data source type.
                Image = NAEnumConverter.NDDataSourceTypeToImage(ServiceContract.NDDataSourceType.None, false, 32);
                TooltipHeader = Resources.NewNALayerGalleryItem_Group_DataSource;
                Tooltip = MessageLabelText;
            }
        }

        #region Binding Properties

        public object Model { get; }

        /// <summary>
        /// Typed view of Model, which is null when Model is null.
        /// </summary>
        public NDDataSourceConnectionModel NDDataSourceSourceConnectionModel => Model as NDDataSourceConnectionModel;

        /// <summary>
        /// False for a null model, matching the branch chosen in the constructor.
        /// </summary>
        public bool HasData => NDDataSourceSourceConnectionModel?.HasData ?? false;

        public Framework.Controls.MessageType MessageLabelType { get; }

        public string MessageLabelText { get; }

        public string HelpContextID { get; }
        #endregion

        #region Browse Properties
        public ICommand BrowseCmd { get; }
        public string BrowseCaption
        {
            get
            {
                return Resources.NewNALayerGalleryItem_SelectDataSource_LauncherText;
            }
        }
        #endregion

        #region Gallery Item Text Properties
        public string ImageKey { get; private set; }
        public ImageSource Image { get; private set; }
        public string TooltipHeader { get; private set; }
        #endregion

        #region Value Properties

        public string SecondaryText { get; private set; }

        /// <summary>
        /// Precondition: the connection model must be non-null, because this getter and the two
        /// below call into it without a null check.
        /// </summary>
        public string OrganizationName
        {
            get
            {
                return NDDataSourceSourceConnectionModel.OrganizationName.QueryHeaderedValueString(
                    Resources.NDDataSource_Header_OrganizationName, true);
            }
        }

        public string AssociatedNetworkDatasetLayers
        {
            get
            {
                return NDDataSourceSourceConnectionModel.QueryConsolidatedAssociatedNetworkDatasetLayersQualifiedNamePaths(true, 80, true, true);
            }
        }

        public string AssociatedNetworkAnalystLayers
        {
            get
            {
                return NDDataSourceSourceConnectionModel.QueryConsolidatedAssociatedNetworkAnalystLayersQualifiedNamePaths(true, 80, true, true);
            }
        }
        #endregion
    }
}
