/*
 * Tracks which caller holds a map during presentation work, and defines undoable operations that
 * insert or remove presentation pages through the presentation service. LockableMap keeps one
 * IMapLock holder behind a monitor: a new holder takes the map over, and the previous one is asked
 * to unlock. Both page operations call the service to change the page list on their first Do and
 * record the URI list before and after. Later Redo and Undo just write a recorded list back with
 * SetPresentationPageURIs. DoOrUndo returns false when there is no project or service, or when a
 * service call throws.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using CIMPresentationPage = ArcGIS.Core.CIM.CIMPresentationPage;

namespace ArcGIS.Desktop.Internal.Presentations
{
    /// <summary>
    /// All reads and writes of MapLock go through the private Lock monitor.
    /// </summary>
    internal class LockableMap
    {
        public ArcGIS.Desktop.Mapping.Map TargetMap
        {
            get; private set;
        }

        public IMapLock MapLock
        {
            get; private set;
        }

        public bool IsLocked()
        {
            lock (Lock)
            {
                return MapLock != null;
            }
        }

        private Object Lock { get; set; } = new object();

        public LockableMap(ArcGIS.Desktop.Mapping.Map map)
        {
            TargetMap = map;
        }

        /// <summary>
        /// Returns the map to the caller that now holds it, or null for a null lock. If the current
        /// holder locks again, the method returns at once and nothing is unlocked.
        /// </summary>
        public async Task<ArcGIS.Desktop.Mapping.Map> LockMap(IMapLock mapLock)
        {
            IMapLock previous;
            lock (Lock)
            {
                if (mapLock == null)
                {
                    return null;
                }

                // A free map is claimed directly, with no one to release.
                if (MapLock == null)
                {
                    MapLock = mapLock;
                    return TargetMap;
                }
                else
                {
                    if (MapLock == mapLock)
                    {
                        return TargetMap;
                    }
                }

                // A different holder has the map, so the new one replaces it and the old one is
                // kept for release.
                previous = MapLock;
                MapLock = mapLock;
            }

            // The previous holder is released outside the monitor, because await is not allowed
            // inside a lock block; the new holder has claimed the map already, so a caller that
            // comes meanwhile displaces the new holder.
            await previous.UnlockMap();

            return TargetMap;
        }

        /// <summary>
        /// Only the current holder can release the map; a null or stale lock is ignored. The
        /// holder's own UnlockMap is not called here.
        /// </summary>
        public void UnlockMap(IMapLock mapLock)
        {
            lock (Lock)
            {
                if (mapLock == null || mapLock != MapLock)
                {
                    return;
                }

                MapLock = null;
            }
        }
    }

    /// <summary>
    /// Inserts serialized page definitions at an index and keeps the page URI lists from before and
    /// after so the change can be undone and redone.
    /// </summary>
    internal class InsertPresentationPagesOperation : PresentationOperation
    {
        protected string[] _oldPageURIs;
        protected string[] _newPageURIs;
        protected CIMPresentationPage[] _pageDefinitions;
        protected int _insertIndex = int.MaxValue;
        protected bool _insertCopy = false;
        protected string _graphicsMapURI = string.Empty;

        internal InsertPresentationPagesOperation(string operationName, string presentationURI, CIMPresentationPage[] pageDefinitions, int insertIndex, string graphicsMapURI) 
            : base(operationName, presentationURI)
        {
            _pageDefinitions = pageDefinitions;
            _insertIndex = insertIndex;
            _graphicsMapURI = graphicsMapURI;
        }

        protected override bool DoOrUndo(bool isDo)
        {
            // The thread check sits outside the try block, so anything it throws reaches the
            // caller instead of becoming a false result.
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            if (ArcGIS.Desktop.Core.Project.Current == null)
            {
                return false;
            }

            int projectId = ArcGIS.Desktop.Core.Project.Current.GetID();
            ServiceContracts.IPresentationService presentationService = PresentationsModule.PresentationService;

            if (presentationService == null)
            {
                return false;
            }

            try
            {
                if (isDo)
                {
                    // Only the first Do performs the real insert. _isInitialized is set after the
                    // service calls succeed, so a failed first Do runs as a full insert again next
                    // time.
                    if (!_isInitialized)
                    {
                        // Each definition is serialized to XML in the same order as the input
                        // array.
                        string[] pageDefinitionsAsXML = new string[_pageDefinitions.Length];

                        for (int i = 0; i < _pageDefinitions.Length; i++)
                        {
                            pageDefinitionsAsXML[i] = XmlUtil.SerializeCartoXObject(_pageDefinitions[i]);
                        }

                        // The list is captured before the insert, so Undo can restore the exact
                        // earlier order.
                        _oldPageURIs = presentationService.GetPresentationPageURIs(projectId, _presentationURI);
                        // The list the service returns becomes the one that Redo writes back.
                        _newPageURIs = presentationService.InsertPresentationPages(projectId, _presentationURI, _insertIndex, pageDefinitionsAsXML, _graphicsMapURI, null, true);

                        _isInitialized = true;
                    }
                    else
                    {
                        // Redo writes the recorded list instead of inserting again, so the same
                        // page URIs come back.
                        presentationService.SetPresentationPageURIs(projectId, _presentationURI, _newPageURIs, true);
                    }
                }
                else
                {
                    // Undo writes back the list captured before the first Do.
                    presentationService.SetPresentationPageURIs(projectId, _presentationURI, _oldPageURIs, true);
                }

                // True means every service call in this branch finished without an exception.
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }
    }

    /// <summary>
    /// Removes pages by URI, using the same first-Do, then replay pattern as the insert operation.
    /// </summary>
    internal class RemovePresentationPagesOperation : PresentationOperation
    {
        protected string[] _oldPageURIs;
        protected string[] _newPageURIs;
        protected string[] _pageURIsToRemove;
        protected string[] _pageStorageXMLs;

        internal RemovePresentationPagesOperation(string operationName, string presentationURI, string[] pageURIs) : base(operationName, presentationURI)
        {
            _pageURIsToRemove = pageURIs;
        }

        protected override bool DoOrUndo(bool isDo)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            if (ArcGIS.Desktop.Core.Project.Current == null)
            {
                return false;
            }

            int projectId = ArcGIS.Desktop.Core.Project.Current.GetID();
            ServiceContracts.IPresentationService presentationService = PresentationsModule.PresentationService;

            if (presentationService == null)
            {
                return false;
            }

            try
            {
                if (isDo)
                {
                    if (!_isInitialized)
                    {
                        // The current order is saved so that Undo can put the removed pages back
                        // where they were.
                        _oldPageURIs = presentationService.GetPresentationPageURIs(projectId, _presentationURI);

                        Dictionary<string, int> pagesToRemove = new Dictionary<string, int>();

                        foreach (string pageURI in _pageURIsToRemove)
                        {
                            pagesToRemove[pageURI] = pagesToRemove.Count();
                        }

                        // The list left after removal is what Redo writes back.
                        _newPageURIs = presentationService.RemovePresentationPageURIs(projectId, _presentationURI, _pageURIsToRemove, true);

                        _isInitialized = true;
                    }
                    else
                    {
                        presentationService.SetPresentationPageURIs(projectId, _presentationURI, _newPageURIs, true);
                    }
                }
                else
                {
                    presentationService.SetPresentationPageURIs(projectId, _presentationURI, _oldPageURIs, true);
                }

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }
    }
}
