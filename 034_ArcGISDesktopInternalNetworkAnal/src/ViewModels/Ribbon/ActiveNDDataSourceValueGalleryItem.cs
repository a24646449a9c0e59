/*
 * Shows the active network data source as one ribbon gallery entry. Reset copies text, image,
 * credit flag and tooltip from a connection model into properties with private setters, then
 * raises a change notification for each bound property so the view refreshes. When there is no
 * model, or the model has no data, it clears those values and shows a status message instead.
 * Command properties forward to the injected command set, and the "Can" properties ask those
 * commands' CanExecute each time they are read.
 */
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using static ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Constants;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class ActiveNDDataSourceValueGalleryItem : GalleryItemNotifyPropertyChangedBase
    {
        /// <summary>
        /// The base receives empty text and tooltip and a null image, because Reset fills all of
        /// them at the end of construction.
        /// </summary>
        internal ActiveNDDataSourceValueGalleryItem(NDDataSourceConnectionModel dscm, IActiveNetworkDataSourceCommands cmds)
            : base("", null, "", NASolveRes.NewNALayerGalleryItem_Group_DataSource)
        {
            // Commands must be set before Reset runs, because Reset's empty branch reads
            // CanUpdateActiveNetworkSource, which depends on Commands.
            this.Commands = cmds;
            this.HelpContextIDForMakeNewNALayer = "120001066";
            this.HelpContextIDForConsumesCredits = HelpContextIDs.ServiceCreditsAndLimits.NetworkAnalyst_Credits;
            this.HelpContextIDForHasServiceLimits = HelpContextIDs.ServiceCreditsAndLimits.NetworkAnalyst_Limits;
            this.Reset(dscm);
        }

        /// <summary>
        /// Returns the tooltip. After Reset this is either the model's summary or the status
        /// message.
        /// </summary>
        public override string ToString()
        {
            return base.Tooltip;
        }

        /// <summary>
        /// Can be called again to rebind to another model. A null model is allowed:
        /// HasActiveNetworkSource is then false, so the empty branch runs without dereferencing it.
        /// </summary>
        public void Reset(NDDataSourceConnectionModel dscm)
        {
            this.Model = dscm;
            // Local descriptions longer than 70 characters are shortened with an ellipsis for
            // display. Service-based descriptions are shown whole, and the tertiary text is never
            // shortened.
            int maxAbbrevSize = 70;
            if (this.HasActiveNetworkSource)
            {
                this.MessageLabel = string.Empty;
                this.ActiveDataSourceType = dscm.CategoryType;
                // The unshortened descriptions are kept in private properties, separate from the
                // display text.
                this.FullPrimaryActiveItemInfo = dscm.QueryPrimaryDescription();
                this.FullSecondaryActiveItemInfo = dscm.QuerySecondaryDescription();
                this.FullTertiaryActiveItemInfo = dscm.QueryTertiaryDescription();
                this.Text = dscm.UsesService ? this.FullPrimaryActiveItemInfo : this.FullPrimaryActiveItemInfo.GetEllipsisAbbreviatedPath(maxAbbrevSize);
                this.SecondaryActiveItemText = dscm.UsesService ? this.FullSecondaryActiveItemInfo : this.FullSecondaryActiveItemInfo.GetEllipsisAbbreviatedPath(maxAbbrevSize);
                this.TertiaryActiveItemText = this.FullTertiaryActiveItemInfo;
                this.Image = NAEnumConverter.NDDataSourceTypeToImage(dscm.CategoryType, false, 32);
                this.AnyAnalysisTypeConsumesCredits = dscm.AnyAnalysisTypeConsumesCredits;
                this.TooltipHeader = NASolveRes.NewNALayerGalleryItem_Group_DataSource;
                this.Tooltip = dscm.QuerySummary(true, 100);
            }
            else
            {
                // A missing source gets one of two messages. If the selector dialog command can
                // run, the default is simply not set. Otherwise the message reports a broken
                // context layer.
                if (CanUpdateActiveNetworkSource)
                {
                    this.MessageLabel = NASolveRes.NDDataSource_StatusOfDefault_NotSet;
                }
                else
                {
                    this.MessageLabel = NASolveRes.NDDataSource_StatusOfDefault_ContextLayerBroken;
                }
                this.ActiveDataSourceType = NDDataSourceType.None;
                this.FullPrimaryActiveItemInfo = string.Empty;
                this.FullSecondaryActiveItemInfo = string.Empty;
                this.FullTertiaryActiveItemInfo = string.Empty;
                this.Text = string.Empty;
                this.SecondaryActiveItemText = string.Empty;
                this.TertiaryActiveItemText = string.Empty;
                // The icon for the None type is still loaded, so the entry never has a null image.
                this.Image = NAEnumConverter.NDDataSourceTypeToImage(NDDataSourceType.None, false, 32);
                this.AnyAnalysisTypeConsumesCredits = false;
                this.TooltipHeader = NASolveRes.NewNALayerGalleryItem_Group_DataSource;
                this.Tooltip = this.MessageLabel;
            }
            // The setters above raise no events, so this block is the only way the view learns of
            // changes. The computed properties DataSource, CanUpdateActiveNetworkSource,
            // HasActiveNetworkSource and CanResetCachedNetworkSource are notified too, because
            // their values may change with the new model. Each string must match its property name
            // exactly.
            this.NotifyPropertyChanged("ActiveDataSourceType");
            this.NotifyPropertyChanged("DataSource");
            this.NotifyPropertyChanged("CanUpdateActiveNetworkSource");
            this.NotifyPropertyChanged("HasActiveNetworkSource");
            this.NotifyPropertyChanged("CanResetCachedNetworkSource");
            this.NotifyPropertyChanged("MessageLabel");
            this.NotifyPropertyChanged("Text");
            this.NotifyPropertyChanged("SecondaryActiveItemText");
            this.NotifyPropertyChanged("TertiaryActiveItemText");
            this.NotifyPropertyChanged("Image");
            this.NotifyPropertyChanged("AnyAnalysisTypeConsumesCredits");
            this.NotifyPropertyChanged("TooltipHeader");
            this.NotifyPropertyChanged("Tooltip");
        }

        /// <summary>
        /// May be null. Every command property then returns null, and every "Can" property returns
        /// false.
        /// </summary>
        public IActiveNetworkDataSourceCommands Commands { get; }
        /// <summary>
        /// Stored as object. DataSource casts it back and yields null if the cast fails.
        /// </summary>
        public object Model { get; private set; }
        public NDDataSourceConnectionModel DataSource { get { return this.Model as NDDataSourceConnectionModel; } }

        public string MessageLabel { get; private set; }

        public string HelpContextIDForMakeNewNALayer { get; private set; }
        public string HelpContextIDForConsumesCredits { get; private set; }
        public string HelpContextIDForHasServiceLimits { get; private set; }

        #region View Model Commands

        // Click actions. Action has the same value as name of command property.
        public ICommand OpenPortalOrLocalNetworkDataSourceSelectorDialogCmd => this.Commands?.OpenPortalOrLocalNetworkDataSourceSelectorDialogCmd;
        /// <summary>
        /// The name differs from the forwarded member, which is
        /// CopyActiveNetworkSourceToClipboardCmd.
        /// </summary>
        public ICommand CopyDataSourceToClipboardCmd => this.Commands?.CopyActiveNetworkSourceToClipboardCmd;
        public ICommand ResetCachedNetworkSourceCmd => this.Commands?.ResetCachedNetworkSourceCmd;
        public ICommand ShowOptionsNetworkSourceCmd => this.Commands?.ShowOptionsNetworkSourceCmd;

        #endregion
        #region UI Updaters

        // The "can" values that control the enabled state of buttons on the gallery.
        public bool CanUpdateActiveNetworkSource => this.OpenPortalOrLocalNetworkDataSourceSelectorDialogCmd?.CanExecute(null) ?? false;
        /// <summary>
        /// False when no model is set or the model reports no data. This decides which branch Reset
        /// takes.
        /// </summary>
        public bool HasActiveNetworkSource => this.DataSource?.HasData ?? false;
        public bool CanResetCachedNetworkSource => this.ResetCachedNetworkSourceCmd?.CanExecute(null) ?? false;
        #endregion
        #region Properties that support the UI and Tooltip information

        // Configures the controls of the gallery item to represent the state of the active data source.
        public NDDataSourceType ActiveDataSourceType { get; private set; }

        public string SecondaryActiveItemText { get; private set; }

        public string TertiaryActiveItemText { get; private set; }
        /// <summary>
        /// A null organization name is replaced by an empty string before the header is applied.
        /// </summary>
        public string OrganizationName => (this.DataSource?.OrganizationName ?? string.Empty).QueryHeaderedValueString(NASolveRes.NDDataSource_Header_OrganizationName, true);

        public bool AnyAnalysisTypeConsumesCredits { get; private set; }

        public string TooltipHeader { get; private set; }

        public string ImageKey { get; private set; }
        public ImageSource Image { get; private set; }

        public ulong SubsetOfCreditConsumingAnalysisTypesEncodedValue => this.DataSource.SubsetOfCreditConsumingAnalysisTypesEncodedValue;
        /// <summary>
        /// Both path summaries are queried from the data source on every read rather than cached by
        /// Reset.
        /// </summary>
        public string ConsolidatedAssociatedNetworkDatasetLayersQualifiedNamePaths => this.DataSource.QueryConsolidatedAssociatedNetworkDatasetLayersQualifiedNamePaths(true, 80, true, true);
        public string ConsolidatedAssociatedNetworkAnalystLayersQualifiedNamePaths => this.DataSource.QueryConsolidatedAssociatedNetworkAnalystLayersQualifiedNamePaths(true, 80, true, true);

        /// <summary>
        /// Holds the unshortened primary description, which Reset uses to derive Text.
        /// </summary>
        private string FullPrimaryActiveItemInfo { get; set; }

        private string FullSecondaryActiveItemInfo { get; set; }

        private string FullTertiaryActiveItemInfo { get; set; }

        #endregion
    }
}
