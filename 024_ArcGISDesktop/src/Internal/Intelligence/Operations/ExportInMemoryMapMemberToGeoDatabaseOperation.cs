/*
 * Exports an in-memory map member's features to a geodatabase as an undoable operation. Export
 * runs the geoprocessing ExportFeatures tool on the QueuedTask, and undo removes the result with
 * the Delete tool. CreateAndApplyOperationAsync builds the operation, then either hands it to the
 * map's operation manager or calls DoAsync directly. DoAsync, which RedoAsync reuses, checks the
 * member, falls back to the project's default geodatabase and picks a free feature class name. It
 * then stores the exported path and data connection XML. CanUndo is true only while both of those
 * are set, and failures in either direction are rethrown wrapped in
 * ExportInMemoryMapMemberToGeoDatabaseOperationException with a context string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Intelligence.Helpers;

namespace ArcGIS.Desktop.Internal.Intelligence.Operations
{
    public sealed class ExportInMemoryMapMemberToGeoDatabaseOperation
        : Operation, IInternalExportInMemoryMapMemberToGeoDatabaseOperation
    {
        /// <summary>
        /// Member being exported; when null, CanRedo and CanUndo return false and DoAsync throws
        /// ArgumentNullException.
        /// </summary>
        private MapMember _mapMember;
        /// <summary>
        /// Target geodatabase path or URL; if blank when DoAsync runs, it is overwritten with the
        /// project's default geodatabase path, so later redos reuse that fallback.
        /// </summary>
        private string _geoDatabasePathOrUrl;
        /// <summary>
        /// Both result fields are null until an export succeeds, and a successful undo sets them to
        /// empty; both must be non-blank for CanUndo.
        /// </summary>
        private string _exportCimDataConnectionXml;
        private string _exportFeatureClassPath;

        public ExportInMemoryMapMemberToGeoDatabaseOperation(
            MapMember mapMember,
            string geodatabasePathOrUrl)
        {
            _mapMember = mapMember;
            _geoDatabasePathOrUrl = geodatabasePathOrUrl;
        }

        #region Operation

        /// <summary>
        /// Implement Name 
        /// </summary>
        public override string Name => "Export In-Memory Map Member to GeoDatabase";

        /// <summary>
        /// Implement Category 
        /// </summary>
        public override string Category => "Feature Creation";

        /// <summary>
        /// Explicit interface members expose the member and the export results to callers holding
        /// the internal interface; the results are null before any export.
        /// </summary>
        MapMember IInternalExportInMemoryMapMemberToGeoDatabaseOperation.MapMember => _mapMember;

        string IInternalExportInMemoryMapMemberToGeoDatabaseOperation.ExportedFeatureClassPath => _exportFeatureClassPath;

        string IInternalExportInMemoryMapMemberToGeoDatabaseOperation.ExportedCIMDataConnectionXML => _exportCimDataConnectionXml;

        /// <summary>
        /// Implement CanRedo - report whether we can Redo the operation or not
        /// </summary>
        public override bool CanRedo
        {
            get
            {
                // Redo needs only a member and a target path; unlike CanUndo, it does not depend
                // on an earlier export.
                if (_mapMember == null)
                    return false;

                if (string.IsNullOrWhiteSpace(_geoDatabasePathOrUrl))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Implement CanUndo - report whether we can Undo the operation or not
        /// </summary>
        public override bool CanUndo
        {
            get
            {
                if (_mapMember == null)
                    return false;

                if (string.IsNullOrWhiteSpace(_geoDatabasePathOrUrl))
                    return false;

                // Undo is offered only once an export has recorded both its feature class path and
                // its connection XML.
                if (string.IsNullOrWhiteSpace(_exportCimDataConnectionXml))
                    return false;

                if (string.IsNullOrWhiteSpace(_exportFeatureClassPath))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Implement DoAsync - this is where the core code that defines 
        /// the operation should be defined
        /// </summary>
        protected internal override Task DoAsync()
        {
            return InternalDoAsync();
        }

        /// <summary>
        /// Implement RedoAsync
        /// </summary>
        protected internal override Task RedoAsync()
        {
            // Redo repeats the whole export, including the name search, instead of restoring the
            // earlier output.
            return DoAsync();
        }

        /// <summary>
        /// Implement UndoAsync
        /// </summary>
        protected internal override async Task UndoAsync()
        {
            try
            {
                // Geoprocessing and data access run inside QueuedTask.Run, the Pro SDK's worker
                // thread for such calls.
                await QueuedTask.Run(async () =>
                {
                    if (string.IsNullOrWhiteSpace(_exportFeatureClassPath))
                        throw new ArgumentException("Invalid feature class path.", nameof(_exportFeatureClassPath));

                    var parameters =
                        Geoprocessing.MakeValueArray(new List<object>()
                        {
                            _exportFeatureClassPath
                        }.ToArray());

                    // Deletes the exported feature class; RefreshProjectItems makes the project's
                    // items reflect the removal.
                    var result = await Geoprocessing.ExecuteToolAsync("management.Delete", parameters, null,
                        CancelableProgressor.None, GPExecuteToolFlags.RefreshProjectItems);
                    // A failed or cancelled delete throws, so the failure is reported and the
                    // fields below stay set while the table remains.
                    if (result.IsFailed || result.IsCanceled)
                        throw new Exception("Delete tool failed or was canceled.");

                    _ = result.HasWarnings;
                });

                // Cleared only after a successful delete, which makes CanUndo false so the same
                // undo cannot run twice.
                _exportFeatureClassPath = string.Empty;
                _exportCimDataConnectionXml = string.Empty;
            }
            catch (Exception ex)
            {
                // Builds a context message such as "ExportInMemoryMapMemberToGeoDatabaseOperation
                // UnDo; Map member : ...; Export GDB Path : Empty". Member and map URIs are added
                // only when present, and each blank value is shown as "Empty".
                string operationStr = $"{nameof(ExportInMemoryMapMemberToGeoDatabaseOperation)} UnDo";
                if (!string.IsNullOrWhiteSpace(_mapMember?.URI))
                    operationStr += $"; Map member : {_mapMember.URI}";
                if (_mapMember?.Map != null)
                    operationStr += $"; Map : {_mapMember.Map.URI}";

                operationStr += $"; Export GDB Path : {(string.IsNullOrWhiteSpace(_geoDatabasePathOrUrl) ? "Empty" : _geoDatabasePathOrUrl)}";
                operationStr += $"; Export CIMDataConnection : {(string.IsNullOrWhiteSpace(_exportCimDataConnectionXml) ? "Empty" : _exportCimDataConnectionXml)}";
                operationStr += $"; Export Feature Class Path : {(string.IsNullOrWhiteSpace(_exportFeatureClassPath) ? "Empty" : _exportFeatureClassPath)}";

                // The original exception is kept as the inner exception, so the caller sees both
                // the context and the cause.
                throw new ExportInMemoryMapMemberToGeoDatabaseOperationException(operationStr, ex);
            }
        }

        #endregion Operation

        #region Private Methods

        private async Task InternalDoAsync()
        {
            //See the Operation class for guidelines on implementing this method

            try
            {
                // The worker returns the exported path and XML as a tuple, and the fields are
                // assigned only after it completes.
                var results = await QueuedTask.Run(async () =>
                {
                    if (_mapMember == null)
                        throw new ArgumentNullException(nameof(_mapMember));

                    // Rejects members that IsInMemoryMapMember does not report as in memory, and
                    // then any member not currently connected.
                    if (!_mapMember.IsInMemoryMapMember())
                        throw new ArgumentException(@"Expected In-Memory MapMember.", nameof(_mapMember));

                    if (_mapMember.ConnectionStatus != ConnectionStatus.Connected)
                        throw new ArgumentException(@"MapMember connection is not valid.", nameof(_mapMember));

                    // If Project.Current is null, the path becomes empty and the next check
                    // throws.
                    if (string.IsNullOrWhiteSpace(_geoDatabasePathOrUrl))
                        _geoDatabasePathOrUrl = Project.Current?.DefaultGeodatabasePath ?? string.Empty;

                    if (string.IsNullOrWhiteSpace(_geoDatabasePathOrUrl))
                        throw new ArgumentException(@"Invalid GeoDatabase path.", nameof(_geoDatabasePathOrUrl));

                    // The ExportFeatures input is given as the member's name; the output path is
                    // appended further down.
                    var parameters = new List<object>() { _mapMember.Name };

                    // A missing geodatabase ends the export without an exception: the fields
                    // become null and CanUndo stays false.
                    var geodatabase = ProHelper.GetGeodatabase(_geoDatabasePathOrUrl);
                    if (geodatabase == null)
                        return (null, null);

                    var datasetNameToUse = CoreService.GetValidFeatureClassName(_mapMember.Name);
                    string formatStr = datasetNameToUse + @"{0}";
                    // Definitions are read once, so the name loop compares against a fixed
                    // snapshot of the geodatabase's feature classes.
                    var featureClassDefinitions = geodatabase.GetDefinitions<FeatureClassDefinition>();
                    int suffix = 0;
                    // Appends _1, _2 and so on until no feature class in the geodatabase has the
                    // name, so "Roads" becomes "Roads_1" when "Roads" already exists. The
                    // comparison ignores case.
                    while (featureClassDefinitions.Any(x => string.Equals(datasetNameToUse, x.GetName(), StringComparison.OrdinalIgnoreCase)))
                    {
                        datasetNameToUse = string.Format(formatStr, $"_{++suffix}");
                    }

                    // A blank name also ends the export silently with null results.
                    if (string.IsNullOrWhiteSpace(datasetNameToUse))
                        return (null, null);

                    //To avoid QueuedTask exceptions while using the Geoprocessing ExportFeatures tool 
                    //deselect the In-Memory Features (because they may have been Selected), 
                    //the memory layer has already been generated in this case

                    (_mapMember as IDisplayTable)?.ClearSelection();

                    //gp 'ExportFeatures' is always better (virtual memory handling etc), 
                    //especially for huge datasets than FeatureClass.Copy or CopyAll...
                    parameters.Add(_geoDatabasePathOrUrl + @"\" + datasetNameToUse);
                    // The parameter array holds the input name and the output path, for example
                    // "C:\data\my.gdb" plus "\" plus "Roads_1".
                    var parameterInfo = Geoprocessing.MakeValueArray(parameters.ToArray());

                    var result = await Geoprocessing.ExecuteToolAsync("conversion.ExportFeatures", parameterInfo, null,
                        CancelableProgressor.None, GPExecuteToolFlags.RefreshProjectItems);
                    // A failed or cancelled export returns nulls rather than throwing, unlike the
                    // Delete step in UndoAsync.
                    if (result.IsFailed || result.IsCanceled)
                        return (null, null);

                    _ = result.HasWarnings;
                    // The tool's return value is taken as the exported feature class path that
                    // undo later deletes.
                    var exportedFeatureClassPath = result.ReturnValue;
                    if (string.IsNullOrWhiteSpace(exportedFeatureClassPath))
                        throw new Exception("Invalid feature class path returned.");

                    // The connection XML is built from the exported path by DataConnectionHelper;
                    // a blank result throws.
                    string exportCimDataConnectionXml = string.IsNullOrWhiteSpace(exportedFeatureClassPath)
                        ? string.Empty
                        : DataConnectionHelper.CreateDataConnectionXML(exportedFeatureClassPath);
                    if (string.IsNullOrWhiteSpace(exportCimDataConnectionXml))
                        throw new Exception("Invalid CIMDataConnection returned.");

                    return (exportedFeatureClassPath, exportCimDataConnectionXml);
                });

                // If the worker throws, these assignments are skipped and the fields keep their
                // previous values.
                _exportFeatureClassPath = results.Item1;
                _exportCimDataConnectionXml = results.Item2;
            }
            catch (Exception ex)
            {
                // Same context message as in UndoAsync, tagged "Do".
                string operationStr = $"{nameof(ExportInMemoryMapMemberToGeoDatabaseOperation)} Do";
                if (!string.IsNullOrWhiteSpace(_mapMember?.URI))
                    operationStr += $"; Map member : {_mapMember.URI}";
                if (_mapMember?.Map != null)
                    operationStr += $"; Map : {_mapMember.Map.URI}";

                operationStr += $"; Export GDB Path : {(string.IsNullOrWhiteSpace(_geoDatabasePathOrUrl) ? "Empty" : _geoDatabasePathOrUrl)}";
                operationStr += $"; Export CIMDataConnection : {(string.IsNullOrWhiteSpace(_exportCimDataConnectionXml) ? "Empty" : _exportCimDataConnectionXml)}";
                operationStr += $"; Export Feature Class Path : {(string.IsNullOrWhiteSpace(_exportFeatureClassPath) ? "Empty" : _exportFeatureClassPath)}";

                throw new ExportInMemoryMapMemberToGeoDatabaseOperationException(operationStr, ex);
            }
        }

        /// <summary>
        /// Create And Apply the operation whereby the operation will be added to the Map's Operation Stack
        /// </summary>
        public static async Task<ExportInMemoryMapMemberToGeoDatabaseOperation> CreateAndApplyOperationAsync(
            MapMember mapMember,
            string geodatabasePathOrUri,
            bool placeOnOperationStack = true)
        {
            //See the Operation class for guidelines on implementing this method

            var op =
                new ExportInMemoryMapMemberToGeoDatabaseOperation(mapMember, geodatabasePathOrUri);

            // The operation goes on the map's undo stack only when requested and the member's map
            // has an OperationManager. Otherwise DoAsync runs directly and nothing can undo it.
            if (placeOnOperationStack && mapMember?.Map?.OperationManager != null)
                //A map must be present if we are to enqueue the operation on the Undo stack
                await mapMember.Map.OperationManager.DoAsync(op);
            else
                await op.DoAsync();

            // The operation is returned in both cases, so callers can read the exported path and
            // XML through the internal interface.
            return op;
        }

        #endregion Private Methods
    }
}
