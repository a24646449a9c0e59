/*
 * Supports the network analysis ribbon with three groups of types. A template selector picks a WPF
 * data template by the runtime type of a gallery item. A family of gallery items describes the
 * default network dataset source, and a family of buttons opens the load-locations tool dialog for
 * one kind of sublayer. The gallery items share a base whose Enabled is false, and only the change
 * item overrides it to true. The value item takes its text, description, image and multi-line
 * tooltip from an NDSourceConnectionModel, and each button runs its own tool dialog view model
 * against the first network analysis layer in the analysis context.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Environment = System.Environment;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    #region DataTemplateSelector

    public sealed class DataTemplateSelectorForNALayerFactoryAndSourceItems : DataTemplateSelector
    {
        #region NALayerFactoryAndSource ItemTypeMap
        public DataTemplate NALayerOfSolveTypeFactoryTemplate { get; set; }
        #endregion NALayerFactoryAndSource ItemTypeMap

        #region NDSource ItemTypeMap
        public DataTemplate DefaultNDSourceHeaderTemplate { get; set; }
        public DataTemplate DefaultNDSourceStatusTemplate { get; set; }
        public DataTemplate DefaultNDSourceValueTemplate { get; set; }
        public DataTemplate DefaultNDSourceChangeTemplate { get; set; }
        #endregion NDSource ItemTypeMap

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item, and any type not matched below, gets no template (null).
            if (item == null) return null;

            #region NALayerFactoryAndSource ItemTypeMap selection

            // Matching is by runtime type, and a template property left unset also gives null for
            // its item type.
            if (item is NALayerOfSolveTypeFactoryGalleryItem)
            {
                return NALayerOfSolveTypeFactoryTemplate;
            }

            #endregion NALayerFactoryAndSource ItemTypeMap selection



            #region NDSource ItemTypeMap selection

            if (item is DefaultNDSourceHeaderGalleryItem)
            {
                return DefaultNDSourceHeaderTemplate;
            }

            if (item is DefaultNDSourceStatusGalleryItem)
            {
                return DefaultNDSourceStatusTemplate;
            }

            if (item is DefaultNDSourceValueGalleryItem)
            {
                return DefaultNDSourceValueTemplate;
            }

            if (item is DefaultNDSourceChangeGalleryItem)
            {
                return DefaultNDSourceChangeTemplate;
            }
            #endregion NDSource ItemTypeMap selection

            return null;
        }
    }
    #endregion

    #region NDSource GalleryItems

    #region DefaultNDSource
    #region DefaultNDSourceValue
    /// <summary>
    /// Base for the default-source gallery items; its text is passed on, and the other three base
    /// constructor strings are empty.
    /// </summary>
    class DisablableGalleryItem : GalleryItem
    {
        internal DisablableGalleryItem(string text = "")
            : base(text, string.Empty, "", "")
        {
        }

        public virtual bool Enabled
        {
            get
            {
                // Reports disabled unless a subclass overrides this.
                return false;
            }
        }

        /// <summary>
        /// Holds the object the subclass was built from; the value item stores an
        /// NDSourceConnectionModel here and reads it back with an as-cast.
        /// </summary>
        protected object Model { get; set; }
    }

    sealed class DefaultNDSourceValueGalleryItem : DisablableGalleryItem
    {
        internal DefaultNDSourceValueGalleryItem(NDSourceConnectionModel ndscm)
            : base("")
        {
            Model = ndscm;
            // ResetProperties is internal, so the displayed properties can be recomputed later
            // from the same model.
            ResetProperties();
        }

        internal void ResetProperties()
        {
            var ndscm = Model as NDSourceConnectionModel;
            if (ndscm != null)
            {
                Text = ndscm.Data.Name;

                // With a service connection the description names the signed-in user; otherwise it
                // shows the dataset's parent location.
                Description = (ndscm.UsesService) ?
                    string.Format(Resources.NDSourceDefault_NAService_SignedInAs_Format_UserNameArg, ndscm.Data.UserName)
                    : ndscm.Data.ParentLocation;

                Image = NAEnumConverter.NDSourceTypeToImage(ndscm.SourceType, 32);

                Tooltip = ConstructTooltip();
            }
            else
            {
                // Without a model the item is blank but still shows the AGOL source image.
                Text = string.Empty;
                Description = string.Empty;

                Image = NAEnumConverter.NDSourceTypeToImage(NDSourceType.AGOL, 32);
                Tooltip = string.Empty;
            }

            // The tooltip header is set in both branches.
            TooltipHeader = Resources.NDSourceDefault_Header;
        }

        private string ConstructTooltip()
        {
            var ndSourceModel = Model as NDSourceConnectionModel;
            if (ndSourceModel == null)
                return string.Empty;

            var ndSourceType = NAEnumConverter.NDSourceTypeToString(ndSourceModel.SourceType);

            //Header: Value
            var format = Resources.HeaderValuePair_Format_HeaderArg0_ValueArg1;

            var lines = new System.Collections.Generic.List<string>();

            // An undefined source type, None or the enum default, gives an empty tooltip even when
            // a model exists.
            if (ndSourceModel.SourceType == NDSourceType.None || ndSourceModel.SourceType == default(NDSourceType))//undefined
                return string.Empty;

            // Each line is a localized header and its value, combined with the same header-value
            // format.
            lines.Add(string.Format(format, Resources.NDSourceDefault_Header_NDSourceType, ndSourceType));

            // Service sources list the organization, URL and user; other sources list the parent
            // location, dataset name and location.
            if (ndSourceModel.UsesService)
            {
                lines.Add(string.Format(format, Resources.NDSourceDefault_Header_OrganizationName,
                    ndSourceModel.Data.ParentLocation));
                lines.Add(string.Format(format, Resources.NDSourceDefault_Header_URL, ndSourceModel.Data.Url));
                lines.Add(string.Format(format, Resources.NDSourceDefault_Header_User, ndSourceModel.Data.UserName));
            }
            else
            {
                lines.Add(string.Format(format, Resources.NDSourceDefault_Header_ParentLocation,
                    ndSourceModel.Data.ParentLocation));
                lines.Add(string.Format(format, Resources.NDSourceDefault_Header_NetworkDataset,
                    ndSourceModel.Data.Name));
                lines.Add(string.Format(format, Resources.NDSourceDefault_Header_Location, ndSourceModel.DescribeUrl));
            }

            // For a service source the result is four lines, namely source type, organization, URL
            // and user, separated by Environment.NewLine.
            return string.Join(Environment.NewLine, lines.ToArray());
        }

        public string ImageKey { get; private set; }

        public ImageSource Image { get; private set; }

        public string Description { get; private set; }

        public string TooltipHeader { get; private set; }
    }
    #endregion DefaultSolverValue

    #region DefaultSolverHeader
    sealed class DefaultNDSourceHeaderGalleryItem : DisablableGalleryItem
    {
        public string HeaderText { get; set; }

        public DefaultNDSourceHeaderGalleryItem()
            : base("")
        {
        }
    }
    #endregion DefaultSolverHeader

    #region DefaultSolverStatus
    sealed class DefaultNDSourceStatusGalleryItem : DisablableGalleryItem
    {
        public string MessageLabelText { get; set; }
        public string MessageType { get; set; }

        public DefaultNDSourceStatusGalleryItem()
            : base("")
        {
        }
    }
    #endregion DefaultSolverStatus

    #region DefaultSolverChange
    sealed class DefaultNDSourceChangeGalleryItem : DisablableGalleryItem
    {
        /// <summary>
        /// The launcher text comes from resources, and the command is exposed unchanged as
        /// BrowseCmd.
        /// </summary>
        public DefaultNDSourceChangeGalleryItem(System.Windows.Input.ICommand cmd)
            : base(Resources.NDSourceDefaultChange_LauncherText)
        {
            this.BrowseCmd = cmd;
        }

        #region DefaultNDSourceChangeGalleryItem Members
        /// <summary>
        /// Of the gallery items shown here, only this one reports enabled.
        /// </summary>
        public override bool Enabled
        {
            get { return true; }
        }
        #endregion DefaultNDSourceChangeGalleryItem Members

        public System.Windows.Input.ICommand BrowseCmd { get; }
    }
    #endregion DefaultSolverChange
    #endregion DefaultSolver
  
    #endregion Solver GalleryItems

    #region abstract LoadLocationsButtonBase
    /// <summary>
    /// Base for buttons that open the load-locations tool dialog for the sublayer type that a
    /// subclass passes in.
    /// </summary>
    abstract class LoadLocationsButtonBase : ArcGIS.Desktop.Framework.Contracts.Button
    {
        protected NASubDataLayerType NASubDataLayerType { get; private set; }
        protected NAGPToolDialogViewModel ToolDialogVM { get; private set; }


        protected LoadLocationsButtonBase(NASubDataLayerType subDataLayerType = NASubDataLayerType.None)
            : base()
        {
            // Each button instance owns one dialog view model and reuses it on every click.
            ToolDialogVM = new NAGPToolDialogViewModel();
            this.NASubDataLayerType = subDataLayerType;
        }

        protected override async void OnClick()
        {
            // The click does nothing when the analysis context has no network analysis layers.
            var naLayerIdnts = NetworkAnalysisTransportationModule.AnalysisContext.NALayerIdentifiers.ToArray();
            if (!naLayerIdnts.Any())
                return;

            // When there are several layer identifiers, only the first is used.
            var mapLayerUri = naLayerIdnts.ElementAt(0);
            // The load-locations parameter source is built for this button's sublayer type, with
            // null as its second argument.
            var analysisBackend = new Utility.NAGPToolParameterValuesSourceLoadLocations(NASubDataLayerType, null);

            // The dialog is shown only when initialization returns true, and Progressor.None means
            // no progress display is used.
            if (await ToolDialogVM.InitializeAsync(mapLayerUri, analysisBackend, null, Progressor.None))
            {
                ToolDialogVM.ShowDialog();
            }
        }
    }
    #endregion abstract LoadLocationsButtonBase

    #region sealed LoadLocationsButtons
    /// <summary>
    /// Each sealed button only fixes the sublayer type passed to the base; the nine variants cover
    /// facilities, stops, incidents, demand points, origins, destinations and barriers of the three
    /// geometry kinds.
    /// </summary>
    sealed class LoadLocationsFacilitiesButton : LoadLocationsButtonBase
    {
        internal LoadLocationsFacilitiesButton()
            : base(NASubDataLayerType.Facilities)
        { }
    }

    sealed class LoadLocationsStopsButton : LoadLocationsButtonBase
    {
        internal LoadLocationsStopsButton()
            : base(NASubDataLayerType.Stops)
        { }
    }

    sealed class LoadLocationsIncidentsButton : LoadLocationsButtonBase
    {
        internal LoadLocationsIncidentsButton()
            : base(NASubDataLayerType.Incidents)
        { }
    }

    sealed class LoadLocationsDemandPointsButton : LoadLocationsButtonBase
    {
        internal LoadLocationsDemandPointsButton()
            : base(NASubDataLayerType.DemandPoints)
        { }
    }

    sealed class LoadLocationsOriginsButton : LoadLocationsButtonBase
    {
        internal LoadLocationsOriginsButton()
            : base(NASubDataLayerType.Origins)
        { }
    }

    sealed class LoadLocationsDestinationsButton : LoadLocationsButtonBase
    {
        internal LoadLocationsDestinationsButton()
            : base(NASubDataLayerType.Destinations)
        { }
    }

    sealed class LoadLocationsPointBarriersButton : LoadLocationsButtonBase
    {
        internal LoadLocationsPointBarriersButton()
            : base(NASubDataLayerType.PointBarriers)
        { }
    }

    sealed class LoadLocationsPolylineBarriersButton : LoadLocationsButtonBase
    {
        internal LoadLocationsPolylineBarriersButton()
            : base(NASubDataLayerType.PolylineBarriers)
        { }
    }

    sealed class LoadLocationsPolygonBarriersButton : LoadLocationsButtonBase
    {
        internal LoadLocationsPolygonBarriersButton()
            : base(NASubDataLayerType.PolygonBarriers)
        { }
    }
    #endregion sealed LoadLocationsButtons
}
