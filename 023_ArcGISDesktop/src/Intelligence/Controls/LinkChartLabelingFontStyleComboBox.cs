/*
 * Keeps a ribbon font-style combo box in step with the link chart labels that are selected, and
 * applies the chosen style back to them. The constructor hooks three selection collections and
 * three property-change events, and each handler, once its filter passes, starts RefreshAsync
 * without awaiting it. QuerySelectedFontsAsync hands LinkChartLabelingHelper the one style name
 * shared by the selected entities, or failing that by the selected relationships. ApplyAsync
 * replaces every incoming style with the box's text before writing fonts through the same helper.
 * The finalizer undoes the hooks and clears the subscription tokens.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
// Modules is a class, not a namespace: its members are imported statically.
using static ArcGIS.Desktop.Intelligence.Common.Modules;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Intelligence.Controls
{
    internal class LinkChartLabelingFontStyleComboBox : FontStyleComboBox
    {
        /// <summary>
        /// Tokens are kept so the finalizer can unsubscribe each event; each is null before
        /// subscribing and after cleanup.
        /// </summary>
        private SubscriptionToken _mapMemberChangedEventToken;
        private SubscriptionToken _linkChartEntityPropertiesChangedEventToken;
        private SubscriptionToken _linkChartRelationshipPropertiesChangedToken;

        internal LinkChartLabelingFontStyleComboBox()
            : base()
        {
            // The selection collections are reachable only through the module's ActiveTOC, so with
            // no module no collection handlers are added and only the event subscriptions below
            // are made.
            if (InternalMappingModule != null)
            {
                CollectionChangedEventManager.AddHandler(InternalMappingModule.ActiveTOC.SelectedLinkChartEntities as INotifyCollectionChanged, SelectedLinkChartEntities_CollectionChanged);
                CollectionChangedEventManager.AddHandler(InternalMappingModule.ActiveTOC.SelectedLinkChartRelationships as INotifyCollectionChanged, SelectedLinkChartRelationships_CollectionChanged);
                CollectionChangedEventManager.AddHandler(InternalMappingModule.ActiveTOC.SelectedLinkCharts as INotifyCollectionChanged, SelectedLinkCharts_CollectionChanged);
            }

            // Passing false asks the event not to keep this subscriber alive, so the combo box can
            // still be finalized while subscribed.
            _mapMemberChangedEventToken = MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged, false);
            _linkChartEntityPropertiesChangedEventToken = LinkChartEntityPropertiesChangedEvent.Subscribe(OnLinkChartEntityPropertiesChanged, false);
            _linkChartRelationshipPropertiesChangedToken = LinkChartRelationshipPropertiesChangedEvent.Subscribe(OnLinkChartRelationshipPropertiesChanged, false);

            // Fills the box with the current selection's style at creation; the call is not
            // awaited, so the constructor returns before the refresh finishes.
            ProHelper.NonAwaitCall(RefreshAsync);
        }

        /// <summary>
        /// Cleanup runs here only when the object is finalized. The collection handlers are held
        /// weakly, so they do not keep the instance reachable until then.
        /// </summary>
        ~LinkChartLabelingFontStyleComboBox()
        {
            if (InternalMappingModule != null)
            {
                (InternalMappingModule.ActiveTOC.SelectedLinkChartEntities as INotifyCollectionChanged).CollectionChanged -= SelectedLinkChartEntities_CollectionChanged;
                (InternalMappingModule.ActiveTOC.SelectedLinkChartRelationships as INotifyCollectionChanged).CollectionChanged -= SelectedLinkChartRelationships_CollectionChanged;
                (InternalMappingModule.ActiveTOC.SelectedLinkCharts as INotifyCollectionChanged).CollectionChanged -= SelectedLinkCharts_CollectionChanged;
            }

            // Each token is checked on its own, so cleanup still runs for the tokens that were set
            // even if another one is null.
            if (_mapMemberChangedEventToken != null)
                MapMemberPropertiesChangedEvent.Unsubscribe(_mapMemberChangedEventToken);
            if (_linkChartEntityPropertiesChangedEventToken != null)
                LinkChartEntityPropertiesChangedEvent.Unsubscribe(_linkChartEntityPropertiesChangedEventToken);
            if (_linkChartRelationshipPropertiesChangedToken != null)
                LinkChartRelationshipPropertiesChangedEvent.Unsubscribe(_linkChartRelationshipPropertiesChangedToken);

            _mapMemberChangedEventToken = null;
            _linkChartEntityPropertiesChangedEventToken = null;
            _linkChartRelationshipPropertiesChangedToken = null;
        }

        protected override Task<FontInfos> QuerySelectedFontsAsync()
        {
            // An empty name here means no selection or no single shared style.
            return LinkChartLabelingHelper.QuerySelectedFonts(QueryFontStyleName());
        }

        /// <summary>
        /// Entities take precedence: when any entity is selected, the selected relationships are
        /// not looked at, even if there are some.
        /// </summary>
        private string QueryFontStyleName()
        {
            IReadOnlyList<LinkChartEntity> linkChartEntitySets = LinkChartTOCHelper.GetSelectedEntities();
            if (linkChartEntitySets != null && linkChartEntitySets.Count != 0)
            {
                return QueryFontStyleLinkChartEntities(linkChartEntitySets);
            }

            IReadOnlyList<LinkChartRelationship> linkChartRelationship = LinkChartTOCHelper.GetSelectedRelationships();
            if (linkChartRelationship != null && linkChartRelationship.Count != 0)
            {
                return QueryFontStyleLinkChartRelationships(linkChartRelationship);
            }
            return String.Empty;
        }

        private string QueryFontStyleLinkChartEntities(IReadOnlyList<LinkChartEntity> linkChartNodeSets)
        {
            if (linkChartNodeSets == null || linkChartNodeSets.Count == 0)
                return string.Empty;

            // A missing LabelingInfo counts as an empty style, so styles Bold and Bold give one
            // distinct value and Bold is returned, while Bold plus a missing LabelingInfo give two
            // values and the result is empty.
            var mnStyles = linkChartNodeSets.Select(x => x.LabelingInfo?.FontStyleName ?? string.Empty).Distinct().ToArray();
            if (mnStyles.Length == 1)
            {
                return mnStyles[0];
            }

            return string.Empty;
        }

        private string QueryFontStyleLinkChartRelationships(IReadOnlyList<LinkChartRelationship> linkChartRelationships)
        {
            if (linkChartRelationships == null || linkChartRelationships.Count == 0)
                return string.Empty;

            // Same rule as for entities: one distinct style is returned, and mixed styles give an
            // empty string.
            var mnStyles = linkChartRelationships.Select(x => x.LabelingInfo?.FontStyleName ?? string.Empty).Distinct().ToArray();
            if (mnStyles.Length == 1)
            {
                return mnStyles[0];
            }

            return string.Empty;
        }

        public override Task ApplyAsync(IList<string> fontNames, IList<string> fontStyles, IList<FontType> fontTypes,
            IList<CIMFontVariation[]> fontVariations)
        {
            // The combo box text is the style the user picked or typed.
            string styleName = Text;
            if (!string.IsNullOrWhiteSpace(styleName))
            {
                // A non-blank text replaces each style in the list, and the count is kept so
                // positions still line up with fontNames and fontTypes; blank or whitespace text
                // leaves the incoming styles as they are.
                fontStyles = Enumerable.Repeat(styleName, fontStyles.Count).ToList();
            }

            return LinkChartLabelingHelper.ApplyFontAsync(fontNames, fontStyles, fontTypes);
        }

        private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
        {
            // Events without hints are ignored outright.
            if (obj.EventHints == null)
            {
                return;
            }

            // Only changes that touch at least one link chart map member are of interest.
            bool ContainsLinkChart = obj.MapMembers.Any(x => x is Internal.Mapping.LinkChart);
            if (!ContainsLinkChart)
            {
                return;
            }

            // Among link chart changes, only a name change triggers a refresh.
            if (obj.EventHints.Contains(MapMemberEventHint.Name))
            {
                ProHelper.NonAwaitCall(RefreshAsync);
            }
        }

        private void OnLinkChartEntityPropertiesChanged(LinkChartEntityPropertiesChangedEventArgs obj)
        {
            // Entity property changes matter only while at least one entity is selected.
            bool containsLinkChartEntity = LinkChartTOCHelper.GetSelectedEntitiesAsHashSet().Any();
            if (!containsLinkChartEntity)
                return;

            // A refresh runs when the label font name, font size or font style name changes; other
            // entity properties are ignored.
            if (obj.Properties.Contains(LinkChartEntityProperty.LabelFontName) ||
                obj.Properties.Contains(LinkChartEntityProperty.LabelingInfo_FontSize) ||
                obj.Properties.Contains(LinkChartEntityProperty.LabelingInfo_FontStyleName))
            {
                ProHelper.NonAwaitCall(RefreshAsync);
            }
        }

        private void OnLinkChartRelationshipPropertiesChanged(LinkChartRelationshipPropertiesChangedEventArgs obj)
        {
            // Relationship property changes matter only while at least one relationship is
            // selected.
            bool containsLinkChartRelationship = LinkChartTOCHelper.GetSelectedRelationshipsAsHashSet().Any();
            if (!containsLinkChartRelationship)
                return;

            // Same filter as for entities: label font name, font size or font style name.
            if (obj.Properties.Contains(LinkChartRelationshipProperty.LabelFontName) ||
                obj.Properties.Contains(LinkChartRelationshipProperty.LabelingInfo_FontSize) ||
                obj.Properties.Contains(LinkChartRelationshipProperty.LabelingInfo_FontStyleName))
            {
                ProHelper.NonAwaitCall(RefreshAsync);
            }
        }

        private void SelectedLinkCharts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only a Reset of the link chart selection is handled; adds, removes and other actions
            // are ignored.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // The refresh is skipped when the sender is not a list of link charts or holds
                // more than one, so it runs for zero or one selected chart.
                if (sender is not IList<Internal.Mapping.LinkChart> linkCharts || linkCharts.Count > 1)
                    return;

                ProHelper.NonAwaitCall(RefreshAsync);
            }
        }

        private void SelectedLinkChartEntities_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            // Selection changes are ignored until the TOC's most recently selected entity has been
            // initialized.
            if (!LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartEntityIsInitialized)
                return;

            ProHelper.NonAwaitCall(RefreshAsync);
        }

        private void SelectedLinkChartRelationships_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Relationship selection changes are ignored until the TOC's most recently selected
            // relationship has been initialized.
            if (!LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartRelationshipIsInitialized)
                return;

            ProHelper.NonAwaitCall(RefreshAsync);
        }
    }
}
