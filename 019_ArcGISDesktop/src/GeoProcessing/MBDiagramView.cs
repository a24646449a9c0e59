/*
 * Exposes a Model Builder diagram to UI Automation as a list whose items are the diagram's nodes
 * and links. The view creates a container peer. If the view has no diagram yet, that peer waits
 * for one, then turns the diagram's create, delete, select and deselect events into
 * structure-changed and selection events. Child peers are made on demand and cached per diagram
 * item, so an item maps to the same peer each time it is reached through the cache. Each item peer
 * sets an automation id from its text or link ends, reports screen bounds through the view's
 * coordinate conversions, and reads and writes selection through the item's Selected flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using MindFusion.Diagramming.Wpf;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;


namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// UIAutomationPeer class for MindFusion.Diagramming.Wpf.DiagramView.
    /// This peer provides a simulated UI hierarchy with the children 
    /// being the diagram items in the model.
    /// </summary>
    internal class MBDiagramView : DiagramView
    {
        /// <summary>
        /// Replaces the default peer so automation clients see the diagram items as children
        /// instead of one opaque control.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new DiagramViewAutomationPeer(this);
        }

        private class DiagramViewAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider //also implement ISelectionProvider
        {
            /// <summary>
            /// Kept so that item peers can reach the view for coordinate conversion; it is set from
            /// the owner in the constructor.
            /// </summary>
            internal MBDiagramView _dview;
            /// <summary>
            /// Null until a diagram is attached. While it is null, GetChildrenCore and GetSelection
            /// return empty results.
            /// </summary>
            internal Diagram _diagram;
            /// <summary>
            /// Cache of item peers, filled lazily by PeerForDiagramItem. Entries are not removed
            /// anywhere in this class.
            /// </summary>
            private Dictionary<DiagramItem, DiagramItemAutomationPeer> DiagramItemPeers;

            public DiagramViewAutomationPeer(FrameworkElement owner)
              : base(owner)
            {
                _dview = (MBDiagramView)owner; //must store this reference
                DiagramItemPeers = new Dictionary<DiagramItem, DiagramItemAutomationPeer>();

                // If the view has no diagram yet, subscription is deferred until the view raises
                // DiagramChanged.
                if (_dview.Diagram != null)
                {
                    Suscribe();
                }
                else
                {
                    _dview.DiagramChanged += new EventHandler(OnDiagramChanged);
                }
            }

            private void OnDiagramChanged(object? sender, System.EventArgs e)
            {
                // Each DiagramChanged adds a fresh set of handlers to whatever diagram the view
                // holds at that moment.
                Suscribe();
            }

            private void Suscribe()
            {
                _diagram = _dview.Diagram;
                // Creating or deleting either a node or a link raises StructureChanged, so clients
                // query the children list again.
                _diagram.NodeCreated += (s, e) => RaiseAutomationEvent(AutomationEvents.StructureChanged);
                _diagram.LinkCreated += (s, e) => RaiseAutomationEvent(AutomationEvents.StructureChanged);
                _diagram.NodeDeleted += (s, e) => RaiseAutomationEvent(AutomationEvents.StructureChanged);
                _diagram.LinkDeleted += (s, e) => RaiseAutomationEvent(AutomationEvents.StructureChanged);

                // Selection changes on any item are raised from this container peer, not from the
                // item's own peer.
                _diagram.NodeSelected += (s, e) => RaiseAutomationEvent(AutomationEvents.SelectionItemPatternOnElementAddedToSelection);
                _diagram.LinkSelected += (s, e) => RaiseAutomationEvent(AutomationEvents.SelectionItemPatternOnElementAddedToSelection);
                _diagram.NodeDeselected += (s, e) => RaiseAutomationEvent(AutomationEvents.SelectionItemPatternOnElementRemovedFromSelection);
                _diagram.LinkDeselected += (s, e) => RaiseAutomationEvent(AutomationEvents.SelectionItemPatternOnElementRemovedFromSelection);
            }

            protected override string GetClassNameCore()
            {
                return "MBDiagramView";
            }

            protected override bool IsContentElementCore()
            {
                return true;
            }

            protected override bool IsControlElementCore()
            {
                return true;
            }

            protected override AutomationControlType GetAutomationControlTypeCore()
            {
                // Presents the diagram as a list, matching the ListItem control type that each
                // item peer reports.
                return AutomationControlType.List;
            }

            protected override string GetAutomationIdCore()
            {
                return "ModelBuilderDiagram";
            }

            /// <summary>
            /// Walks every item in the diagram's Items collection and reuses cached peers, so the
            /// child order follows that collection.
            /// </summary>
            protected override List<AutomationPeer> GetChildrenCore()
            {
                var children = new List<AutomationPeer>();
                if (_diagram != null)
                {
                    foreach (var item in _diagram.Items)
                    {
                        children.Add(PeerForDiagramItem(item));
                    }
                }
                return children;
            }

            private DiagramItemAutomationPeer PeerForDiagramItem(DiagramItem item)
            {
                // Example: the first call for a node creates and stores its peer; later calls for
                // the same node return that instance, which keeps automation identity stable
                // across child and selection queries.
                if (DiagramItemPeers.ContainsKey(item))
                    return DiagramItemPeers[item];

                var peer = new DiagramItemAutomationPeer(item, this);
                DiagramItemPeers[item] = peer;
                return peer;
            }

            public override object GetPattern(PatternInterface patternInterface)
            {
                // Answers the Selection pattern itself because this class implements
                // ISelectionProvider; other patterns fall back to the base peer.
                if (patternInterface == PatternInterface.Selection)
                    return this;

                return base.GetPattern(patternInterface);
            }

            #region Selection Provider

            /// <summary>
            /// Several items may be selected at once, and an empty selection is allowed.
            /// </summary>
            public bool CanSelectMultiple
            {
                get { return true; }
            }

            public bool IsSelectionRequired
            {
                get { return false; }
            }

            /// <summary>
            /// Builds the result from the diagram's current Selection.Items and maps each item
            /// through the same peer cache used for the children, so the returned providers match
            /// the child peers.
            /// </summary>
            public IRawElementProviderSimple[] GetSelection()
            {
                List<IRawElementProviderSimple> peers = new List<IRawElementProviderSimple>();
                if (_diagram != null)
                {
                    foreach (var item in _diagram.Selection.Items)
                    {
                        peers.Add(ProviderFromPeer(PeerForDiagramItem(item)));
                    }
                }
                return peers.ToArray();
            }

            #endregion
        }

        /// <summary>
        /// Peer for one diagram item: the owner element is the item itself, and parent is the
        /// container peer that created it.
        /// </summary>
        private class DiagramItemAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider
        {
            private string _classname;
            private DiagramViewAutomationPeer parent;

            public DiagramItemAutomationPeer(FrameworkElement owner, DiagramViewAutomationPeer parent)
              : base(owner)
            {
                // The first matching type in this chain decides the class name and the id. An item
                // that matches none of them is named DiagramItem and gets no id.
                this.parent = parent;                 
                String autoID = null;
                var mbNode = owner as MBNode;
                if (mbNode != null)
                {
                    _classname = "MBNode";
                    autoID = mbNode.Text;
                }
                else
                {
                    var mbGroup = owner as MBGroupNode;
                    if (mbGroup != null)
                    {
                        _classname = "MBGroupNode";
                        autoID = mbGroup.Text;
                    }
                    else
                    {
                        var shapeNode = owner as ShapeNode;
                        if (shapeNode != null)
                        {
                            _classname = "ShapeNode";
                            autoID = shapeNode.Text;
                        }
                        else
                        {
                            var paramLink = owner as MBParameterLink;
                            if (paramLink != null)
                            {
                                _classname = "MBParameterLink";
                                // Parameter links join origin, destination and parameter name with
                                // '#', for example Input#Tool#in_features. The other link kinds
                                // below join only origin and destination.
                                autoID = paramLink.OriginName + "#" + paramLink.DestinationName + "#" + paramLink.ParamName;
                            }
                            else
                            {
                                var prelink = owner as MBPreConditionLink;
                                if (prelink != null)
                                {
                                    _classname = "MBPreConditionLink";
                                    autoID = prelink.OriginName + "#" + prelink.DestinationName;
                                }
                                else
                                {
                                    var envLink = owner as MBEnvironmentLink;
                                    if (envLink != null)
                                    {
                                        _classname = "MBEnvironmentLink";
                                        autoID = envLink.OriginName + "#" + envLink.DestinationName;
                                    }
                                    else
                                    {
                                        var feedbackLink = owner as MBFeedbackLink;
                                        if (feedbackLink != null)
                                        {
                                            _classname = "MBFeedbackLink";
                                            autoID = feedbackLink.OriginName + "#" + feedbackLink.DestinationName;
                                        }
                                        else
                                            _classname = "DiagramItem";
                                    }
                                }
                            }
                        }
                    }
                }
                // A null or empty id is not written. The id is stored on the owner element, where
                // the base peer's AutomationId lookup reads it.
                if (!String.IsNullOrEmpty(autoID))
                    owner.SetValue(AutomationProperties.AutomationIdProperty, autoID);
            }

            protected override Rect GetBoundingRectangleCore()
            {
                var diagItem = (DiagramItem)Owner;
                // Converts the item's diagram-space bounds to view coordinates and then both
                // corners to screen coordinates, because UI Automation expects screen rectangles.
                Rect rect = parent._dview.DiagramToView(diagItem.GetBounds());
                return new Rect(parent._dview.PointToScreen(rect.TopLeft), parent._dview.PointToScreen(rect.BottomRight));
            }

            protected override string GetClassNameCore()
            {
                return _classname;
            }

            protected override bool IsContentElementCore()
            {
                return true;
            }

            protected override bool IsControlElementCore()
            {
                return true;
            }

            protected override bool IsKeyboardFocusableCore()
            {
                return true;
            }

            /// <summary>
            /// Items are always reported as on screen, even when they are scrolled out of the view.
            /// </summary>
            protected override bool IsOffscreenCore()
            {
                return false;
            }
            
            protected override AutomationControlType GetAutomationControlTypeCore()
            {
                //Due the limitation of the UIA, we need to consider them as listitems
                return AutomationControlType.ListItem;
            }
            
            /// <summary>
            /// Only SelectionItem is answered here; the container peer handles the Selection
            /// pattern.
            /// </summary>
            public override object GetPattern(PatternInterface patternInterface)
            {
                if (patternInterface == PatternInterface.SelectionItem)
                    return this;
                
                return base.GetPattern(patternInterface);
            }

            /// <summary>
            /// The name is the item's current text, read on each call, while the AutomationId was
            /// fixed when the peer was built.
            /// </summary>
            protected override string GetNameCore()
            {
                return _diagramItem.Text;
            }
                        
            #region ISelectionItemProvider
            
            /// <summary>
            /// Select and AddToSelection both only set Selected to true; neither clears other
            /// selected items here.
            /// </summary>
            public void AddToSelection()
            {
                _diagramItem.Selected = true;
            }

            public bool IsSelected
            {
                get { return _diagramItem.Selected; }
            }

            public void RemoveFromSelection()
            {
                _diagramItem.Selected = false;
            }

            public void Select()
            {
                _diagramItem.Selected = true;
            }

            public IRawElementProviderSimple SelectionContainer
            {
                get
                {
                    // Points clients back to the container peer as the owner of the selection.
                    return ProviderFromPeer(parent);
                }
            }

            #endregion

            /// <summary>
            /// Owner cast back to DiagramItem. Every selection and name call on this peer goes
            /// through it.
            /// </summary>
            private DiagramItem _diagramItem
            {
                get { return (DiagramItem)Owner; }
            }
        }
    }
}
