/*
 * Runs attribute rule evaluation, attribute rule error updates, and topology exception marking and
 * validation inside desktop edit operations tied to a map member of the active map view. Each
 * public method checks the calling thread, builds an EditOperation whose messages are formatted
 * from the operation name, and finds a layer or standalone table whose data connection points at
 * the same geodatabase as the object being worked on. It then registers a callback that performs
 * the core call and stores any result in a captured local, and executes the operation. Matching
 * compares the geodatabase connector with the map member's workspace connection string: feature
 * services by URL and version, file geodatabases by local path. With no active map or no matching
 * member, InvalidOperationException is thrown before the operation is executed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Data.Topology;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Extensions.LocalResources;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Core.Data.Extensions
{
    /// <summary>
    /// The extension methods for <see cref="AttributeRuleManager"/> and <see cref="Topology.Topology"/>.
    /// </summary>
    public static class ArcGISCoreDataExtensions
    {
        #region Attribute Rules class extensions

        /// <summary>
        /// Evaluate rules within an edit operation.
        /// </summary>
        /// <param name="attributeRuleManager">The attribute rule manager.</param>
        /// <param name="description">The description object defining the rules evaluation.</param>
        /// <returns>The evaluation result.</returns>
        public static AttributeRuleEvaluationResult EvaluateInEditOperation(this AttributeRuleManager attributeRuleManager, AttributeRuleEvaluationDescription description)
        {
            // The thread check comes first, so a call from the wrong thread fails before the
            // active map is read or an edit operation is built.
            Interop.ThrowOnWrongThread();

            // Support is checked before the map member search, so an unsupported store reports
            // this message even when the map also lacks a matching layer.
            if (!attributeRuleManager.IsEvaluationSupported())
            {
                throw new InvalidOperationException("This data store does not support attribute rules evaluation.");
            }

            // The operation is bound to exactly one map member; the lookup throws if none matches,
            // so nothing is executed in that case.
            IList<MapMember> mapMembers = new List<MapMember>
            {
                GetMapMemberWithBackingGeodatabaseCorrespondingTo(attributeRuleManager.Geodatabase)
            };

            // Each message template receives the operation name as its only format argument, so
            // the error, progress and cancel texts all name the same operation.
            EditOperation editOperation = new EditOperation
            {
                Name = DesktopExtensionsRes.EvaluateMethod,
                ErrorMessage = string.Format(DesktopExtensionsRes.ErrorMessage, DesktopExtensionsRes.EvaluateMethod),
                ProgressMessage = string.Format(DesktopExtensionsRes.ProgressMessage, DesktopExtensionsRes.EvaluateMethod),
                CancelMessage = string.Format(DesktopExtensionsRes.CancelMessage, DesktopExtensionsRes.EvaluateMethod)
            };

            // Assigned only inside the callback; it stays null if the edit operation never invokes
            // the callback.
            AttributeRuleEvaluationResult evaluationResult = null;
            // The callback always reports success with an empty message; exceptions thrown by
            // Evaluate are not caught here.
            EditingModuleInternal.AddCallback(editOperation, () =>
            {
                evaluationResult = attributeRuleManager.Evaluate(description);
                return new Tuple<bool, string>(true, string.Empty);
            }, mapMembers);
            // The result is read only after Execute returns, so the caller receives whatever
            // Evaluate assigned during the operation.
            editOperation.Execute();

            return evaluationResult;
        }

        /// <summary>
        /// Updates attribute rule errors in an edit operation.
        /// </summary>
        /// <param name="attributeRuleManager">The attribute rule manager.</param>
        /// <param name="validationErrors">The list of validation errors with the attribute rule error update.</param>
        /// <exception cref="InvalidOperationException">
        /// - Cannot evaluate because data source is not reachable (such as when a connection to an enterprise
        /// geodatabase cannot be established).
        /// </exception>
        public static void UpdateErrorsInEditOperation(this AttributeRuleManager attributeRuleManager, IReadOnlyList<AttributeRuleError> validationErrors)
        {
            // Same order of checks as EvaluateInEditOperation: thread first, then evaluation
            // support, then the map member lookup.
            Interop.ThrowOnWrongThread();

            if (!attributeRuleManager.IsEvaluationSupported())
            {
                throw new InvalidOperationException("This data store does not support attribute rules evaluation.");
            }

            // Error updates use the same map member rules as evaluation, preferring an error layer
            // backed by the same geodatabase.
            IList<MapMember> mapMembers = new List<MapMember>
            {
                GetMapMemberWithBackingGeodatabaseCorrespondingTo(attributeRuleManager.Geodatabase)
            };

            EditOperation editOperation = new EditOperation
            {
                Name = DesktopExtensionsRes.UpdateErrorsMethod,
                ErrorMessage = string.Format(DesktopExtensionsRes.ErrorMessage, DesktopExtensionsRes.UpdateErrorsMethod),
                ProgressMessage = string.Format(DesktopExtensionsRes.ProgressMessage, DesktopExtensionsRes.UpdateErrorsMethod),
                CancelMessage = string.Format(DesktopExtensionsRes.CancelMessage, DesktopExtensionsRes.UpdateErrorsMethod)
            };

            // The error list is passed through unchanged; this method returns nothing, so success
            // is only signalled by the absence of an exception.
            EditingModuleInternal.AddCallback(editOperation, () =>
            {
                attributeRuleManager.UpdateErrors(validationErrors);
                return new Tuple<bool, string>(true, string.Empty);
            }, mapMembers);
            editOperation.Execute();
        }

        /// <summary>
        /// The search runs in three tiers. The first connected GeodatabaseErrorLayer with a
        /// matching geodatabase wins at once; failing that, the first matching layer of any kind in
        /// flattened order; then the first matching standalone table; otherwise it throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static MapMember GetMapMemberWithBackingGeodatabaseCorrespondingTo(Geodatabase geodatabase)
        {
            MapView activeMapView = MapView.Active;
            // A view without a map is treated the same as having no active view.
            if (activeMapView == null || activeMapView.Map == null)
            {
                throw new InvalidOperationException(DesktopExtensionsRes.ActiveMapViewErrorMessage);
            }

            // The connector is read once and reused for every comparison in both loops.
            Connector geodatabaseConnector = geodatabase.GetConnector();
            Layer mapMemberCandidate = null;
            foreach (Layer layer in activeMapView.Map.GetLayersAsFlattenedList())
            {
                // An error layer is returned at once only when its connection status is OK; a
                // disconnected error layer can still become the fallback candidate through the
                // next check.
                if (layer is GeodatabaseErrorLayer && layer.ConnectionStatus == ConnectionStatus.OK
                    && IsBackingGeodatabaseTheSame(geodatabaseConnector, layer))
                {
                    return layer;
                }

                // Only the first matching layer is kept, so later matches in the flattened list
                // never replace it.
                if (mapMemberCandidate == null && IsBackingGeodatabaseTheSame(geodatabaseConnector, layer))
                {
                    mapMemberCandidate = layer;
                }
            }

            if (mapMemberCandidate != null)
            {
                return mapMemberCandidate;
            }

            // Standalone tables are searched only when no layer matched at all.
            foreach (StandaloneTable standaloneTable in activeMapView.Map.StandaloneTables)
            {
                if (IsBackingGeodatabaseTheSame(geodatabaseConnector, standaloneTable))
                {
                    return standaloneTable;
                }
            }

            // The message names the attribute rule manager as the object that lacks a
            // corresponding map member.
            throw new InvalidOperationException(string.Format(DesktopExtensionsRes.CannotEvaluateWithoutLayer, DesktopExtensionsRes.AttributeRuleManager));
        }

        /// <summary>
        /// The target's connection string is taken from a workspace or standard data connection;
        /// any other connection type leaves it null and yields false. Comparison then depends on
        /// the connector type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static bool IsBackingGeodatabaseTheSame(Connector source, MapMember target)
        {
            try
            {
                string targetConnectionString = null;

                CIMDataConnection targetCimConnection = target.GetDataConnection();
                if (targetCimConnection is CIMWorkspaceConnection cimWorkspaceConnection)
                {
                    targetConnectionString = cimWorkspaceConnection.WorkspaceConnectionString;
                }
                else if (targetCimConnection is CIMStandardDataConnection cimStandardDataConnection)
                {
                    targetConnectionString = cimStandardDataConnection.WorkspaceConnectionString;
                }

                // A missing or empty connection string can never match.
                if (string.IsNullOrEmpty(targetConnectionString))
                {
                    return false;
                }

                if (source is ServiceConnectionProperties serviceConnectionProperties)
                {
                    return IsBackingFeatureServiceTheSame(serviceConnectionProperties, targetConnectionString);
                }

                if (source is FileGeodatabaseConnectionPath fileGeodatabaseConnectionPath)
                {
                    return IsBackingFileGeodatabaseTheSame(fileGeodatabaseConnectionPath, targetConnectionString);
                }

                // Connector kinds other than feature service and file geodatabase are never
                // considered a match.
                return false;
            }
            catch (Exception)
            {
                // ignore exception if data connection was not defined like in case of non-spatial layer
            }

            // Reached only when reading or parsing the connection throws, which turns that error
            // into a non-match.
            return false;
        }

        #endregion

        #region Topology class extensions

        /// <summary>
        /// Marks a topology error as an exception. 
        /// </summary>
        /// <param name="topology">The topology.</param>
        /// <param name="topologyError">The topology error.</param>
        /// <exception cref="System.InvalidOperationException">
        /// - Cannot mark as exception because a map does not contain a corresponding layer for
        /// the topology being worked on in the editing session.
        /// </exception> 
        public static void MarkAsExceptionInEditOperation(this Topology.Topology topology, TopologyError topologyError)
        {
            // Unlike the attribute rule methods, the topology methods make no evaluation-support
            // check before building the operation.
            Interop.ThrowOnWrongThread();

            EditOperation editOperation = new EditOperation
            {
                Name = DesktopExtensionsRes.MarkAsExceptionMethod,
                ErrorMessage = string.Format(DesktopExtensionsRes.ErrorMessage, DesktopExtensionsRes.MarkAsExceptionMethod),
                ProgressMessage = string.Format(DesktopExtensionsRes.ProgressMessage, DesktopExtensionsRes.MarkAsExceptionMethod),
                CancelMessage = string.Format(DesktopExtensionsRes.CancelMessage, DesktopExtensionsRes.MarkAsExceptionMethod)
            };

            // The operation is created before the lookup here, but the lookup still throws before
            // Execute, so a missing layer means nothing runs.
            IList<MapMember> mapMembers = new List<MapMember>
            {
                GetMapMemberFromTheSameGeodatabase(topology)
            };

            EditingModuleInternal.AddCallback(editOperation, () =>
            {
                // The callback reports success unconditionally; exceptions from marking propagate
                // out of the edit operation.
                topology.MarkAsExceptionInternal(topologyError);
                return new Tuple<bool, string>(true, string.Empty);
            }, mapMembers);
            editOperation.Execute();
        }
        
        /// <summary>
        /// Removes an exception flag from the topology error. 
        /// </summary>
        /// <param name="topology">The topology.</param>
        /// <param name="topologyError">The topology error.</param>
        /// <exception cref="System.InvalidOperationException">
        /// - Cannot unmark as exception because a map does not contain a corresponding layer for
        /// the topology being worked on in the editing session.
        /// </exception>
        public static void UnmarkAsExceptionInEditOperation(this Topology.Topology topology, TopologyError topologyError)
        {
            Interop.ThrowOnWrongThread();

            EditOperation editOperation = new EditOperation
            {
                Name = DesktopExtensionsRes.UnmarkAsExceptionMethod,
                ErrorMessage = string.Format(DesktopExtensionsRes.ErrorMessage, DesktopExtensionsRes.UnmarkAsExceptionMethod),
                ProgressMessage = string.Format(DesktopExtensionsRes.ProgressMessage, DesktopExtensionsRes.UnmarkAsExceptionMethod),
                CancelMessage = string.Format(DesktopExtensionsRes.CancelMessage, DesktopExtensionsRes.UnmarkAsExceptionMethod)
            };

            IList<MapMember> mapMembers = new List<MapMember>
            {
                GetMapMemberFromTheSameGeodatabase(topology)
            };

            EditingModuleInternal.AddCallback(editOperation, () =>
            {
                // Mirrors MarkAsExceptionInEditOperation, with the same map member lookup and
                // callback shape.
                topology.UnmarkAsExceptionInternal(topologyError);
                return new Tuple<bool, string>(true, string.Empty);
            }, mapMembers);
            editOperation.Execute();
        }

        /// <summary>
        /// Validates the topology based on the description in edit operation.
        /// </summary>
        /// <param name="topology">The topology.</param>
        /// <param name="validationDescription">The validation description.</param>
        /// <returns>The validation results.</returns>
        /// <exception cref="System.InvalidOperationException">
        /// - Cannot validate because a map does not contain a corresponding layer for
        /// the topology being worked on in the editing session.
        /// </exception> 
        public static ValidationResult ValidateInEditOperation(this Topology.Topology topology, ValidationDescription validationDescription)
        {
            Interop.ThrowOnWrongThread();

            EditOperation editOperation = new EditOperation
            {
                Name = DesktopExtensionsRes.ValidateTopologyMethod,
                ErrorMessage = string.Format(DesktopExtensionsRes.ErrorMessage, DesktopExtensionsRes.ValidateTopologyMethod),
                ProgressMessage = string.Format(DesktopExtensionsRes.ProgressMessage, DesktopExtensionsRes.ValidateTopologyMethod),
                CancelMessage = string.Format(DesktopExtensionsRes.CancelMessage, DesktopExtensionsRes.ValidateTopologyMethod)
            };

            IList<MapMember> mapMembers = new List<MapMember>
            {
                GetMapMemberFromTheSameGeodatabase(topology)
            };

            // Stays null if the edit operation does not invoke the callback; otherwise it holds
            // the result of ValidateInternal.
            ValidationResult validationResult = null; 
            EditingModuleInternal.AddCallback(editOperation, () =>
            {
                validationResult = topology.ValidateInternal(validationDescription);
                return new Tuple<bool, string>(true, string.Empty);
            }, mapMembers);
            editOperation.Execute();
            
            return validationResult;
        }

        /// <summary>
        /// The datastore is disposed when this returns or throws. Only its connector is used, and
        /// it is read inside the using block. A datastore that is not a geodatabase throws the
        /// topology message.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static MapMember GetMapMemberFromTheSameGeodatabase(Topology.Topology topology)
        {
            using (Datastore datastore = topology.GetDatastore())
            {
                if (datastore is Geodatabase geodatabase)
                {
                    return GetMapMemberFromTheSameGeodatabase(geodatabase, DesktopExtensionsRes.Topology);
                }

                throw new InvalidOperationException(string.Format(DesktopExtensionsRes.CannotEvaluateWithoutLayer, DesktopExtensionsRes.Topology));
            }
        }

        /// <summary>
        /// Unlike the attribute rule lookup, this takes the first matching feature layer or
        /// topology layer, with no preference order and no connection status check, then falls back
        /// to standalone tables.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static MapMember GetMapMemberFromTheSameGeodatabase(Geodatabase geodatabase, string operationObject)
        {
            MapView activeMapView = MapView.Active;
            if (activeMapView == null || activeMapView.Map == null)
            {
                throw new InvalidOperationException(DesktopExtensionsRes.ActiveMapViewErrorMessage);
            }

            Connector geodatabaseConnector = geodatabase.GetConnector();
            foreach (Layer layer in activeMapView.Map.GetLayersAsFlattenedList())
            {
                // Other layer types, such as error layers, are skipped even when they share the
                // geodatabase.
                if ((layer is FeatureLayer || layer is TopologyLayer) 
                    && IsFromTheSameGeodatabase(geodatabaseConnector, layer))
                {
                    return layer;
                }
            }

            foreach (StandaloneTable standaloneTable in activeMapView.Map.StandaloneTables)
            {
                if (IsFromTheSameGeodatabase(geodatabaseConnector, standaloneTable))
                {
                    return standaloneTable;
                }
            }

            // operationObject names the object in the message, for example the topology resource
            // string when called from the topology overload.
            throw new InvalidOperationException(string.Format(DesktopExtensionsRes.CannotEvaluateWithoutLayer, operationObject));
        }
        
        /// <summary>
        /// Matches IsBackingGeodatabaseTheSame except that it also reads the connection string from
        /// a feature dataset data connection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static bool IsFromTheSameGeodatabase(Connector sourceConnector, MapMember targetMapMember)
        {
            try
            {
                // target Map Member's connection string
                string targetConnectionString = null;

                CIMDataConnection targetCimConnection = targetMapMember.GetDataConnection();
                if (targetCimConnection is CIMWorkspaceConnection cimWorkspaceConnection)
                {
                    targetConnectionString = cimWorkspaceConnection.WorkspaceConnectionString;
                }
                else if (targetCimConnection is CIMStandardDataConnection cimStandardDataConnection)
                {
                    targetConnectionString = cimStandardDataConnection.WorkspaceConnectionString;
                }
                else if (targetCimConnection is CIMFeatureDatasetDataConnection featureDatasetDataConnection)
                {
                    targetConnectionString = featureDatasetDataConnection.WorkspaceConnectionString;
                }

                // An empty or missing connection string is a non-match rather than an error.
                if (string.IsNullOrEmpty(targetConnectionString))
                {
                    return false;
                }

                if (sourceConnector is ServiceConnectionProperties serviceConnectionProperties)
                {
                    return IsBackingFeatureServiceTheSame(serviceConnectionProperties, targetConnectionString);
                }

                if (sourceConnector is FileGeodatabaseConnectionPath fileGeodatabaseConnectionPath)
                {
                    return IsBackingFileGeodatabaseTheSame(fileGeodatabaseConnectionPath, targetConnectionString);
                }

                return false;
            }
            catch (Exception)
            {
                // ignore exception if data connection was not defined like in case of non-spatial layer
            }

            // Reached only after an exception, for example when a map member has no data
            // connection defined.
            return false;
        }

        #endregion

        #region Utility methods

        /// <summary>
        /// Separates key=value pairs in a connection string such as "URL=u;VERSION=v".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly char[] KEY_VALUE_STRING_DELIMITER = { ';' };

        /// <summary>
        /// Separates a key from its value inside one pair.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly char[] KEY_VALUE_PAIR_DELIMITER = { '=' };

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly string URL_KEY = "URL";

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly string VERSION_KEY = "VERSION";

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly string DATABASE_KEY = "DATABASE";

        /// <summary>
        /// Every pair is scanned and keys are compared ignoring case. For "URL=u/;VERSION=v", URL
        /// matches when the source's absolute URI equals "u" after trailing slashes are trimmed
        /// from both sides, and VERSION matches when the source version equals "v" ignoring case.
        /// Both must match. If a key repeats, the last occurrence decides.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static bool IsBackingFeatureServiceTheSame(ServiceConnectionProperties source, string targetConnectionString)
        {
            string[] pairs = targetConnectionString.Split(KEY_VALUE_STRING_DELIMITER, StringSplitOptions.None);

            bool urlPairsMatch = false;
            bool versionPairsMatch = false;
            foreach (string pair in pairs)
            {
                // A pair without '=' yields one token. That is harmless unless its key is URL or
                // VERSION, where reading tokens[1] throws and the caller's catch turns it into
                // false.
                string[] tokens = pair.Split(KEY_VALUE_PAIR_DELIMITER, StringSplitOptions.None);
                if (URL_KEY.Equals(tokens[0], StringComparison.OrdinalIgnoreCase))
                {
                    urlPairsMatch = source.URL.AbsoluteUri.TrimEnd('/').Equals(tokens[1].TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
                }
                else if (VERSION_KEY.Equals(tokens[0], StringComparison.OrdinalIgnoreCase))
                {
                    versionPairsMatch = source.Version.Equals(tokens[1], StringComparison.OrdinalIgnoreCase);
                }
            }

            // The URL is checked first, so a missing URL pair gives false even when the version
            // matches.
            if (!urlPairsMatch)
            {
                return false;
            }

            // A connection string with no VERSION pair leaves this false, so it never matches a
            // service connection.
            return versionPairsMatch;
        }

        /// <summary>
        /// The whole string is split on '=' and treated as a single pair. For "DATABASE=D:\x.gdb"
        /// it matches when the source path's LocalPath equals "D:\x.gdb" ignoring case. Extra
        /// ';'-separated pairs would stay inside pair[1] and fail the comparison.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static bool IsBackingFileGeodatabaseTheSame(FileGeodatabaseConnectionPath source, string targetConnectionString)
        {
            string[] pair = targetConnectionString.Split(KEY_VALUE_PAIR_DELIMITER, StringSplitOptions.None);

            // The && short-circuits, so pair[1] is read only when the key is DATABASE. A string
            // without '=' fails the key test and never reaches pair[1].
            return DATABASE_KEY.Equals(pair[0], StringComparison.OrdinalIgnoreCase)
                && source.Path.LocalPath.Equals(pair[1], StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
