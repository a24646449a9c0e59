/*
 * Keeps a singleton registry of georeferencing sessions, one per layer key, tracks which session
 * is current, and draws line overlays through the editing module. Adding a session makes it
 * current and lifts its layer's depth priority above all other layers. Ending a session publishes
 * closing and then closed events. The constructor's handler for the closed event disposes the
 * session, removes it from the registry, switches to the explore tool, and deactivates the
 * active-session state once no sessions remain.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Table;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Internal.Mapping.Georeference.Events;
using ArcGIS.Desktop.Internal.Mapping.Georeference.EventsArgs;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Linq;


namespace ArcGIS.Desktop.GeoProcessing.Georeferencing
{
    class SessionEditor
        : ArcGIS.Desktop.Internal.Mapping.Georeference.ISessionEditor
    {
        #region Fields

        /// <summary>
        /// Keyed by GeoRefUtilities.GetSessionKey of a layer, so a layer has at most one session
        /// here; a second add for the same key is ignored.
        /// </summary>
        private IDictionary<string,SessionBase> _sessions = new Dictionary<string,SessionBase>();
        
        private SessionBase _lastSession;
        private SessionBase _current;
        private static SessionEditor _instance;

        #endregion
        #region Constructor
        /// <summary>
        /// Private and reached only through Instance, so registration with the mapping side and the
        /// closed-event subscription each happen once.
        /// </summary>
        private SessionEditor()
        {
            // The mapping part's move, scale and rotate tools read the current session through its SessionEditor.
            ArcGIS.Desktop.Internal.Mapping.Georeference.SessionEditor.Register(this);
            SessionBaseEvent<ClosedEventArgs>.Subscribe(args => OnGeorefernceSessionClosed(args), false);
        }

        /// <summary>
        /// Runs for every published closed event, whether it came from EndGeorefSession or
        /// elsewhere; the session is disposed and dropped before the tool switch is awaited.
        /// </summary>
        private async void OnGeorefernceSessionClosed(ClosedEventArgs args)
        {
            SessionBase session = args.Session;
            
            session.ResetDirtySessionOnClose();
            session.Dispose();
            _sessions.Remove(session.GetSessionKey);
            // Clearing current lets the Current getter fall back to another open session on its
            // next read.
            if (_current == session)
                _current = null;
            
            await FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
            //If there are no more sessions we need to deactivate the state
            if (_sessions.Count == 0)
            {
                // Only when the last session closes; with other sessions still open the state
                // stays active.
                FrameworkApplication.State.Deactivate("esri_cad_activeGeorefSessionState");
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Lazily created on first read, which is also when the constructor's registration runs.
        /// </summary>
        public static SessionEditor Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SessionEditor();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Returns null whenever the registry is empty, even if a value was assigned. If current is
        /// null but sessions exist, it picks the first dictionary entry: with sessions A and B open
        /// and A closed, the next read makes B current.
        /// </summary>
        public SessionBase Current
        {
            get
            {
                if (_sessions.Count == 0)
                {
                    return null;
                }
                else if (_current == null)
                {
                    _current = _sessions.ElementAt(0).Value;
                }
                return _current;
                
            }
            set { _current = value; }
        }

        public IEditingExternal OverlayControl
        {
            get { return FrameworkApplication.FindModule("esri_editing_EditingModule") as IEditingExternal; }
        }
        #endregion

        #region Methods

        public async System.Threading.Tasks.Task<int> AddSelectionOverlayGraphicAsync(int ViewerId , Geometry geom)
        {         
            // Semi-transparent cyan line, width 3, to mark a selection; the returned int is
            // whatever AddOverlayAsync yields for the added graphic.
            CIMSymbolReference highlightSymbolRef = SymbolFactory.Instance.ConstructLineSymbol(ColorFactory.Instance.CreateRGBColor(0, 255, 255, 75), size: 3, style: SimpleLineStyle.Solid).MakeSymbolReference();
            return await Instance.OverlayControl?.AddOverlayAsync(ViewerId, geom, highlightSymbolRef);           
        }

        public async System.Threading.Tasks.Task<int> AddOverlayGraphicAsync(int ViewerId, Geometry geom)
        {
            // Same overlay path as the selection graphic but with an opaque blue line.
            CIMSymbolReference symbol = SymbolFactory.Instance.ConstructLineSymbol(ColorFactory.Instance.BlueRGB, size: 3, style: SimpleLineStyle.Solid).MakeSymbolReference();
            return await Instance.OverlayControl?.AddOverlayAsync(ViewerId, geom, symbol);
        }

        /// <summary>
        /// Declared async void, so callers cannot await the depth-priority change that may follow.
        /// </summary>
        public async void AddGeorefSession(Layer lyr, MapViewInternal mapView, SessionBase newSession)
        {
            string sessionKey = GeoRefUtilities.GetSessionKey(lyr);
            // An existing session for this layer is left as is and is not made current again.
            if (_sessions.ContainsKey(sessionKey))
            {
                return;
            }
            if (_current != null)
                _lastSession = _current;
            _sessions.Add(sessionKey, newSession);
            Current = newSession;

            int maxDepthPriority = 0;

            // Target priority is one more than the highest among the other layers, floored at 0.
            // Example: other layers at 2 and 5 give 6; a layer at 3 is moved to 6, while one
            // already at 6 is left alone. With no other layers the target stays 0.
            IEnumerable<Layer> listOfLayers = mapView.Map.GetLayersAsFlattenedList().Except(new List<Layer>() { lyr });
            IEnumerable<int> depthList = listOfLayers.Select(p => p.DepthPriority);
            if (depthList.Count() > 0)
                maxDepthPriority = Math.Max(0, depthList.Max() + 1);

            if (lyr.DepthPriority < maxDepthPriority)
            {
                // The change is run through the map's operation manager rather than by setting the
                // property directly.
                UpdateMapMemberOperation moveOperation = new UpdateMapMemberOperation(GeoprocessingModule.MappingInternal.ActiveMapView.Map, new MapMember[] 
                                    { lyr }, LayerProperty.DepthPriority, new object[] { maxDepthPriority }, "", "");
                await GeoprocessingModule.MappingInternal.ActiveMapView.Map.OperationManager.DoAsync(moveOperation);
            }
        }

        /// <summary>
        /// Nothing is published when no session exists for the layer or when ValidEndSession
        /// refuses; closing is always published before closed.
        /// </summary>
        public void EndGeorefSession(Layer lyr)
        {
            string sessionKey = GeoRefUtilities.GetSessionKey(lyr);
            SessionBase xsession;
            if (_sessions.TryGetValue(sessionKey, out xsession))
            {
                if (xsession.ValidEndSession())
                {
                    SessionBaseEvent<ClosingEventArgs>.Publish(new ClosingEventArgs(xsession));
                    SessionBaseEvent<ClosedEventArgs>.Publish(new ClosedEventArgs(xsession));
                }
            }
        }

        /// <summary>
        /// Same as the layer overload, but looks up by the session's own key, so a session object
        /// not held in the registry is ignored.
        /// </summary>
        public void EndGeorefSession(SessionBase currentSession)
        {
            string sessionKey = currentSession.GetSessionKey;
            SessionBase xsession;
            if (_sessions.TryGetValue(sessionKey, out xsession))
            {
                if (xsession.ValidEndSession())
                {
                    SessionBaseEvent<ClosingEventArgs>.Publish(new ClosingEventArgs(xsession));
                    SessionBaseEvent<ClosedEventArgs>.Publish(new ClosedEventArgs(xsession));
                }
            }
        }

        /// <summary>
        /// Only feature layers are looked up; any other layer type returns null even if a session
        /// exists under its key.
        /// </summary>
        public SessionBase FindGeorefSession(Layer lyr)
        {
            if (lyr is FeatureLayer)
            {
                string sessionKey = GeoRefUtilities.GetSessionKey(lyr);
                SessionBase xsession;
                if (_sessions.TryGetValue(sessionKey, out xsession))
                {
                    return xsession;
                }
            }
            return null;
        }

        #endregion
    }
}
