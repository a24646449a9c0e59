/*
 * Dock-pane view model that shows and edits the symbol of the single type selected in the table of
 * contents of the active knowledge graph investigation view. It tracks an associated view and
 * selected type, and subscribes to pane, portal and investigation events while visible; those
 * handlers lead to UpdateFromPane or UpdateSymbologyPane. UpdateSymbologyPane sets the caption and
 * rechecks portal and server state through BlockSymbologyPane on the queued thread. It then reads
 * the type's stored symbol, falls back to a default one, and loads the result into a
 * SymbolPickerViewModel. The picker calls back into ApplySymbols, which writes the chosen symbol
 * into the type info. IsPaneBlocked and PaneBlockedMessage are derived from the flags these steps
 * set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    // SymbologyPaneVM is a singleton; persistent regardless of how many SymbologyPane's there are
    internal class SymbologyPaneVM : DockPane, ISymbolApply
    {
        /// <summary>
        /// This is null when the selection is not exactly one symbolizable type. IsPaneBlocked,
        /// PaneBlockedMessage and ApplySymbols all read it.
        /// </summary>
        internal KnowledgeGraphTreeTypeViewModel _selectedType;
        /// <summary>
        /// The investigation view the pane follows. Events from other views are ignored by
        /// comparing InstanceID or the investigation path against this view.
        /// </summary>
        internal KnowledgeGraphViewVM _associatedInvestigationView;
        /// <summary>
        /// Guards EventSubscription so that repeated subscribe calls from the constructor and
        /// OnShow register each handler only once.
        /// </summary>
        private bool _hookedEvents = false;

        public SymbologyPaneVM()
        {
            // Subscribing at construction lets active-pane changes be tracked even before the pane
            // is first shown.
            EventSubscription(true);
        }

        protected override void OnShow(bool isVisible)
        {
            if (isVisible)
            {
                // Hook events if symbology pane is ever made visible
                EventSubscription(true);
            }
        }


        protected override void OnActivate(bool isActive)
        {
            if (isActive)
            {
                // On activation the pane re-syncs to whichever pane is currently active, because
                // events may have been unhooked while it was hidden.
                UpdateFromPane(FrameworkApplication.Panes.ActivePane);
            }

            base.OnActivate(isActive);
        }

        protected override void OnHidden()
        {
            // Unhook events to save on perfomance
            EventSubscription(false);
            // Both values are dropped on hide. The next UpdateSymbologyPane recreates the picker
            // through "??=" and reloads the symbol.
            SymbolReferenceXML = null;
            SymbolPickerContent = null;

            base.OnHidden();
        }

        #region TOC Selection Changed
        /// <summary>
        /// Runs as async void, so exceptions from UpdateSymbologyPane are not observed by the event
        /// publisher.
        /// </summary>
        private async void OnInvestigationViewTocSelectionChanged(Tuple<List<KnowledgeGraphTreeBaseViewModel>, uint> tuple)
        {
            // Ignore change if it is not from same IView
            if (_associatedInvestigationView == null || _associatedInvestigationView.InstanceID != tuple.Item2)
                return;

            var (selItems, _) = tuple;
            // Needs exactly one selected item that is a symbolizable type and is neither a query
            // definition nor provenance by property. For example, selecting two types sets
            // _selectedType to null, and the pane shows the invalid-selection message.
            if (selItems.Count == 1 && selItems[0] is KnowledgeGraphTreeTypeViewModel type && type.CanSetSymbology &&
                type is not KnowledgeGraphTreeQueryDefinitionViewModel and not KnowledgeGraphTreeProvenanceByPropertyViewModel)
            {
                _selectedType = type;
            }
            else
            {
                _selectedType = null;
            }

            // Cleared so that the previous type's symbol is not kept if loading the new one fails.
            SymbolReferenceXML = null;
            await UpdateSymbologyPane();
        }
       
        #endregion TOC Selection Changed

        #region Investigation Events
        private async Task OnInvestigationEvent(InvestigationEventArgs args)
        {
            // The investigation path must match. SymbologyUpdated also needs an event value of
            // type Tuple<string, uint?> whose Item2 equals this view's InstanceID, while Refresh
            // only needs the path match.
            if (_associatedInvestigationView != null &&  // Refresh from pane contents
                _associatedInvestigationView.InvestigationCimPath.Equals(args.InvestigationPath))
            {
                if (args.InvestigationEventAction == InvestigationEventAction.SymbologyUpdated)
                {
                    if ((args.EventValue as Tuple<string, uint?>) is Tuple<string, uint?> stringInt &&
                        stringInt.Item2.HasValue && stringInt.Item2.Value == _associatedInvestigationView.InstanceID)
                        await UpdateFromPane(_associatedInvestigationView);
                }
                else if (args.InvestigationEventAction == InvestigationEventAction.Refresh)
                    await UpdateFromPane(_associatedInvestigationView);
            }
        }

        private async void OnPortalSignOnChanged(PortalSignOnChangedEventArgs obj)
        {
            try
            {
                // Only acts when a view with a data connection is associated. The connection is
                // compared against the signed-on portal's URI, and any failure in the check is
                // swallowed so the async void handler cannot raise.
                if ((_associatedInvestigationView?.DataConnection) != null)
                {
                    var isConnectedToAssoscPortalwithKGS = await Utilities.IsConnectedToPortalWithKGS(XmlUtil.ToXml(_associatedInvestigationView.DataConnection), obj?.Portal?.PortalUri);

                    // BlockSymbologyPane throws off the queued thread, so it is wrapped in
                    // QueuedTask.Run.
                    if (isConnectedToAssoscPortalwithKGS)
                        await QueuedTask.Run(async () => await BlockSymbologyPane());
                }
            }
            catch
            {
            }
        }

        private async void OnActivePaneChanged(PaneEventArgs args)
        {
            // IncomingPane may be null, in which case UpdateFromPane returns without changing the
            // current state.
            await UpdateFromPane(args.IncomingPane);
        }

        private async void OnInvestigationReadyEvent(InvestigationChangedEventArgs args)
        {
            //checks if investigation is ready to checck if the server is compatible or not
            //induced by portal events as might no longer want to show symbology pane blocked due to server incompatibility
            if (_associatedInvestigationView != null && args.Investigation.InstanceID == _associatedInvestigationView.InstanceID)
            {
                // The block state is recomputed first, so the refresh that follows sees the
                // current portal and server flags.
                await QueuedTask.Run(async () => await BlockSymbologyPane());
                await UpdateFromPane(_associatedInvestigationView);
            }
        }

        private async void OnInvestigationTocSelectionCleared(uint instanceID)
        {
            // Ignore change if it is not from same IView
            if (_associatedInvestigationView?.InstanceID == instanceID)
                await UpdateFromPane(_associatedInvestigationView);
        }

        #endregion Investigation Events

        /// <summary>
        /// Subscribe and unsubscribe touch the same six events. Keep the two lists in step when
        /// adding a handler.
        /// </summary>
        private void EventSubscription(bool subscribe)
        {
            if (subscribe)
            {
                if (!_hookedEvents)
                {
                    ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);
                    PortalSignOnChangedEvent.Subscribe(OnPortalSignOnChanged, false);
                    InvestigationEvent.Subscribe(OnInvestigationEvent, false);
                    InvestigationViewTocSelectionChangedEvent.Subscribe(OnInvestigationViewTocSelectionChanged, false);
                    InvestigationReadyEvent.Subscribe(OnInvestigationReadyEvent, false);
                    InvestigationTocSelectionClearedEvent.Subscribe(OnInvestigationTocSelectionCleared, false);

                    _hookedEvents = true;
                }
            }
            else
            {
                if (_hookedEvents)
                {
                    ActivePaneChangedEvent.Unsubscribe(OnActivePaneChanged);
                    PortalSignOnChangedEvent.Unsubscribe(OnPortalSignOnChanged);
                    InvestigationEvent.Unsubscribe(OnInvestigationEvent);
                    InvestigationViewTocSelectionChangedEvent.Unsubscribe(OnInvestigationViewTocSelectionChanged);
                    InvestigationReadyEvent.Unsubscribe(OnInvestigationReadyEvent);
                    InvestigationTocSelectionClearedEvent.Unsubscribe(OnInvestigationTocSelectionCleared);

                    _hookedEvents = false;
                }
            }
        }

        private async Task UpdateSymbologyPane()
        {
            // With no valid type, the method shows the error message and error caption and returns
            // without touching the picker.
            if (_selectedType is null)
            {
                ShowUserMessage = true;
                UserMessage = Resources.SymbologyPaneErrorMessage_InvalidTocSelection;
                Caption = Resources.SymbologyPaneCaptionErrorState;
                return;
            }
            else
            {
                ShowUserMessage = false;
                UserMessage = string.Empty;
            }

            Caption = string.Format(Resources.SymbologyPaneCaption, _associatedInvestigationView?.Caption, _selectedType.DisplayName);
            // The returned bool is ignored; only the side effects on CanAccessPortal,
            // IsServerCompatible and the application state are used.
            await QueuedTask.Run(async () => await BlockSymbologyPane()); // double check server compatibility and portal connectivity

            try
            {
                // Get type info from tool
                string typeInfoXml = string.Empty;
                // If the lookup throws, the error is traced and typeInfoXml stays empty, which
                // leads to the default symbol below.
                await QueuedTask.Run(() =>
                {
                    try
                    {
                        typeInfoXml = KnowledgeGraphModule.KGService_GetTypeInfoXML(Project.Current.ID, _associatedInvestigationView.InvestigationCimPath, _selectedType.DisplayName);
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(ex.Message);
                    }
                });

                // Reset here so the null check below can tell whether the stored type info
                // supplied a usable symbol.
                SymbolReferenceXML = null;

                if (!string.IsNullOrEmpty(typeInfoXml))
                {
                    var type = XmlUtil.FromXml<CIMKnowledgeGraphInvestigationTypeInfo>(typeInfoXml);
                    // The ternary is grouped so that a null type or symbol is rejected before the
                    // point or line symbol check.
                    if (type is not null && type.Symbol is not null && (_selectedType.Dataset == KnowledgeGraphItemType.Entity ? type.Symbol?.Symbol is CIMPointSymbol : type.Symbol?.Symbol is CIMLineSymbol))
                    {
                        // The stored symbol must match the dataset kind. For example, an Entity
                        // type whose stored symbol is a line symbol is rejected and gets the
                        // default point symbol instead.
                        SymbolReferenceXML = XmlUtil.ToXml(type.Symbol);
                    }
                }

                if (SymbolReferenceXML is null) // default symbol for type
                {
                    // The default is built on the queued thread: a point symbol for Entity and a
                    // line symbol for any other dataset, both with the same RGB color.
                    await QueuedTask.Run(() =>
                    {
                        // Create symbol based on common graph type "Entity" or "Relationship"
                        CIMSymbolReference CIMSymbolRef = new()
                        {
                            Symbol = _selectedType.Dataset == KnowledgeGraphItemType.Entity
                                ? SymbolUtil.DefaultPointSymbol(CIMColor.CreateRGBColor(26, 72, 102))
                                : SymbolUtil.DefaultLineSymbol(CIMColor.CreateRGBColor(26, 72, 102))
                        };

                        SymbolReferenceXML = XmlUtil.ToXml(CIMSymbolRef);
                    });
                }

                // Load symbol
                List<string> symbolsXml = new(1) { SymbolReferenceXML };
                // The picker is created once and reused. Passing "this" to InitAsync is how the
                // picker reaches ApplySymbols when the user picks a symbol.
                await Utilities.ThreadHelper.RunOnUIThread(async () =>
                {
                    SymbolPickerContent ??= new SymbolPickerViewModel(true, null, null, RendererTarget.Undefined, null, null);
                    await SymbolPickerContent.InitAsync(this, MapViewingMode.Map, symbolsXml, false);
                    await SymbolPickerContent.InitializeAsync(null);
                });
            }
            catch (Exception)
            {
                // Any failure abandons the load quietly and leaves the current picker content as
                // it is.
                return;
            }
        }

        /// <summary>
        /// Must run on the queued thread. It returns true when the pane should be blocked; for
        /// example, a reachable portal with an incompatible server returns true. IsServerCompatible
        /// is refreshed only when the portal is reachable, and otherwise keeps its previous value.
        /// </summary>
        private async Task<bool> BlockSymbologyPane()
        {
            Interop.ThrowOnWrongThread();

            var result = await Utilities.IsConnectedToAssociatedPortal(XmlUtil.ToXml(_associatedInvestigationView?.DataConnection));
            // A null result from the portal check counts as no access.
            CanAccessPortal = result.GetValueOrDefault();
            if (CanAccessPortal)
            {
                // Toggles an application-wide state condition as well as the local flag, so other
                // UI conditioned on that state follows the same result.
                FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
                IsServerCompatible = KnowledgeGraphModule.GetServerCompatibleState(_associatedInvestigationView?.DataConnection);
            }
            else
            {
                FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
            }
            return !IsServerCompatible || !CanAccessPortal;
        }

        #region INotifyPropertyChanged Wrapper Props

        private SymbolPickerViewModel _symbolPickerContent;
        public SymbolPickerViewModel SymbolPickerContent
        {
            get => _symbolPickerContent;

            set => SetProperty(ref _symbolPickerContent, value);
        }

        private string _symbolReferenceXml;
        public string SymbolReferenceXML
        {
            get => _symbolReferenceXml;

            set => SetProperty(ref _symbolReferenceXml, value);
        }

        private bool _showUserMessage = false;
        public bool ShowUserMessage
        {
            get => _showUserMessage;
            // Only ShowUserMessage itself is notified here. IsPaneBlocked and PaneBlockedMessage
            // are refreshed when UserMessage is set, which UpdateSymbologyPane does right after
            // this.
            set
            {
                _showUserMessage = value;
                NotifyPropertyChanged(nameof(ShowUserMessage));
            }
        }

        private string _userMessage;
        public string UserMessage
        {
            get => _userMessage;
            set
            {
                _userMessage = value;
                NotifyPropertyChanged(nameof(UserMessage));
                NotifyPropertyChanged(nameof(IsPaneBlocked));
                NotifyPropertyChanged(nameof(PaneBlockedMessage));
            }
        }

        /// <summary>
        /// True if any one condition holds: no compatible server, no view, no type, no portal
        /// access, or a user message to show.
        /// </summary>
        public bool IsPaneBlocked => !IsServerCompatible || _associatedInvestigationView is null || _selectedType is null || !CanAccessPortal || ShowUserMessage;

        private bool _isServerCompatible = false;
        public bool IsServerCompatible
        {
            get => _isServerCompatible;
            set
            {
                // SetProperty notifies for this property, and the extra calls refresh the two
                // properties derived from it.
                SetProperty(ref _isServerCompatible, value);
                NotifyPropertyChanged(nameof(IsPaneBlocked));
                NotifyPropertyChanged(nameof(PaneBlockedMessage));
            }
        }

        private bool _canAccessPortal = false;

        public bool CanAccessPortal
        {
            get => _canAccessPortal;
            set
            {
                SetProperty(ref _canAccessPortal, value);
                NotifyPropertyChanged(nameof(IsPaneBlocked));
                NotifyPropertyChanged(nameof(PaneBlockedMessage));
            }
        }

        public string PaneBlockedMessage
        {
            // The checks run in priority order: a missing view or type returns the user message,
            // then portal sign-in, then server compatibility, then any user message. The result is
            // null when nothing blocks the pane.
            get
            {
                if (_associatedInvestigationView is null || _selectedType is null)
                {
                    return UserMessage;
                }
                else if (!CanAccessPortal)
                {
                    return Resources.SignIntoPortal;
                }
                else if (!IsServerCompatible)
                {
                    return Resources.ServerIncompatible;
                }
                else if (ShowUserMessage)
                {
                    return UserMessage;
                }

                return null;
            }
        }

        #endregion INotifyPropertyChanged Wrapper Props

        internal async Task UpdateFromPane(Pane currentPane)
        {
            // A null pane leaves the association, type and caption unchanged.
            if (currentPane is null) return;

            if (currentPane is not KnowledgeGraphViewVM newInvestigationView)
            {
                // Any non-investigation pane drops the association, so IsPaneBlocked becomes true
                // and UpdateSymbologyPane shows the invalid-selection message.
                _associatedInvestigationView = null;
                _selectedType = null;
                Caption = Resources.SymbologyPaneCaptionErrorState;
            }
            else
            {
                _associatedInvestigationView = newInvestigationView;
                // Like the TOC event handler, this path checks CanSetSymbology and excludes
                // query definition and provenance types.
                if (newInvestigationView.SelectedItemInTOC?.Count == 1)
                {
                    if (newInvestigationView.SelectedItemInTOC.FirstOrDefault() is KnowledgeGraphTreeTypeViewModel type && type.CanSetSymbology &&
                        type is not KnowledgeGraphTreeQueryDefinitionViewModel and not KnowledgeGraphTreeProvenanceByPropertyViewModel)
                    {
                        _selectedType = type;
                        Caption = string.Format(Resources.SymbologyPaneCaption, _associatedInvestigationView?.Caption, _selectedType.DisplayName);
                    }
                    else
                    {
                        Caption = Resources.SymbologyPaneCaptionErrorState;
                        _selectedType = null;
                    }
                }
                else
                {
                    Caption = Resources.SymbologyPaneCaptionErrorState;
                    _selectedType = null;
                }
            }

            await UpdateSymbologyPane();
        }

        /// <summary>
        /// Update the selected type with the given symbol reference XML.
        /// </summary>
        public async Task ApplySymbols(List<string> symbolsXml)
        {
            // Only the first entry is used, which matches the single-element list given to the
            // picker in UpdateSymbologyPane.
            SymbolReferenceXML = symbolsXml[0];

            await QueuedTask.Run(() =>
            {
                // Get or generate a type info from the sexk
                Utilities.GetTypeInfo(_associatedInvestigationView.InvestigationCimPath, _selectedType.DisplayName, out bool fromSexk, out CIMKnowledgeGraphInvestigationTypeInfo typeInfo);
                // The fromSexk flag and the type info returned by GetTypeInfo are passed straight
                // through, together with the new symbol XML, to update or create the type's symbol
                // reference.
                Utilities.UpdateOrCreateSymbolRefInTypeInfo(_associatedInvestigationView.InvestigationCimPath, _selectedType.DisplayName, SymbolReferenceXML, fromSexk, typeInfo);
            });
          
        }
    }
}
