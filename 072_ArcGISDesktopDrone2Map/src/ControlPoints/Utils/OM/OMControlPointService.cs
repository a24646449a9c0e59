/*
 * Keeps a per-project two-way cache between feature object ids in OM feature classes and control
 * ids. Each control id is stored as JSON under the d2m_id key of a feature's Tag field, and the
 * cache is used to find, read and update those features. Lookups consult the cache first and fall
 * back to scanning the feature class, caching every tag they parse along the way; the two update
 * methods and the selection reader do the same for each row. Project-changed and
 * batch-project-changed events replace the cache with an empty one.
 * SynchronizeControlResidualsAsync reads the tie point and solution point tables and matches their
 * rows by PointID. It writes solution states, coordinate shifts and image link residuals back into
 * the project, saves it and publishes a synced event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Editing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Utils.OM
{
    /// <summary>
    /// Service providing sql lookups of feature attributes in OM feature classes
    /// </summary>
    internal class OMControlPointService : ControlPointService, IControlObjectIdToGcpIdEnabled
    {
        // Tracking ControlIDs of the ControlObjects (i.e. FeatureClass FID values so that no further string manipulation is necessary)
        // this data is specific to a project and should be cleared when a new project is opened, then loaded with a look up on the feature class 
        private D2MControlIdToOMFeatureClassMapper _mapper = new D2MControlIdToOMFeatureClassMapper();
        /// <summary>
        /// Kept so that ClearListeners can unsubscribe the project-changed handler; it is null when
        /// no subscription is held.
        /// </summary>
        private SubscriptionToken _projectChangedToken = null;
        private SubscriptionToken _batchProjectChangedToken = null;

        #region Singleton

        /// <summary>
        /// Lazy builds the single instance on the first read of Instance. Because the constructor
        /// subscribes to project events, cache resets only start once something has touched
        /// Instance.
        /// </summary>
        private static readonly Lazy<OMControlPointService> _instance =
          new(() => new OMControlPointService());

        internal static OMControlPointService Instance => _instance.Value;


        /// <summary>
        /// Subscribing at construction means every later project switch replaces the cache before
        /// any lookup in the new project can reuse stale object ids.
        /// </summary>
        private OMControlPointService() { InitListeners(); }

        #endregion


        #region Destructor

        /// <summary>
        /// Runs only if the garbage collector finalizes the instance; it removes both event
        /// subscriptions.
        /// </summary>
        ~OMControlPointService()
        {
            ClearListeners();
        }

        /// <summary>
        /// Each token is unsubscribed only when set and is then nulled, so calling this twice does
        /// nothing the second time.
        /// </summary>
        private void ClearListeners()
        {
            if (_batchProjectChangedToken != null)
            {
                D2MBatchProjectChangedEvent.Unsubscribe(_batchProjectChangedToken);
                _batchProjectChangedToken = null;
            }
            if (_projectChangedToken != null)
            {
                D2MProjectChangedEvent.Unsubscribe(_projectChangedToken);
                _projectChangedToken = null;
            }
        }
        #endregion


        // look up function for lower level consumers
        public Dictionary<string, long> LookupControlIds(string fcPath, IEnumerable<string> controlIds)
        {
            // An empty where clause makes the next overload build no filter, so a cache miss scans
            // every row of the feature class.
            return LookupControlIds(fcPath, controlIds, string.Empty);
        }

        /// <summary>
        /// A null, empty or whitespace where clause is treated as no filter at all; otherwise the
        /// clause is wrapped in a QueryFilter and passed on unchanged.
        /// </summary>
        public Dictionary<string, long> LookupControlIds(string fcPath, IEnumerable<string> controlIds, string whereClause)
        {
            QueryFilter queryFilter = null;
            if (!string.IsNullOrWhiteSpace(whereClause))
            {
                queryFilter = new QueryFilter()
                {
                    WhereClause = whereClause
                };
            }
            return LookupControlIdsWithQueryFilter(fcPath, controlIds, queryFilter);
        }

        /// <summary>
        /// Returns control id to object id pairs for the requested ids. Cache hits are added first.
        /// If any id misses, a single pass over the feature class parses each row's tag, caches
        /// every pair it finds (including ids nobody asked for) and adds the requested ones.
        /// Example: requesting A and B, where A is cached as 7 and B is only in the tag of row 12,
        /// gives {A:7, B:12}. Ids found in neither place are simply absent from the result.
        /// </summary>
        public Dictionary<string, long> LookupControlIdsWithQueryFilter(string fcPath, IEnumerable<string> controlIds, ArcGIS.Core.Data.QueryFilter queryFilter = null)
        {
            var ret = new Dictionary<string, long>();
            // A blank path or null id list gives an empty result without touching the cache or the
            // data.
            if (string.IsNullOrWhiteSpace(fcPath) || controlIds == null)
            {
                return ret;
            }
            // The ids are materialized once because they are iterated here and then searched with
            // Contains for every scanned row.
            var ctrlIds = controlIds.ToList();
            var missingCtrlIds = new List<string>();

            foreach (var ctrlId in ctrlIds)
            {
                var val = _mapper.Get(ctrlId);
                if (val.HasValue)
                {
                    ret.TryAdd(ctrlId, val.Value);
                }
                else
                {
                    missingCtrlIds.Add(ctrlId);
                }
            }

            // check for missing tags
            if (missingCtrlIds.Any())
            {
                // The feature class is only opened when at least one requested id missed the
                // cache.
                using (var fc = DatasetUtils.Instance.GetFeatureClass(fcPath, true))
                {
                    if (fc != null)
                    {
                        // The Tag field index is resolved from the first feature and reused. While
                        // it stays -1 (field not found), each row retries FindField and is then
                        // skipped.
                        var ftag = -1;

                        // A recycling cursor reuses its row object, so each feature is read and
                        // disposed within its own iteration and never kept.
                        using (var rc = fc.Search(queryFilter, true))
                        {
                            while (rc.MoveNext())
                            {
                                using (var feature = rc.Current as Feature)
                                {
                                    if (feature == null)
                                    {
                                        continue;
                                    }
                                    if (ftag == -1)
                                        ftag = feature.FindField("Tag");
                                    if (ftag == -1)
                                    {
                                        continue;
                                    }
                                    var objectId = feature.GetObjectID();
                                    var tag = feature[ftag]?.ToString();
                                    // An empty result means the tag was blank, not a JSON object,
                                    // or had no d2m_id key; such rows are neither cached nor
                                    // returned.
                                    var controlId = GetControlIdFromTag(tag);
                                    if (!string.IsNullOrWhiteSpace((controlId)))
                                    {
                                        CacheControlObjectId(objectId, controlId);
                                        // Every parsed pair is cached even when it was not
                                        // requested, so later lookups for other ids can hit the
                                        // cache.
                                        if (ctrlIds.Contains(controlId))
                                        {
                                            // TryAdd keeps the first object id seen, so if two
                                            // rows carry the same control id the result holds the
                                            // earlier row and duplicate input ids collapse to one
                                            // entry.
                                            ret.TryAdd(controlId, objectId);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            return ret;
        }

        /// <summary>
        /// Collects the control ids from the tags of rows whose Type equals 4, in cursor order.
        /// Duplicates are kept, rows without a usable d2m_id are skipped, and the cache is neither
        /// read nor written.
        /// </summary>
        public List<string> GetImageLinkIDs(string fcPath)
        {
            var ret = new List<string>();
            // A blank path returns an empty list without opening anything.
            if (string.IsNullOrWhiteSpace(fcPath))
            {
                return ret;
            }

            var queryFilter = new QueryFilter()
            {
                WhereClause = "Type = 4"
            };
            using (var fc = DatasetUtils.Instance.GetFeatureClass(fcPath, true))
            {
                if (fc != null)
                {
                    // Resolved once from the first feature, as in the lookup above; rows are
                    // skipped while the Tag field cannot be found.
                    var ftag = -1;

                    using (var rc = fc.Search(queryFilter, true))
                    {
                        while (rc.MoveNext())
                        {
                            using (var feature = rc.Current as Feature)
                            {
                                if (feature == null)
                                {
                                    continue;
                                }
                                if (ftag == -1)
                                    ftag = feature.FindField("Tag");
                                if (ftag == -1)
                                {
                                    continue;
                                }
                                var tag = feature[ftag]?.ToString();
                                var controlId = GetControlIdFromTag(tag);
                                // Blank ids come from tags that are not JSON objects or have no
                                // d2m_id key, and are left out.
                                if (!string.IsNullOrWhiteSpace((controlId)))
                                {
                                    ret.Add(controlId);
                                }

                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// A reverse lookup from object id to control id that reads only the cache and never the
        /// feature class. Callers in this file treat a blank result as a miss and fall back to
        /// parsing the row's tag.
        /// </summary>
        public string LookupControlObjectId(long controlObjectId)
        {
            return _mapper.Get(controlObjectId);
        }

        /// <summary>
        /// Drops cached pairs for the given points; points with no cached object id are skipped,
        /// and a null list is ignored.
        /// </summary>
        internal void RemoveCachedControlPointEntries(IReadOnlyList<ControlPoint> controlPoints)
        {
            if (controlPoints == null || _mapper == null) return;

            foreach (var cp in controlPoints)
            {
                var oId = _mapper.Get(cp.Id);
                if (oId.HasValue)
                {
                    // HasValue was checked just above, so GetValueOrDefault returns the cached
                    // object id here.
                    _mapper.Remove(oId.GetValueOrDefault(), cp.Id);
                }
            }
        }

        /// <summary>
        /// Writes into whichever mapper is current. A project switch swaps the mapper, so pairs
        /// cached before the switch are not carried over.
        /// </summary>
        public void CacheControlObjectId(long controlObjectId, string controlId)
        {
            _mapper.Add(controlObjectId, controlId);
        }

        /// <summary>
        /// Both handlers assign a fresh mapper instead of clearing the old one, so a lookup already
        /// holding the previous mapper finishes against it.
        /// </summary>
        private void InitListeners()
        {
            _projectChangedToken = D2MProjectChangedEvent.Subscribe((args) =>
            {
                _mapper = new D2MControlIdToOMFeatureClassMapper();
            }, false);
            _batchProjectChangedToken = D2MBatchProjectChangedEvent.Subscribe((args) =>
            {
                _mapper = new D2MControlIdToOMFeatureClassMapper();
            }, false);
        }

        /// <summary>
        /// Example: the tag {"d2m_id":"GCP1"} yields "GCP1". A blank tag, invalid JSON, a
        /// non-object value, an empty object or a missing key all yield an empty string, never
        /// null. The key match is case-sensitive.
        /// </summary>
        public string GetControlIdFromTag(string tag)
        {
            const string KeyToGcpID = @"d2m_id";

            var jsonO = ParseTagField(tag);

            if (jsonO != null && jsonO.HasValues)
            {
                if (jsonO.TryGetValue(KeyToGcpID, out var gcpId))
                {
                    // Value<string>() converts the token to text, and a null result becomes an
                    // empty string so that callers only need a whitespace check.
                    return gcpId.Value<string>() ?? string.Empty;
                }
            }

            return string.Empty;

        }

        /// <summary>
        /// Returns the tag as a JObject, or null when the tag is blank, is not valid JSON (the
        /// parse error is logged), is JSON but not an object (for example an array or a number), or
        /// is an empty object.
        /// </summary>
        public JObject ParseTagField(string tag)
        {
            if (!string.IsNullOrWhiteSpace(tag))
            {
                try
                {
                    // The as-cast turns any non-object JSON into null instead of throwing.
                    var jsonO = JsonConvert.DeserializeObject(tag) as JObject;
                    if (jsonO != null && jsonO.HasValues)
                    {
                        return jsonO;
                    }
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, "OMControlPointService", "ParseTagField", ServiceContracts.ApplicationLoggerType.Main);
                }
            }

            return null;
        }

        #region Update Control Accuracy and Control Type for OM Products

        /// <summary>
        /// Updates the Control Accuracy of control points.
        /// Requires the worker thread.
        /// </summary>
        internal override async Task UpdateGcpFeaturesControlAccuracyAsync(string fcPath, IList<SpatialControlPoint> gcps, double xyAccuracy, double zAccuracy)
        {
            // The thread is checked before the arguments, so calling from the wrong thread is
            // reported even when there is nothing to update.
            Drone2MapModule.EnsureWorkerThread();
            // An empty point list or blank path returns before any feature class is opened or any
            // edit operation is created.
            if (gcps == null || !gcps.Any() || string.IsNullOrWhiteSpace(fcPath)) return;

            try
            {
                // The field indices live outside the callback so they survive across rows; each is
                // resolved lazily from the first feature that reaches it.
                var v1Idx = -1;
                var v2Idx = -1;
                var tagIdx = -1;
                using (var fc = DatasetUtils.Instance.GetFeatureClass(fcPath, true))
                {
                    if (fc == null) return;
                    // Only rows matched by GcpOrCheckPointWhereClause are visited; all other rows
                    // keep their V1 and V2 values.
                    var qf = new QueryFilter() { WhereClause = OMControlOutput.GcpOrCheckPointWhereClause };
                    // record modification structure
                    EditOperation _editOp = new EditOperation();
                    // The callback runs inside ExecuteAsync with fc registered as the edited
                    // dataset. The cursor is non-recycling because each feature is modified and
                    // stored individually.
                    _editOp.Callback(context =>
                    {
                        using (var rc = fc.Search(qf, false))
                        {
                            while (rc.MoveNext())
                            {
                                using (var feature = rc.Current as Feature)
                                {
                                    if (feature == null) continue;
                                    if (v1Idx == -1)
                                        v1Idx = feature.FindField("V1");
                                    if (v2Idx == -1)
                                        v2Idx = feature.FindField("V2");
                                    if (tagIdx == -1)
                                        tagIdx = feature.FindField("Tag");
                                    var recordDirty = false;
                                    // A row is changed only when V1, V2 and Tag all exist;
                                    // otherwise it is left as is.
                                    if (tagIdx > -1 && v1Idx > -1 && v2Idx > -1)
                                    {
                                        var objectId = feature.GetObjectID();
                                        // presume there is a cached control id for the object id of the control being adjusted
                                        var d2mId = LookupControlObjectId(objectId);
                                        // On a cache hit the tag is not read at all. On a miss the
                                        // tag is parsed and the pair is cached for later calls.
                                        // Example: gcps holds Id "G2", and row 15 is uncached with
                                        // tag {"d2m_id":"G2"}; then 15 to G2 is cached, V1 gets
                                        // xyAccuracy, V2 gets zAccuracy, and the row is stored.
                                        if (!string.IsNullOrWhiteSpace((d2mId)))
                                        {
                                            // Matching is by exact Id string and scans the point
                                            // list once per row.
                                            if (gcps.FirstOrDefault(x => x.Id == d2mId) != null)
                                            {
                                                feature[v1Idx] = xyAccuracy;
                                                feature[v2Idx] = zAccuracy;
                                                recordDirty = true;
                                            }
                                        }
                                        else
                                        {
                                            // The as-cast gives null for non-string tag values, so
                                            // such rows are skipped.
                                            var tag = feature[tagIdx] as string;
                                            if (!string.IsNullOrWhiteSpace((tag)))
                                            {
                                                d2mId = GetControlIdFromTag(tag);
                                                if (!string.IsNullOrWhiteSpace(d2mId))
                                                {
                                                    CacheControlObjectId(objectId, d2mId);
                                                    if (gcps.FirstOrDefault(x => x.Id == d2mId) != null)
                                                    {
                                                        feature[v1Idx] = xyAccuracy;
                                                        feature[v2Idx] = zAccuracy;
                                                        recordDirty = true;
                                                    }
                                                }
                                            }
                                        }
                                        if (recordDirty)
                                        {
                                            // A failed store is logged and the loop continues, so
                                            // the other matching rows are still written within the
                                            // same operation.
                                            try
                                            {
                                                feature.Store();
                                                context.Invalidate(feature);
                                            }
                                            catch (Exception storeEx)
                                            {
                                                Drone2MapLogger.Error(storeEx, "OMControlPointService", "UpdateGcpFeaturesControlAccuracyAsync", ServiceContracts.ApplicationLoggerType.Main);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Invalidating the whole class after the loop refreshes the display of
                        // every row, including rows that were not stored.
                        context.Invalidate(fc);

                    }, fc);
                    // Success saves the project edits; failure discards all pending edits in the
                    // current project, not just this operation's.
                    var result = await _editOp.ExecuteAsync();

                    if (result)
                    {
                        await Drone2MapModule.Instance.SaveProjectEditsAsync();
                    }
                    else
                    {
                        await ArcGIS.Desktop.Core.Project.Current.DiscardEditsAsync();
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors outside the per-row store are logged and swallowed, so the returned task
                // completes normally either way.
                Drone2MapLogger.Error(ex, "OMControlPointService", "UpdateGcpFeaturesControlAccuracyAsync", ServiceContracts.ApplicationLoggerType.Main);
            }
        }

        /// <summary>
        /// The current project's spatial control points whose features are selected in the active
        /// map's layers of the project's control feature class. A feature's control id is the cached
        /// one for its object id, else the one its tag names.
        /// </summary>
        internal override Task<IList<SpatialControlPoint>> GetSelectedSpatialControlPointsAsync()
        {
            // Runs on the queued worker thread because layers, selections and cursors must be read
            // there.
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run<IList<SpatialControlPoint>>(() =>
            {
                var selectedPoints = new List<SpatialControlPoint>();
                var project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
                // The control feature class is the first project output of type Gcp; a null
                // project leaves fcPath null.
                var fcPath = project?.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Gcp)?.OutputPath;
                var map = ArcGIS.Desktop.Mapping.MapView.Active?.Map;
                // fcPath is checked first, so a null project returns here before
                // ControlPointCollection is dereferenced.
                if (string.IsNullOrWhiteSpace(fcPath) || map == null || project.ControlPointCollection == null)
                    return selectedPoints;

                // A set, so a point selected in several layers that share the same feature class
                // is counted once.
                var selectedIds = new HashSet<string>();
                foreach (var layer in map.GetLayersAsFlattenedList().OfType<ArcGIS.Desktop.Mapping.FeatureLayer>())
                {
                    using (var fc = layer.GetFeatureClass())
                    {
                        // Both paths are normalized and compared case-insensitively, so layers
                        // whose data path is spelled differently still match. The feature class
                        // handle is disposed before the selection is read.
                        if (fc == null || !string.Equals(FileSystem.FileUtils.Instance.NormalizePath(fc.GetPath()?.LocalPath),
                            FileSystem.FileUtils.Instance.NormalizePath(fcPath), StringComparison.OrdinalIgnoreCase))
                            continue;
                    }
                    using (var selection = layer.GetSelection())
                    {
                        if (selection == null)
                            continue;
                        using (var rc = selection.Search(null, false))
                        {
                            while (rc.MoveNext())
                            {
                                using (var row = rc.Current)
                                {
                                    var objectId = row.GetObjectID();
                                    var d2mId = LookupControlObjectId(objectId);
                                    // The cache is checked first; if it has no entry and the row
                                    // has a Tag field, the tag is parsed and the result is cached.
                                    if (string.IsNullOrWhiteSpace(d2mId) && row.FindField("Tag") > -1)
                                    {
                                        d2mId = GetControlIdFromTag(row["Tag"] as string);
                                        if (!string.IsNullOrWhiteSpace(d2mId))
                                            CacheControlObjectId(objectId, d2mId);
                                    }
                                    if (!string.IsNullOrWhiteSpace(d2mId))
                                        selectedIds.Add(d2mId);
                                }
                            }
                        }
                    }
                }
                // The result follows the collection's order; selected ids with no matching spatial
                // point are dropped.
                selectedPoints.AddRange(project.ControlPointCollection.Points.OfType<SpatialControlPoint>().Where(x => selectedIds.Contains(x.Id)));
                return selectedPoints;
            });
        }

        /// <summary>
        /// Updates the Control Type on Control Points -> used to set HIDE the control points, and SHOW again
        /// </summary>
        internal override async Task UpdateGcpFeaturesControlTypeAsync(string fcPath, IList<SpatialControlPoint> gcps)
        {
            // The thread is checked before the arguments, just as in the accuracy update.
            Drone2MapModule.EnsureWorkerThread();
            if (gcps == null || !gcps.Any() || string.IsNullOrWhiteSpace(fcPath)) return;

            try
            {
                // Only rows matched by GcpOrCheckPointWhereClause are examined, so rows of other
                // types are never switched by this method.
                var qf = new QueryFilter() { WhereClause = OMControlOutput.GcpOrCheckPointWhereClause };

                // record modification structure
                EditOperation _editOp = new EditOperation();

                // Declared outside the callback so that each index is resolved once, from the
                // first feature read.
                int typeIdx = -1;
                int tagIdx = -1;
                using (var fc = DatasetUtils.Instance.GetFeatureClass(fcPath, true))
                {
                    if (fc == null) return;

                    _editOp.Callback(context =>
                    {
                        using (var rc = fc.Search(qf, false))
                        {
                            while (rc.MoveNext())
                            {
                                using (var feature = rc.Current as Feature)
                                {
                                    if (feature == null) continue;
                                    if (typeIdx == -1)
                                        typeIdx = feature.FindField("Type");
                                    if (tagIdx == -1)
                                        tagIdx = feature.FindField("Tag");
                                    var recordDirty = false;
                                    // Both Type and Tag must exist; rows without either are left
                                    // unchanged.
                                    if (tagIdx > -1 && typeIdx > -1)
                                    {
                                        var objectId = feature.GetObjectID();
                                        // presume there is a cached control id for the object id of the control being adjusted
                                        var d2mId = LookupControlObjectId(objectId);
                                        if (!string.IsNullOrWhiteSpace((d2mId)))
                                        {
                                            var gcp = gcps.FirstOrDefault(x => x.Id == d2mId);
                                            // A row is written only when its control id matches a
                                            // point whose ControlType is set; the stored value
                                            // comes from ControlTypeToOMControlTypeEnum, not from
                                            // the model enum itself.
                                            if (gcp?.ControlType != null)
                                            {
                                                var ctrlType = OMControlOutput.ControlTypeToOMControlTypeEnum(gcp.ControlType);
                                                feature[typeIdx] = ctrlType;
                                                recordDirty = true;
                                            }
                                        }
                                        else
                                        {
                                            // On a cache miss the tag is parsed and cached, so the
                                            // next update of this row can skip the JSON work.
                                            var tag = feature[tagIdx] as string;
                                            if (!string.IsNullOrWhiteSpace((tag)))
                                            {
                                                d2mId = GetControlIdFromTag(tag);
                                                if (!string.IsNullOrWhiteSpace(d2mId))
                                                {
                                                    CacheControlObjectId(objectId, d2mId);
                                                    var gcp = gcps.FirstOrDefault(x => x.Id == d2mId);
                                                    if (gcp?.ControlType != null)
                                                    {
                                                        var ctrlType = OMControlOutput.ControlTypeToOMControlTypeEnum(gcp.ControlType);
                                                        feature[typeIdx] = ctrlType;
                                                        recordDirty = true;
                                                    }
                                                }
                                            }
                                        }
                                        if (recordDirty)
                                        {
                                            // Store failures are logged per row and do not stop
                                            // the loop or cancel the operation.
                                            try
                                            {
                                                feature.Store();
                                                context.Invalidate(feature);
                                            }
                                            catch (Exception storeEx)
                                            {
                                                Drone2MapLogger.Error(storeEx, "OMControlPointService", "UpdateGcpFeaturesControlTypeAsync", ServiceContracts.ApplicationLoggerType.Main);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Invalidating the whole feature class refreshes displays after the edits.
                        context.Invalidate(fc);

                    }, fc);

                    // Success saves the project edits; a false result discards every pending edit
                    // in the current project.
                    var result = await _editOp.ExecuteAsync();

                    if (result)
                    {
                        await Drone2MapModule.Instance.SaveProjectEditsAsync();
                    }
                    else
                    {
                        await ArcGIS.Desktop.Core.Project.Current.DiscardEditsAsync();
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so callers cannot tell a failed update
                // from a successful one.
                Drone2MapLogger.Error(ex, "OMControlPointService", "UpdateGcpFeaturesControlTypeAsync", ServiceContracts.ApplicationLoggerType.Main);
            }

        }

        /// <summary>
        /// Runs synchronously on the calling worker thread and returns an already completed task.
        /// Steps: reset every spatial point to Unknown, index control points and image links by id,
        /// read tie point rows by PointID, then pull residuals and adjusted geometry from the
        /// solution table and write the results into the project.
        /// </summary>
        internal Task SynchronizeControlResidualsAsync(IOMDroneProject project)
        {
            // A null project returns before the thread check, and nothing is saved or published.
            if (project == null)
                return Task.CompletedTask;
            var saveGC = false;
            //1. Clear Residual and Dx,Dy,Dz for all GCPs
            Drone2MapModule.EnsureWorkerThread();

            // The as-casts give null when an output of the wrong class is found, and the null
            // check below then ends the call.
            var solutionPoint = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SolutionPointTable) as OMSolutionPointTableOutput;

            var tiePointTable = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.TiepointTable) as OMTiepointTableOutput;

            // This return happens before the try block, so the finally block does not run: the
            // advanced flag stays set, nothing is saved and no synced event is published.
            if (string.IsNullOrWhiteSpace(solutionPoint?.OutputPath) || string.IsNullOrWhiteSpace(tiePointTable?.OutputPath))
            {
                return Task.CompletedTask;
            }
            try
            {
                // Returns inside the try block, here and below, still run the finally block, so
                // the flag is cleared and the event is published.
                if (project.ControlPointCollection.Points.Count == 0)
                {
                    return Task.CompletedTask;
                }

                // step 1, make dictionary of all control ids
                var ctrlIds = new Dictionary<string, ControlPoint>();

                // Iterate over all control points and check if they are of type SpatialControlPoint
                foreach (var cp in project.ControlPointCollection.Points)
                {
                    // Every spatial point starts as Unknown, so points that no later step matches
                    // end the sync as Unknown. saveGC records that at least one state actually
                    // changed.
                    if (cp is SpatialControlPoint spatialControlPoint &&
                        spatialControlPoint.SolutionState != ControlSolutionState.Unknown)
                    {
                        spatialControlPoint.SolutionState = ControlSolutionState.Unknown;
                        saveGC = true;
                    }
                    // Add control point to dictionary
                    ctrlIds.TryAdd(cp.Id, cp);
                }

                //2. make a dictionary of all image link ids
                var imageLinks = new Dictionary<string, ImageLink>();
                foreach (var link in project.ImageLinksCollection.ImagePoints)
                {
                    imageLinks.TryAdd(link.Id, link);
                }


                // need a dictionary of GCP object ids to control ids
                var controlPointResiduals = new Dictionary<int, ControlPointResidual>();
                var testCtrlIds = new Dictionary<int, string>();

                // in the case of manual tie point, there will be multiple entries for a given control id so need a dictionary of dictionaries?
                var imageResiduals = new Dictionary<int, Dictionary<int, ImageLinkResidual>>();
                using (var fc = DatasetUtils.Instance.GetFeatureClass(tiePointTable.OutputPath, true))
                {
                    if (fc != null)
                    {
                        var tagIdx = -1;
                        var pIdIdx = -1;
                        var typeIdx = -1;
                        var iIdIdx = -1;
                        string geoFld = string.Empty;
                        // Field indices are read once from the table definition instead of from
                        // each row.
                        using (var definition = fc.GetDefinition())
                        {
                            pIdIdx = definition.FindField("PointID");
                            typeIdx = definition.FindField("Type");
                            tagIdx = definition.FindField("Tag");
                            iIdIdx = definition.FindField("ImageID");
                            geoFld = definition.GetShapeField();
                        }
                        // If any required field or the shape field is missing, the call returns
                        // and the finally block still runs.
                        if (string.IsNullOrWhiteSpace(geoFld) || pIdIdx < 0 || tagIdx < 0 || typeIdx < 0 || iIdIdx < 0)
                        {
                            return Task.CompletedTask;
                        }

                        // get all the control points from the tie points output  -> Pick up both gcps and manual ties
                        var qf = new QueryFilter() { WhereClause = OMControlOutput.GcpOrCheckPointOrManualTiePointWhereClause, SubFields = $"PointID,Tag,Type,ImageID,{geoFld}" };
                        using (var rc = fc.Search(qf, true))
                        {
                            while (rc.MoveNext())
                            {
                                using (var feature = rc.Current as Feature)
                                {
                                    if (feature == null) continue;

                                    var ptId = (int)feature[pIdIdx];
                                    var tag = feature[tagIdx]?.ToString();
                                    var iType = (int)feature[typeIdx];
                                    if (!string.IsNullOrWhiteSpace(tag))
                                    {
                                        try
                                        {
                                            // Parse errors are logged for this row only, and the
                                            // scan continues with the next row.
                                            var json = JsonConvert.DeserializeObject(tag) as JObject;
                                            if (json != null && json.TryGetValue("d2m_id", out var itemV))
                                            {
                                                // ToString on a string token gives its raw text, so
                                                // the id matches the project's control point ids.
                                                var ctrlId = itemV?.ToString() ?? string.Empty;
                                                if (!string.IsNullOrWhiteSpace(ctrlId))
                                                {

                                                    // Example: a row with PointID 4 and Type 2 creates a
                                                    // control residual whose initial coordinate is the
                                                    // tie point shape. Rows with PointID 9, Type 4 and
                                                    // ImageIDs 3 and 5 create imageResiduals[9] = {3:
                                                    // entry, 5: entry}.
                                                    if (iType != 4)
                                                    {
                                                        var vals = new ControlPointResidual(ctrlId, ptId);
                                                        var geo = feature.GetShape();
                                                        vals.SetInitialCoordinate(geo as MapPoint);
                                                        // The first row seen for a PointID wins; later rows
                                                        // with the same PointID are ignored.
                                                        controlPointResiduals.TryAdd(ptId, vals);
                                                        testCtrlIds.TryAdd(ptId, ctrlId);
                                                    }
                                                    // now do the image link entries -> manual tie points 
                                                    else
                                                    {
                                                        var iId = (int)feature[iIdIdx];
                                                        // The control id from the tag is stored as the
                                                        // entry's ImageLinkId and is later used as the key
                                                        // into imageLinks.
                                                        var imres = new ImageLinkResidual(ctrlId, ptId, iId);

                                                        if (!imageResiduals.TryGetValue(ptId, out var controlToImageEntry))
                                                        {
                                                            controlToImageEntry = new Dictionary<int, ImageLinkResidual>();
                                                            imageResiduals.Add(ptId, controlToImageEntry);
                                                        }
                                                        // A repeated ImageID under the same PointID keeps
                                                        // the first entry.
                                                        controlToImageEntry.TryAdd(iId, imres);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Drone2MapLogger.Error(ex, "OMControlPointService", "SynchronizeControlResidualsAsync", ServiceContracts.ApplicationLoggerType.Main);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // no need to look into the solution point if the dictionary is empty
                if (!testCtrlIds.Any())
                {
                    return Task.CompletedTask;
                }


                // 3. Update the GC-Points residual with the matching Control ID and populate the lookup dictionary
                var ctrlIdsStrings = testCtrlIds.Select(x => x.Key);
                // Only PointIDs of non-4 rows are listed. Example: PointIDs 4 and 9 give "PointID
                // IN (4,9)". Image residuals are therefore filled only for PointIDs that also
                // appear in this list.
                var objectIdList = string.Join(",", ctrlIdsStrings);// needs to be ints then string join
                var whereClause = $"PointID IN ({objectIdList})";

                using (var fcSol = DatasetUtils.Instance.GetFeatureClass(solutionPoint.OutputPath, true))
                {
                    if (fcSol != null)
                    {
                        var ptId = -1;
                        var resIdx = -1;
                        var xResIdx = -1;
                        var yResIdx = -1;
                        var typeIdx = -1;
                        var iIdIdx = -1;
                        using (var definition = fcSol.GetDefinition())
                        {
                            ptId = definition.FindField("PointID");
                            resIdx = definition.FindField("Residual");
                            xResIdx = definition.FindField("XResidual");
                            yResIdx = definition.FindField("YResidual");
                            typeIdx = definition.FindField("Type");
                            iIdIdx = definition.FindField("ImageID");
                        }
                        if (iIdIdx < 0 || ptId < 0 || resIdx < 0 || xResIdx < 0 || yResIdx < 0 || typeIdx < 0)
                        {
                            return Task.CompletedTask;
                        }
                        var qf = new QueryFilter() { WhereClause = whereClause };
                        using (var rc = fcSol.Search(qf, true))
                        {
                            while (rc.MoveNext())
                            {
                                using (var feature = rc.Current as Feature)
                                {
                                    if (feature == null) continue;

                                    // Null fields read as 0. ctrlId holds a PointID, which is the
                                    // key of both residual dictionaries.
                                    var iType = (feature[typeIdx] == null) ? 0 : (int)feature[typeIdx];
                                    var residual = (feature[resIdx] == null) ? 0 : (double)feature[resIdx];
                                    var ctrlId = (feature[ptId] == null) ? 0 : (int)feature[ptId];
                                    var imId = (feature[iIdIdx] == null) ? 0 : (int)feature[iIdIdx];
                                    try
                                    {
                                        // Type 1 rows fill the image entry found by PointID and
                                        // ImageID; a pair without an entry is skipped.
                                        if (iType == 1)
                                        {
                                            var xRes = (feature[xResIdx] == null) ? 0 : (double)feature[xResIdx];
                                            var yRes = (feature[yResIdx] == null) ? 0 : (double)feature[yResIdx];

                                            if (imageResiduals.TryGetValue(ctrlId, out var gcpId))
                                            {
                                                if (gcpId.TryGetValue(imId, out var imgLinkRes))
                                                {
                                                    imgLinkRes?.SetResidual(residual, xRes, yRes);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // when group based, only update control point residual 
                                            // for the first image point entry
                                            if (imId == 0 && controlPointResiduals.TryGetValue(ctrlId, out var controlRes) && controlRes != null)
                                            {
                                                var geo = feature.GetShape();
                                                controlRes.SetAdjustedCoordinate(geo as MapPoint);

                                                controlRes.SetResidual(residual);
                                            }
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        Drone2MapLogger.Error(ex, "OMControlPointService", "SynchronizeControlResidualsAsync", ServiceContracts.ApplicationLoggerType.Main);
                                    }
                                }
                            }
                        }
                    }
                }

                // Update solution residuals 
                foreach (var ctrlId in imageResiduals.Keys)
                {
                    // get the control point id from its object id
                    if (testCtrlIds.TryGetValue(ctrlId, out var actCtrlId) && actCtrlId != null)
                    {
                        if (string.IsNullOrWhiteSpace(actCtrlId))
                        {
                            continue;
                        }
                        if (ctrlIds.TryGetValue(actCtrlId, out var cp) && cp != null)
                        {
                            if (cp is SpatialControlPoint scp)
                            {
                                if (controlPointResiduals.TryGetValue(ctrlId, out var rs))
                                {
                                    // Example: initial (10, 20, 5) and adjusted (10.2, 19.9, 5.1)
                                    // give Dx 0.2, Dy -0.1 and Dz 0.1 (up to floating point
                                    // rounding), and the state becomes Used. If either coordinate
                                    // is incomplete, the state becomes Unused and Dx, Dy and Dz
                                    // are left as they were.
                                    if (rs.HasIntialAndAdjustedCoordinates)
                                    {
                                        // get image link residual
                                        var imgResiduals = imageResiduals[ctrlId];
                                        foreach (var imgRes in imgResiduals.Values)
                                        {

                                            // Image links are found by the control id carried in
                                            // the entry, so every entry under this PointID updates
                                            // the same link, and the last one written wins.
                                            if (imageLinks.TryGetValue(imgRes.ImageLinkId, out var imLink) && imLink != null)
                                            {
                                                // A null residual means no Type 1 solution row
                                                // matched this image, and -1 is stored in its place.
                                                if (imgRes.Residual == null || imgRes.Residual == null) imLink.Residual = -1;
                                                else
                                                    imLink.Residual = imgRes.Residual;
                                            }
                                        }

                                        scp.SolutionState = ControlSolutionState.Used;
                                        scp.Dx = rs.Dx;
                                        scp.Dy = rs.Dy;
                                        scp.Dz = rs.Dz;
                                    }
                                    else
                                    {
                                        scp.SolutionState = ControlSolutionState.Unused;
                                    }
                                }
                            }
                        }
                    }
                }

                // Reaching this line forces a ground control save even if no state changed; image
                // links are saved as the Linked set.
                saveGC = true;
                project.SaveImageLinks(ImageLinksType.Linked, true);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "OMControlPointService", "SynchronizeControlResidualsAsync", ServiceContracts.ApplicationLoggerType.Main);
            }
            finally
            {
                // set adv flag to false
                try
                {
                    // Runs on every exit from the try block, including its early returns and
                    // caught exceptions. Any error while removing the flag is swallowed.
                    project.RemoveAdvancedProjectParameter(AdvancedProjectParametersEnum.SyncControlResiduals, true);
                }
                catch { }

                // save gc-points
                if (saveGC)
                {
                    try
                    {
                        // Saved only when a state was reset or the full pass completed; save
                        // errors are logged rather than thrown.
                        project.SaveGroundControl();
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Error(ex, "OMControlPointService", "SynchronizeControlResidualsAsync", ServiceContracts.ApplicationLoggerType.Main);
                    }
                }

                // Published on every path that entered the try block, whether the sync completed,
                // returned early or failed.
                ArcGIS.Desktop.Drone2Map.Events.Drone2MapControlResidualsSyncedEvent.Publish(project);
            }
            return Task.CompletedTask;
        }

        // just a structure to associate xresidual with yresidual with image link id with control id
        private class ImageLinkResidual
        {
            /// <summary>
            /// All three residuals stay null until SetResidual is called, so null marks an image
            /// entry that no solution row matched.
            /// </summary>
            private double? _residual = null;
            private double? _xResidual = null;
            private double? _yResidual = null;
            private long _imageId;
            private long _pointId;
            private string _imageLinkId;

            /// <summary>
            /// The first argument is the control id parsed from the tag, and it becomes
            /// ImageLinkId.
            /// </summary>
            internal ImageLinkResidual(string imageLinkId, long pointId, long imageId)
            {
                _imageId = imageId;
                _imageLinkId = imageLinkId;
                _pointId = pointId;
            }

            /// <summary>
            /// Sets all three values together, so either all of them are null or all hold the
            /// solution row's values.
            /// </summary>
            internal void SetResidual(double residual, double xResidual, double yResidual)
            {
                _residual = residual;
                _xResidual = xResidual;
                _yResidual = yResidual;
            }

            public double? Residual => _residual;
            public double? xResidual => _xResidual;
            public double? yResidual => _yResidual;
            public long ImageId => _imageId;
            public long PointId => _pointId;
            public string ImageLinkId => _imageLinkId;
        }

        private class ControlPointResidual
        {
            private string _ctrlId;
            /// <summary>
            /// Set from the solution row whose ImageID is 0; it stays null when no such row exists.
            /// </summary>
            private double? _residual = null;
            private long _pointId;
            /// <summary>
            /// The initial triple comes from the tie point shape and the adjusted triple from the
            /// solution shape; each stays null until its setter receives a non-null point.
            /// </summary>
            private double? _oX = null;
            private double? _oY = null;
            private double? _oZ = null;
            private double? _aX = null;
            private double? _aY = null;
            private double? _aZ = null;

            internal ControlPointResidual(string ctrlId, long pointId)
            {
                _ctrlId = ctrlId;
                _pointId = pointId;
            }

            internal void SetResidual(double residual)
            {
                _residual = residual;
            }

            /// <summary>
            /// Clearing before reading means a null point erases any earlier adjusted coordinate
            /// instead of keeping it.
            /// </summary>
            internal void SetAdjustedCoordinate(MapPoint pt)
            {
                _aX = null;
                _aY = null;
                _aZ = null;
                if (pt != null)
                {
                    _aX = pt.X;
                    _aY = pt.Y;
                    _aZ = pt.Z;
                }
            }

            /// <summary>
            /// Like the adjusted setter, a null point leaves the initial coordinate empty, which
            /// later makes HasIntialAndAdjustedCoordinates false.
            /// </summary>
            internal void SetInitialCoordinate(MapPoint pt)
            {
                _oX = null;
                _oY = null;
                _oZ = null;
                if (pt != null)
                {
                    _oX = pt.X;
                    _oY = pt.Y;
                    _oZ = pt.Z;
                }
            }

            public bool HasInitialCoordinate => _oX.HasValue && _oY.HasValue && _oZ.HasValue;

            public bool HasAdjustedCoordinate => _aX.HasValue && _aY.HasValue && _aZ.HasValue;

            /// <summary>
            /// Both full triples must be present; the sync step uses this to choose between Used
            /// and Unused.
            /// </summary>
            public bool HasIntialAndAdjustedCoordinates => HasInitialCoordinate && HasAdjustedCoordinate;

            /// <summary>
            /// Adjusted minus initial, so a point that moved east has a positive Dx. All three
            /// shifts are null unless both coordinates are complete.
            /// </summary>
            public double? Dx => !HasIntialAndAdjustedCoordinates ? null : (_aX - _oX);

            public double? Dy => !HasIntialAndAdjustedCoordinates ? null : (_aY - _oY);
            public double? Dz => !HasIntialAndAdjustedCoordinates ? null : (_aZ - _oZ);

            public double? Residual => _residual;
            public string ControlId => _ctrlId;

            public long PointId => _pointId;
        }

        #endregion // end Feature class manipulation methods

    }
}
