/*
 * Shared static helpers for the report tools. They keep thread-guarded state for the field
 * properties of an element being edited or added, turn placements into page bounds, and wrap calls
 * so that exceptions are logged or translated. They also check page ranges, data sources and
 * column layouts, and build a new report from a custom template. Template work runs in two passes:
 * LoadCustomTemplateInfo scans a template document into token lists on ReportsWizardData, and
 * CreateReportFromTemplate later uses those lists, once sources are chosen, to rewrite tokens,
 * fields and names before the JSON is imported through the report service. Several helpers call
 * ThrowOnWrongThread or EnsureCIMThread and must run on the queued CIM thread, while the Async
 * variants move there through QueuedTask.Run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.Controls;
using ArcGIS.Desktop.Internal.Layouts.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.Dialogs;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using ESRI.ArcGIS.ItemIndex;
using System.Windows.Interop;
using QuaneniaSoftware.Windows;
using System.Xml.Serialization;
using ArcGIS.Desktop.Internal.Reports.Wizard;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core;
using ArcGIS.Desktop.Layouts.Events;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Reports
{
    using Interop = ArcGIS.Core.Internal.Interop;
    using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;
    using Placement = ServiceContracts.Placement;
    using PolygonBuilder = ArcGIS.Core.Geometry.PolygonBuilder;
    using MapPointBuilder = ArcGIS.Core.Geometry.MapPointBuilder;
    using LinearUnit = ArcGIS.Core.Internal.CIM.LinearUnit;

    /// <summary>
    /// All state here is static and process-wide, so every caller shares the same editing and
    /// new-element properties.
    /// </summary>
    internal static class ReportUtilities
    {
        #region Member Data

        /// <summary>
        /// One lock guards the three fields below. The new-element pair is written and read under
        /// it together, so a reader never sees field properties from one call paired with a section
        /// from another.
        /// </summary>
        private static object _editingElementLock = new object();
        /// <summary>
        /// Properties of the element being edited; null means none is stored. Readers get a new
        /// object built from this value, not the stored reference.
        /// </summary>
        private static ReportElementEditingFieldProperties _editingElementFieldProperties = null;
        /// <summary>
        /// Field properties for the element about to be added; read back together with
        /// _sectionForNewElement.
        /// </summary>
        private static CIMReportElementFieldProperties _newElementFieldProperties = null;
        /// <summary>
        /// Section that is to receive the new element; null when the setter was called without one.
        /// </summary>
        private static ReportSectionElement _sectionForNewElement = null;
        #endregion

        #region Editing Element Field Properties

        /// <summary>
        /// Replaces the stored value; passing null clears it, after which
        /// HasEditingElementFieldProperties returns false.
        /// </summary>
        public static void SetEditingElementFieldProperties(ReportElementEditingFieldProperties properties)
        {
            lock (_editingElementLock)
            {
                _editingElementFieldProperties = properties;
            }
        }

        /// <summary>
        /// The answer is a snapshot taken under the lock, so another thread can change the value
        /// before a following Get call.
        /// </summary>
        public static bool HasEditingElementFieldProperties()
        {
            var ret = false;
            lock (_editingElementLock)
            {
                ret = _editingElementFieldProperties != null;
            }
            return ret;
        }

        /// <summary>
        /// A new ReportElementEditingFieldProperties is constructed from the stored value inside
        /// the lock, so the caller works on its own object. A call made while nothing is stored
        /// passes null to that constructor.
        /// </summary>
        public static ReportElementEditingFieldProperties GetEditingElementFieldProperties()
        {
            ReportElementEditingFieldProperties ret = null;
            lock (_editingElementLock)
            {
                ret = new ReportElementEditingFieldProperties(_editingElementFieldProperties);
            }
            return ret;
        }

        #endregion

        #region New Element Field Properties

        /// <summary>
        /// Stores the field properties and the target section as one unit. Leaving out
        /// reportSection stores null and replaces any earlier section.
        /// </summary>
        public static void SetNewElementFieldProperties(CIMReportElementFieldProperties fieldProperties, ReportSectionElement reportSection = null)
        {
            lock (_editingElementLock)
            {
                _newElementFieldProperties = fieldProperties;
                _sectionForNewElement = reportSection; // the report section in which we are adding a new element
            }
        }

        /// <summary>
        /// Only the field properties are tested, so this can be true while the stored section is
        /// null.
        /// </summary>
        public static bool HasNewElementFieldProperties()
        {
            var ret = false;
            lock (_editingElementLock)
            {
                ret = _newElementFieldProperties != null;
            }
            return ret;
        }

        /// <summary>
        /// Returns the stored references themselves, read under a single lock so the two values
        /// come from the same Set call.
        /// </summary>
        public static (CIMReportElementFieldProperties fieldProps, ReportSectionElement reportSection) GetNewElementFieldProperties()
        {
            CIMReportElementFieldProperties retFieldProps = null;
            ReportSectionElement retRepSection = null;
            lock (_editingElementLock)
            {
                retFieldProps = _newElementFieldProperties;
                retRepSection = _sectionForNewElement;
            }
            return (retFieldProps, retRepSection);
        }

        #endregion

        #region MapMember

        /// <summary>
        /// Returns the report-relevant mapmember of the map TOC selection
        /// Returns null if there isn't one, or if there's more than one
        /// This will return a mosaicsublayer if certain conditions are met
        /// </summary>
        public static MapMember GetSelectedMapTOCReportMapMember()
        {
            MapMember mapMember = null;
            try
            {
                // MappingInternal may be null; pgSelected is then null and the method returns
                // null.
                var tool = LayoutsModule.MappingInternal;
                var pgSelected = tool?.GetSelectedMapMembers();

                // Count() == 1 rejects both an empty and a multiple selection, so two selected
                // layers give null even when one of them would qualify.
                if (pgSelected != null && pgSelected.Count() == 1)
                {
                    mapMember = pgSelected.ElementAt(0);
                    // A mosaic layer or one of its image sublayers is replaced by the sublayer the
                    // mapping module reports as selectable. That replacement, not the selected
                    // layer, is what HasValidAttributes then checks.
                    if (mapMember != null)
                    {
                        // check to see if this is a mosaic layer
                        if (mapMember is MosaicLayer missLayer || mapMember is ImageMosaicSubLayer)
                        {
                            // get the "selectable" mosaic sublayer
                            mapMember = tool?.GetSelectableMosaicSubLayer(mapMember as Layer);
                        }

                        // Ensure mapMember has valid attributes
                        if (!HasValidAttributes(mapMember))
                        {
                            mapMember = null;
                        }
                    }
                }
            }
            catch (Exception tex)
            {
                // Failures are logged as warnings, not thrown. The method then returns whatever
                // mapMember held when the exception occurred.
                Mapping.Utilities.LogWarning($"ReportUtilities.GetMapTOCReportMapMember() Exception: {tex}");
            }
            return mapMember;
        }

        /// <summary>
        /// A member qualifies when it is connected and is a standalone table, a parcel layer, or
        /// any other layer except a topology layer whose IInternalLayer view reports HasTable. Null
        /// and disconnected members fail first, and a non-layer that is not a standalone table
        /// fails at the end.
        /// </summary>
        public static bool HasValidAttributes(MapMember mapMember)
        {
            if (mapMember == null || mapMember.ConnectionStatus != ConnectionStatus.Connected)
                return false;

            if (mapMember is Layer layer)
            {
                // Was not able to handle topologylayer error popup for invalid source when creating custom template:
                if (layer is TopologyLayer)
                    return false;
                if (layer is ParcelLayer)
                    return true;
                // Layers that are neither topology nor parcel layers are decided by HasTable on
                // their IInternalLayer view.
                return ((IInternalLayer)layer).HasTable;
            }

            return mapMember is StandaloneTable;
        }

        #endregion

        #region Placements

        /// <summary>
        /// Copies each listed property of current and shifts the element only vertically. Bottom
        /// and y both grow by delta, so a delta of -0.25 moves y from 3 to 2.75 while x, left, size
        /// and rotation stay. Placement members not named in the initializer keep their default
        /// values in the copy.
        /// </summary>
        public static Placement GetMovePlacement(Placement current, double delta)
        {
            return new Placement()
            {
                anchor = current.anchor,
                anchorChanged = current.anchorChanged,
                bottom = current.bottom + delta,
                left = current.left,
                lockedAspect = current.lockedAspect,
                lockedAspectChanged = current.lockedAspectChanged,
                lockedAspectDisabled = current.lockedAspectDisabled,
                rotation = current.rotation,
                rotationChanged = current.rotationChanged,
                x = current.x,
                y = current.y + delta,
                width = current.width,
                height = current.height
            };
        }

        /// <summary>
        /// Unrotated placements return at once through Task.FromResult, with no thread hop. Only a
        /// nonzero rotation sends RotateEnvelope to the queued thread, where the geometry engine is
        /// used.
        /// </summary>
        internal static Task<EnvelopeN> PlacementToBoundsAsync(Placement p)
        {
            var e = PlacementToBoundsSimple(p);
            if (p.rotation != 0)
            {
                return QueuedTask.Run(() =>
                {
                    return RotateEnvelope(e, p);
                });
            }
            return Task.FromResult(e);
        }

        /// <summary>
        /// Synchronous twin of PlacementToBoundsAsync for code already on the queued thread.
        /// ThrowOnWrongThread raises before any work when called elsewhere, even for an unrotated
        /// placement.
        /// </summary>
        internal static EnvelopeN PlacementToBounds(Placement p)
        {
            Interop.ThrowOnWrongThread();

            var e = PlacementToBoundsSimple(p);
            if (p.rotation != 0)
            {
                return RotateEnvelope(e, p);
            }
            return e;
        }

        /// <summary>
        /// Moves the anchor point (x, y) to the lower-left corner, then adds width and height. For
        /// CenterPoint with x 5, y 5, width 4 and height 2 the envelope spans 3 to 7 by 4 to 6.
        /// TopRightCorner with the same numbers gives 1 to 5 by 3 to 5. An anchor not listed in the
        /// switch treats (x, y) as the lower-left corner.
        /// </summary>
        private static EnvelopeN PlacementToBoundsSimple(Placement p)
        {
            var e = new EnvelopeN();
            switch (p.anchor)
            {
                case Anchor.LeftMidPoint:
                    e.XMin = p.x;
                    e.YMin = p.y - p.height / 2;
                    break;
                case Anchor.BottomMidPoint:
                    e.XMin = p.x - p.width / 2;
                    e.YMin = p.y;
                    break;
                case Anchor.BottomRightCorner:
                    e.XMin = p.x - p.width;
                    e.YMin = p.y;
                    break;
                case Anchor.CenterPoint:
                    e.XMin = p.x - p.width / 2;
                    e.YMin = p.y - p.height / 2;
                    break;
                case Anchor.RightMidPoint:
                    e.XMin = p.x - p.width;
                    e.YMin = p.y - p.height / 2;
                    break;
                case Anchor.TopLeftCorner:
                    e.XMin = p.x;
                    e.YMin = p.y - p.height;
                    break;
                case Anchor.TopMidPoint:
                    e.XMin = p.x - p.width / 2;
                    e.YMin = p.y - p.height;
                    break;
                case Anchor.TopRightCorner:
                    e.XMin = p.x - p.width;
                    e.YMin = p.y - p.height;
                    break;
                default:
                    e.XMin = p.x;
                    e.YMin = p.y;
                    break;
            }
            // Max is always min plus size for both axes, so a negative width or height gives a max
            // below the min.
            e.XMax = e.XMin + p.width;
            e.YMax = e.YMin + p.height;
            return e;
        }

        /// <summary>
        /// Rotates the unrotated rectangle about the anchor point (p.x, p.y), reading p.rotation as
        /// degrees, and returns the extent of the rotated polygon. That extent is the axis-aligned
        /// box around the turned rectangle: a 4 by 2 box turned 90 degrees comes back 2 by 4, and
        /// angles that are not multiples of 90 give a larger box.
        /// </summary>
        private static EnvelopeN RotateEnvelope(EnvelopeN e, Placement p)
        {
            Interop.ThrowOnWrongThread();
            try
            {
                var poly = PolygonBuilder.CreatePolygon(CIMGeomertyHelper.ConstructCoreEnvelope(e));
                var center = MapPointBuilder.CreateMapPoint(p.x, p.y);
                poly = GeometryEngine.Instance.Rotate(poly, center, p.rotation.ConvertDegreesToRadians()) as Polygon;
                return (CIMGeomertyHelper.ToCIMGeometry(poly.Extent)) as EnvelopeN;
            }
            catch (Exception)
            {
                // Any failure while building, rotating or converting the geometry falls back to
                // the unrotated envelope, so callers still get bounds but without the rotation.
                return e;
            }
        }

        #endregion

        #region Error Handling

        /// <summary>
        /// Logs at Info level through Mapping.Utilities rather than through this class's
        /// WriteToLog, so the entry has no "Reports: " prefix. The exception is not rethrown.
        /// </summary>
        internal static void BlindCatchHandler(this Exception e)
        {
            Mapping.Utilities.LogInfo($"Exception caught: {e}");
        }

        /// <summary>
        /// Runs the action at once on the calling thread, then logs and swallows any exception it
        /// throws; the local function adds no deferral.
        /// </summary>
        internal static void BlindCatchHandler(this Action action)
        {
            void DelegateMethod()
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    BlindCatchHandler(e);
                }
            }

            DelegateMethod();
        }

        /// <summary>Starts the call without awaiting it; a failure is logged under the caller's name.</summary>
        internal static void NonAwaitCall(this Func<Task> function, string caller) => Util.NonAwaitCall(function, caller);

        /// <summary>
        /// To handle calls where "await" is not possible
        /// </summary>
        /// <param name="function"></param>
        internal static void BlindCatchNonAwait(Func<Task> function)
        {
            // The try in BlindCatchHandler covers only exceptions raised while Util.NonAwaitCall
            // itself runs. How a later fault of the started task is handled is left to
            // Util.NonAwaitCall.
            void EmptyAction() => Util.NonAwaitCall(function);
            BlindCatchHandler(EmptyAction);
        }


        /// <summary>
        /// Awaiting the function catches both a synchronous throw from the delegate and a faulted
        /// task, logs it, and completes the returned task normally.
        /// </summary>
        internal static async Task BlindCatchHandler(Func<Task> function)
        {
            try
            {
                await function();
            }
            catch (Exception e)
            {
                BlindCatchHandler(e);
            }
        }

        /// <summary>
        /// A failure returns default(T), which is null for reference types. RepairDataSource and
        /// GetNewSourceItem read that null as "no result".
        /// </summary>
        internal static async Task<T> BlindCatchHandler<T>(Func<Task<T>> function)
        {
            try
            {
                var ret = await function();
                return ret;
            }
            catch (Exception e)
            {
                BlindCatchHandler(e);
                return default;
            }
        }

        /// <summary>
        /// Runs the action through QueuedTask.Run and awaits it, so an exception on the queued
        /// thread comes back here and is logged instead of faulting the caller's await.
        /// </summary>
        internal static async Task BlindCatchQTHandler(Action action)
        {
            try
            {
                await QueuedTask.Run(() =>
                {
                    action();
                }, TaskCreationOptions.None);
            }
            catch (Exception e)
            {
                BlindCatchHandler(e);
            }
        }

        /// <summary>
        /// A failure yields default(T), so a null or zero result cannot be told apart from a
        /// function that really returned that value.
        /// </summary>
        internal static async Task<T> BlindCatchQTHandler<T>(Func<T> function)
        {
            try
            {
                var ret = await QueuedTask.Run(() =>
                {
                    return function();
                }, TaskCreationOptions.None);
                return ret;
            }
            catch (Exception e)
            {
                BlindCatchHandler(e);
                return default;
            }
        }

        /// <summary>
        /// Being async void, it returns to the caller at the first await. The caller cannot wait
        /// for the action or see its failure, so every exception is caught and logged inside.
        /// </summary>
        internal static async void BlindCatchStartOnUIThread(Action action)
        {
            try
            {
                await Mapping.Utilities.StartOnUIThread(() =>
                {
                    action();
                });
            }
            catch (Exception e)
            {
                BlindCatchHandler(e);
            }
        }
        #endregion

        /// <summary>
        /// Error, info and warning entries all pass through WriteToLog; flush is handed to
        /// EventLog.Write unchanged.
        /// </summary>
        internal static void LogError(string message, bool flush = false)
        {
            WriteToLog(EventLog.EventType.Error, message, flush);
        }

        internal static void LogInfo(string message, bool flush = false)
        {
            WriteToLog(EventLog.EventType.Info, message, flush);
        }

        internal static void LogWarning(string message, bool flush = false)
        {
            WriteToLog(EventLog.EventType.Warning, message, flush);
        }

        /// <summary>
        /// Every message gets the "Reports: " prefix and is written to Trace in every case.
        /// EventLog receives it only when EventLog.IsEnabled is true at the time of the call.
        /// </summary>
        internal static void WriteToLog(EventLog.EventType type, string message, bool flush = false)
        {
            string preventCode = "Reports: " + message;
            Trace.WriteLine(preventCode);
            if (EventLog.IsEnabled)
                EventLog.Write(type, preventCode, flush);
        }

        /// <summary>
        /// Replaces NaN in place through the ref parameter; infinities and all other values are
        /// left as they are.
        /// </summary>
        public static void EnsureNotNaN(ref double value, double defaultIfNaN)
        {
            if (double.IsNaN(value))
                value = defaultIfNaN;
        }

        /// <summary>
        /// Returns an empty string when the range is valid, otherwise a localized message for the
        /// first problem found. Items are separated by commas and are single numbers or hyphenated
        /// ranges. "1-3, 5" passes, "a" gives the invalid page number message, and "3-" splits into
        /// "3" and an empty part that fails TryParse, giving the numeric range message. Range order
        /// is not checked, so "9-2" passes.
        /// </summary>
        public static string ValidatePageRange(string range, bool allowEmpty)
        {
            // Blank or whitespace input counts as valid only when allowEmpty is true; otherwise
            // the user is asked to enter values.
            if (string.IsNullOrWhiteSpace(range))
            {
                return (allowEmpty) ? string.Empty : LocalResources.ReportRes.EnterValuesTextbox;
            }

            string[] pages = range.Split(',');
            if (pages.Length == 0)
            {
                return LocalResources.ReportRes.EnterValuesTextbox;
            }

            foreach (string item in pages)
            {
                string pageRange = item.Trim();
                // Items are split on every hyphen, so "1-2-3" checks three numbers and passes. A
                // leading minus, as in "-4", leaves an empty first part and fails.
                if (pageRange.Contains("-"))
                {
                    string[] pageFromTo = pageRange.Split('-');
                    foreach (string from_to in pageFromTo)
                    {
                        string pageFromTo_item = from_to.Trim();
                        int result;
                        // A part that is not an integer returns the range-specific message here,
                        // before ValidateReportPageNumber parses the same text.
                        bool isValid = int.TryParse(pageFromTo_item, out result);
                        if (!isValid)
                        {
                            return LocalResources.ReportRes.NumericPageRange;
                        }

                        var validateMessgae = ValidateReportPageNumber(pageFromTo_item);
                        if (!string.IsNullOrEmpty(validateMessgae))
                            return validateMessgae;
                    }
                }
                else
                {
                    var validateMessgae = ValidateReportPageNumber(pageRange);
                    if (!string.IsNullOrEmpty(validateMessgae))
                        return validateMessgae;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Any text that int.Parse rejects, whether null, empty, non-numeric or beyond the int
        /// range, gives the invalid page number message. Signed values such as "-5" and zero pass.
        /// </summary>
        public static string ValidateReportPageNumber(string pageNumber)
        {
            try
            {
                int.Parse(pageNumber);
            }
            catch (Exception)
            {
                return LocalResources.ReportRes.InvalidPageNumber;
            }

            return string.Empty;
        }

        #region Error handling

        // - Optionally checks that the call is made on the right thread
        // - Translates any exception thrown by the call into a ReportsException
        // Use this for all calls to the ReportService
        public static void MakeServiceCall(Action serviceCall, bool checkMainThread = true)
        {
            // Check that it is running on the main thread
            // Internally, it can throw an InvalidOperationException
            if (checkMainThread)
            {
                // The thread check sits outside the try, so its exception reaches the caller
                // untranslated. Only failures of serviceCall itself go through
                // ReportsException.Translate.
                Interop.ThrowOnWrongThread();
            }

            try
            {
                serviceCall();
            }
            catch (Exception exc)
            {
                throw ReportsException.Translate(exc);
            }
        }

        /// <summary>
        /// Value-returning twin of the Action overload, with the same thread check and translation.
        /// checkMainThread = false skips ThrowOnWrongThread.
        /// </summary>
        public static T MakeServiceCall<T>(Func<T> serviceCall, bool checkMainThread = true)
        {
            // Check that it is running on the main thread
            // Internally, it can throw an InvalidOperationException
            if (checkMainThread)
            {
                Interop.ThrowOnWrongThread();
            }

            try
            {
                return serviceCall();
            }
            catch (Exception exc)
            {
                throw ReportsException.Translate(exc);
            }
        }
        #endregion

        /// <summary>
        /// Builds a display string for a report source. Map members give "Map: Member". Standard
        /// and feature-dataset connections give a path joined from workspace and dataset names, and
        /// service connections give their URL. Null or any other object gives an empty string.
        /// Standard connections without the DATABASE= prefix need the report service on the queued
        /// thread, which is why the method is async.
        /// </summary>
        public static async Task<string> GetReportSourceFullName(object source)
        {
            string reportSource = string.Empty;
            string workspacePath;
            if (source == null)
                return reportSource;

            if (source is MapMember mapMember)
            {
                // When the member has no map, Map?.Name is null and the text starts with ": ".
                // StringHelper then prepares the text for bidirectional display.
                var fullName = mapMember.Map?.Name + ": " + mapMember.Name;
                reportSource = StringHelper.FixBidirectionalText(fullName); // TFS #1095653 
            }
            else if (source is CIMStandardDataConnection stdDataCon && !string.IsNullOrEmpty(stdDataCon.WorkspaceConnectionString))
            {
                // For the DATABASE= form, the workspace path is the rest of the connection string
                // after that nine-character prefix, trimmed. For example, "DATABASE=folder\a.gdb"
                // with dataset "Parcels" joins "folder\a.gdb" and "Parcels".
                if (stdDataCon.WorkspaceConnectionString.StartsWith("DATABASE="))
                {
                    // geodatabase: DATABASE=

                    // Using Combine here; TFS 3581783
                    reportSource = LayoutUtil.SafeCombine(stdDataCon.WorkspaceConnectionString.Substring(9).Trim(), stdDataCon.Dataset);
                }
                else
                {
				    // Assigned before the queued lambda so it can be written there; the empty
				    // value remains when serialization or the service call fails.
				    workspacePath = string.Empty;
                    await QueuedTask.Run(() =>
                    {
                        try
                        {
                            string xml = XmlUtil.SerializeCartoXObject(source);
                            workspacePath = ReportsModule.ReportService.GetWorkspacePathFromDataConnection(xml);
                        }
                        catch
                        {
                            // The failure is only logged as a warning, and SafeCombine below still
                            // runs with the empty workspace path.
                            EventLog.Write(EventLog.EventType.Warning, "Failed to get workspace path.");
                        }
                    });

                    // Using Combine here; TFS 3581783
                    reportSource = LayoutUtil.SafeCombine(workspacePath, stdDataCon.Dataset);
                }
            }
            else if (source is CIMFeatureDatasetDataConnection featureDataSetCon &&
                     !string.IsNullOrEmpty(featureDataSetCon.WorkspaceConnectionString) &&
                     featureDataSetCon.WorkspaceConnectionString.Length > 9) // geodatabase: DATABASE=
            {
                // Using Combine here; TFS 3581783
                reportSource = LayoutUtil.SafeCombine(featureDataSetCon.WorkspaceConnectionString.Substring(9).Trim(), featureDataSetCon.FeatureDataset, featureDataSetCon.Dataset);
            }
            else if (source is CIMAGSServiceConnection onlineService)
            {
                reportSource = onlineService.URL;
            }
            else
            {
                reportSource = string.Empty;
            }

            return reportSource;
        }

        /// <summary>
        /// Returns mitaDorNull for a null data source, for a map member that is not a
        /// BasicFeatureLayer, and for a connection whose table cannot be opened or has no geometry
        /// field. For a data connection, the table is opened from its XML on the queued thread, and
        /// the GeometryDef of its first geometry field supplies the type.
        /// </summary>
        public static async Task<mitaDorType> GetReportSourceGeometryType(ReportDataSource dataSource)
        {
            var geomType = mitaDorType.mitaDorNull;
            if (dataSource == null)
                return geomType;

            if (dataSource.MapMember != null)
            {
                geomType = (dataSource.MapMember as BasicFeatureLayer)?.ShapeType ?? mitaDorType.mitaDorNull;
            }
            else if (dataSource.DataConnection != null)
            {
				// geomType is written inside the queued lambda; awaiting the task before the
				// return makes that value the result.
				await QueuedTask.Run(() =>
				{
					var dt = ItemInfoHelper.GetTableFromDataConnection(XmlUtil.ToXml(dataSource.DataConnection));
					var shapeField = dt?.Fields.FieldArray.Where(f => f.Type == esriFieldType.esriFieldTypeGeometry).FirstOrDefault();
					geomType = (shapeField == null) ? mitaDorType.mitaDorNull : shapeField.GeometryDef.GeometryType;
				});
			}

            return geomType;
        }


        #region Report validation

        /// <summary>
        /// Async wrapper that only moves ValidateDataSources onto the queued thread; exceptions
        /// inside are already caught and logged there.
        /// </summary>
        public static Task ValidateDataSourcesAsync(Report report)
        {
            return QueuedTask.Run(() =>
            {
                ValidateDataSources(report);
            });
        }

        /// <summary>
        /// SAFE TO CALL ON THE CALLER THREAD
        /// </summary>
        /// <param name="report"></param>
        public static void ValidateDataSources(Report report)
        {
            // The thread check runs before the null test, so EnsureCIMThread is reached even for a
            // null report.
            LayoutUtil.EnsureCIMThread();

            if (report == null)
                return;

            try
            {
                // First pass: each top-level section takes its status from its map member, or from
                // whether its data connection opens as a table. A section with neither keeps its
                // current status.
                var sections = report.ReportSections;
                foreach (var section in sections)
                {
                    if (section.DataSource?.MapMember != null)
                    {
                        section.DataSource.ConnectionStatus = section.DataSource.MapMember.ConnectionStatus;
                    }
                    else if (section.DataSource?.DataConnection != null)
                    {
                        var isValid = ValidateDataConnection(section.DataSource.DataConnection);
                        section.DataSource.ConnectionStatus = isValid ? ConnectionStatus.Connected : ConnectionStatus.BrokenUnknownCause;
                    }
                }

                var popupService = Framework.Utilities.ServiceManager.Find<DesktopService.IPopupService>();
                // Second pass over every relate section in the layout, however deeply nested. Root
                // statuses set in the first pass are therefore already in place when the root is
                // looked up here.
                var allRelateSections = ((IElementContainer)report.Layout).GetFlattenedElements().OfType<ReportRelateSection>();
                foreach (var relSec in allRelateSections)
                {
                    if (relSec.DataSource == null)
                        continue; // we always expect some datasource being there

                    // this should return the "root" report section (i.e. not a group section) - not matter how deeply nested the related sections are
                    var rootSection = report.FindContainerReportSection(relSec.Name);

                    // From BACKLOG-1645, this applies only at the root level.   Set both the dataSource and any of it's related sections to whatever the rootSection's status is.
                    if (rootSection != null)
                    {
                        // A root section with no data source, or a broken one, passes its state to
                        // the relate. When the root has no data source, the relate is marked as
                        // broken.
                        if (rootSection.DataSource == null || rootSection.DataSource.ConnectionStatus == ConnectionStatus.BrokenUnknownCause)
                        {
                            // A root with a broken data source passes that status on; a root with
                            // no data source at all makes the relate BrokenUnknownCause.
                            relSec.DataSource.ConnectionStatus = rootSection.DataSource?.ConnectionStatus ?? ConnectionStatus.BrokenUnknownCause;
                        }
                        else
                        {
                            // root section fine 
                            var relateSecSource = rootSection.DataSource.MapMember;
                            // With a healthy root, the popup service is asked for the relates on
                            // the root's map member, or failing that its data connection, with
                            // RelateRole.Destination. A root with neither leaves popupRelateInfo
                            // null.
                            var dataConn = rootSection.DataSource.DataConnection;
                            // isError becomes true only when a fetched relate has the same name as
                            // relSec.RelateName. That case moves on to checking the relate
                            // section's own source.
                            bool isError = false;
                            DesktopService.IPopupRelateInfoInterop[] popupRelateInfo = null;
                            if (relateSecSource != null)
                                popupRelateInfo = popupService.GetRelateInfo(report.Layout.ProjectID, ((IInternalMapMember)relateSecSource).ID, relateSecSource.Map.URI, RelateRole.Destination, true);
                            else if (dataConn != null)
                                popupRelateInfo = popupService.GetDBRelateInfo(report.Layout.ProjectID, string.Empty, XmlUtil.ToXml(dataConn), RelateRole.Destination, true);
                            if (popupRelateInfo != null && popupRelateInfo.Length > 0)
                            {
                                foreach (var items in popupRelateInfo)
                                {
                                    if (relSec.RelateName == items.GetName())
                                    {
                                        isError = true; break;
                                    }
                                }
                            }
                            // the relate was not found on the root source
                            if (!isError)
                            {
                                // A relate name that is not found on the root source, including
                                // when the service returned nothing, marks the relate section
                                // broken.
                                relSec.DataSource.ConnectionStatus = ConnectionStatus.BrokenUnknownCause;
                            }
                            else
                            {
                                // With the relate found, the relate section's own map member or
                                // data connection decides the status, as in the first pass.
                                if (relSec.DataSource.MapMember != null)
                                {
                                    relSec.DataSource.ConnectionStatus = relSec.DataSource.MapMember.ConnectionStatus;
                                }
                                else if (relSec.DataSource.DataConnection != null)
                                {
                                    var isValid = ValidateDataConnection(relSec.DataSource.DataConnection);
                                    relSec.DataSource.ConnectionStatus = isValid ? ConnectionStatus.Connected : ConnectionStatus.BrokenUnknownCause;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception, for example from the popup service, stops validation of the
                // remaining sections and is logged; statuses set before it stay in place.
                LogError($"ReportUtilities.ValidateDataSources() Exception: {e}");
            }
        }

        /// <summary>
        /// A connection counts as valid when a table can be opened from its XML. A null connection
        /// returns false before the thread check, so that case works on any thread.
        /// </summary>
        public static bool ValidateDataConnection(CIMDataConnection dataConnection)
        {
            if (dataConnection == null)
                return false;

            Interop.ThrowOnWrongThread();
            var table = ItemInfoHelper.GetTableFromDataConnection(XmlUtil.ToXml(dataConnection));
            return table != null;
        }
        #endregion

        /// <summary>
        /// Reads the active layout view. The section is null when there is no layout, no selection,
        /// or when the first selected element is not a report section element. Only the first
        /// selected element is considered.
        /// </summary>
        internal static (Layout layout, CIMReportSectionElement cimActiveElement) GetLayoutAndActiveCIMSection()
        {
            var layout = LayoutsModule.ActiveLayoutView?.Layout;
            if (layout == null)
                return (layout, null);

            var elements = layout.SelectedElements;
            if (elements == null || elements.Length == 0)
                return (layout, null);

            // The first selected element's name is looked up on the layout; if nothing is found,
            // the ?. chain gives a null section.
            var report = layout.FindElement(elements[0].Name);
            return (layout, report?.CIMElement as CIMReportSectionElement);
        }

        /// <summary>
        /// Checks a proposed column count against the section's current column gap; the overload
        /// below checks a proposed gap against the current count. Both return false for a null
        /// report or section.
        /// </summary>
        internal static async Task<bool> IsValidColumnSettings(Report report, CIMReportDetails reportDetailsSection, int numColumns)
        {
            if (report == null || reportDetailsSection == null)
                return false;

            var spacing = reportDetailsSection.ColumnGap;

            var isValid = await ValidateColumns(report, numColumns, spacing);

            return isValid;
        }

        internal static async Task<bool> IsValidColumnSettings(Report report, CIMReportDetails reportDetailsSection, double spacing)
        {
            if (report == null || reportDetailsSection == null)
                return false;

            var numColumns = reportDetailsSection.Columns;
            var isValid = await ValidateColumns(report, numColumns, spacing);

            return isValid;
        }

        /// <summary>
        /// Computes the width one column would have and flags sections whose elements reach further
        /// right than that width: the active details section and the group sections that share its
        /// columns. Spacing arrives in inches and is converted to page units. A page 8.5 wide with
        /// margins of 0.5 each, 2 columns and 0.5 spacing gives (7.5 − 0.5) / 2 = 3.5. Flagged
        /// sections prompt a warning that can add a vertical guide at that width, and the method
        /// returns false either way.
        /// </summary>
        internal static async Task<bool> ValidateColumns(Report report, int columns, double spacing)
        {
            if (report == null)
                return false;

            var (layout, activeReportCIMElement) = GetLayoutAndActiveCIMSection();
            if (activeReportCIMElement == null)
                return false;

            var sectionElement = report.FindElement(activeReportCIMElement.Name) as ReportSectionElement;
            if (sectionElement == null)
                return false;

            var reportSection = report.FindContainerReportSection(activeReportCIMElement.Name);
            var groupSections = GetColumnGroupSections(reportSection, sectionElement);
            var pageUnits = report.Layout.DisplayUnit as LinearDisplayUnit;
            var newSpacing = PageUtil.Convert(spacing, PageUtil.Inches, pageUnits.LinearUnit);
            var width = report.Page.Width - report.Page.Margin.Left - report.Page.Margin.Right;
            // One column leaves the full width between margins; each further column removes one
            // gap before the width is divided.
            var proposedWidth = (width - (columns - 1) * newSpacing) / columns;
            List<string> invalidSections = new List<string>();
            double xmax = 0;
            var isValid = await QueuedTask.Run(() =>
            {
                // Details elements are measured only when the active section is itself a details
                // section. Group sections from GetColumnGroupSections are measured in either case,
                // using the largest XMax of GetBounds(true) over their elements.
                if (activeReportCIMElement is CIMReportDetails)
                {
                    foreach (var element in sectionElement.Elements)
                    {
                        var bound = element.GetBounds(true);
                        xmax = Math.Max(xmax, bound.XMax);
                    }

                    if (xmax > proposedWidth)
                    {
                        invalidSections.Add(activeReportCIMElement.Name);
                    }
                }

                foreach (var groupSection in groupSections)
                {
                   // xmax is reset for each group section, so each is judged only on its own
                   // elements.
                   xmax = 0;
                   foreach (var element in groupSection.Elements)
                   {
                        var bound = element.GetBounds(true);
                        xmax = Math.Max(xmax, bound.XMax);
                   }

                   if (xmax > proposedWidth)
                   {
                        invalidSections.Add(groupSection.Name);
                   }
                }

                return (invalidSections.Count == 0);
            });
            if (!isValid)
            {
                // The message lists each flagged section name on its own bulleted line; answering
                // No leaves the layout unchanged.
                if (DialogManager.ShowMessageBox(string.Format(LocalResources.ReportRes.ColumnSettingsWarningMessage, string.Join("\n  • ", invalidSections)),
                                                LocalResources.ReportRes.ColumnSettingsTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    // The existing-guide test compares positions converted to inches, while the
                    // new guide is stored at proposedWidth in page units, the same unit the
                    // existing positions are converted from.
                    var guideWidthToInch = PageUtil.Convert(proposedWidth, pageUnits.LinearUnit, PageUtil.Inches);
                    bool hasGuide = false;
                    if (report.Layout.Page.Guides != null)
                    {
                        foreach (var guide in report.Layout.Page.Guides)
                        {
                            var currentGuide = PageUtil.Convert(guide.Position, pageUnits.LinearUnit, PageUtil.Inches);
                            if (guide.Orientation == Orientation.Vertical && currentGuide.IsAboutEqual(guideWidthToInch, 4))
                            {
                                hasGuide = true;
                                break;
                            }
                        }
                    }
                    if (!hasGuide)
                    {
                        List<CIMGuide> guides = new List<CIMGuide>();
                        if (report.Layout.Page.Guides != null)
                        {
                            guides.AddRange(report.Layout.Page.Guides);
                        }
                        guides.Add(new CIMGuide() { Orientation = Orientation.Vertical, Position = proposedWidth });
                        // The page is cloned, its Guides array replaced, and SetPage called with
                        // the Guides hint on the queued thread.
                        await QueuedTask.Run(() =>
                        {
                            var page = Util.Clone(report.Layout.Page);
                            page.Guides = guides.ToArray();
                            report.Layout.SetPage(page, ServiceContracts.PageUpdateHint.Guides, false);
                        });
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// Collects the group headers and footers whose widths must fit the column width. An active
        /// group header gives itself and its footer for the same group field. Otherwise headers are
        /// taken in document order while each honors columns. The first header that does not ends
        /// the run, so later headers are skipped even if they honor columns.
        /// </summary>
        private static List<ReportSectionElement> GetColumnGroupSections(ReportSection reportSection, ReportSectionElement activeReportSection)
        {
            var groupSections = new List<ReportSectionElement>();
            if (reportSection == null)
                return groupSections;

            if (activeReportSection is ReportGroupHeader groupHeaderSection)
            {
                groupSections.Add(groupHeaderSection);
                // The footer is matched by group field name; a header with no matching footer
                // yields the header alone.
                var groupFooter = reportSection.Elements.Where(e => e is ReportGroupFooter && e.GetGroupFieldName() == groupHeaderSection.GetGroupFieldName()).FirstOrDefault() as ReportGroupFooter;
                if (groupFooter != null)
                    groupSections.Add(groupFooter);
                return groupSections;
            }

            var groupHeadersElements = reportSection.Elements.Where(e => e is ReportGroupHeader).ToArray();

            bool honoresColumns = true;
            foreach (var groupHeader in groupHeadersElements)
            {
                // Headers whose CIM element is not a CIMGroupHeader are skipped without ending the
                // run.
                if (groupHeader.CIMElement as CIMGroupHeader is { } cimGroupHeader)
                {
                    if (cimGroupHeader.HonorColumns && honoresColumns)
                    {
                        groupSections.Add(groupHeader as ReportSectionElement);
                        var groupFooter = reportSection.Elements.Where(e => e is ReportGroupFooter && e.GetGroupFieldName() == groupHeader.GetGroupFieldName()).FirstOrDefault() as ReportGroupFooter;
                        if (groupFooter != null)
                            groupSections.Add(groupFooter);
                    }
                    else
                    {
                        honoresColumns = false;
                    }
                }
            }

            return groupSections;
        }

        /// <summary>
        /// Returns both edges of every gap between columns, two positions per gap, in page units,
        /// with spacing given in inches. For pageWidth 8, 3 columns and spacing 0.5, the column
        /// width is (8 − 1) / 3 ≈ 2.333, giving 2.333, 2.833, 5.167 and 5.667. A width of zero or
        /// less, null units or fewer than two columns gives an empty list.
        /// </summary>
        internal static List<double> GenerateColumnGuides(double pageWidth, LinearUnit pageUnits, double numColumns, double spacing)
        {
            List<double> guides = new List<double>();

            if (pageWidth <= 0 || pageUnits == null || numColumns <= 1)
                return guides;

            double columnSpacing = PageUtil.Convert(spacing, PageUtil.Inches, pageUnits);
            double columnWidth = (pageWidth - ((numColumns - 1) * columnSpacing)) / numColumns;

            for (int i = 1; i < numColumns; i++)
            {
                double left = (columnWidth * i) + (columnSpacing * (i - 1));
                double right = left + columnSpacing;

                guides.Add(left);
                guides.Add(right);
            }

            return guides;
        }

        /// <summary>
        /// Returns the current guides plus any column-gap edges that no vertical guide already
        /// occupies. The edges are computed as in GenerateColumnGuides, but from the full page
        /// width. When current guides exist and nothing new is added, the result is an empty list,
        /// so an empty result means there is nothing to add. With null current guides, only the new
        /// guides are returned.
        /// </summary>
        internal static List<CIMGuide> AddColumnGuides(Layout layout, CIMGuide[] currentGuides, double numColumns, double spacing)
        {
            List<CIMGuide> guides = new List<CIMGuide>();
            if (currentGuides != null)
            {
                guides.AddRange(currentGuides);
            }

            var pageUnits = layout.DisplayUnit as LinearDisplayUnit;
            double columnSpacing = PageUtil.Convert(spacing, PageUtil.Inches, pageUnits.LinearUnit);
            double columnWidth = (layout.Page.Width - ((numColumns - 1) * columnSpacing)) / numColumns;

            for (int i = 1; i < numColumns; i++)
            {
                double left = (columnWidth * i) + (columnSpacing * (i - 1));
                double right = left + columnSpacing;

                // Left and right edges are checked separately, so a gap with one edge already
                // guided gains only the other.
                bool hasCurrentLeftGuide = false;
                bool hasCurrentRightGuide = false;
                if (currentGuides != null)
                {
                    foreach (var guide in currentGuides)
                    {
                        if (guide.Orientation == Orientation.Vertical && guide.Position.IsAboutEqual(left, 4))
                        {
                            hasCurrentLeftGuide = true;
                        }

                        if (guide.Orientation == Orientation.Vertical && guide.Position.IsAboutEqual(right, 4))
                        {
                            hasCurrentRightGuide = true;
                        }
                    }
                 }

                if (!hasCurrentLeftGuide)
                {
                    guides.Add(new CIMGuide() { Orientation = Orientation.Vertical, Position = left });
                }

                if (!hasCurrentRightGuide)
                {
                    guides.Add(new CIMGuide() { Orientation = Orientation.Vertical, Position = right });
                }
            }

            // The count equals the current length exactly when nothing was added, because
            // additions only append to a copy of the current guides.
            return (guides.Count == currentGuides?.Length) ? new List<CIMGuide>() : guides;
        }

        /// <summary>
        /// Keeps every guide except vertical ones whose position roughly matches a removal
        /// position, and keeps horizontal guides in every case. Null current guides give an empty
        /// list; guidesToRemove is iterated for each guide and so must not be null while guides
        /// exist.
        /// </summary>
        internal static List<CIMGuide> RemoveColumnGuides(CIMGuide[] currentGuides, List<double> guidesToRemove)
        {
            List<CIMGuide> guides = new List<CIMGuide>();
            if (currentGuides != null)
            {
                foreach (var guide in currentGuides)
                {
                    var keepGuide = true;
                    foreach (double guideToRemove in guidesToRemove)
                    {
                        if (guide.Orientation == Orientation.Vertical && guide.Position.IsAboutEqual(guideToRemove, 4))
                        {
                            keepGuide = false;
                        }
                        
                    }
                    if (keepGuide)
                    {
                        guides.Add(guide);
                    }
                }
            }

            return guides;
        }

        /// <summary>
        /// True as soon as any vertical guide roughly matches any given position, so one matching
        /// edge out of many is enough.
        /// </summary>
        internal static bool HasColumnGuide(CIMGuide[] currentGuides, List<double> guides)
        {
            if (currentGuides == null || guides == null)
                return false;

            foreach (var guide in currentGuides)
            {
                foreach (var columnGuide in guides)
                {
                    if (guide.Orientation == Orientation.Vertical && guide.Position.IsAboutEqual(columnGuide, 4))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Lets the user pick a replacement source for a section. Relate sections get a dialog of
        /// available relates; other report sections get a browse dialog. Returns true once a choice
        /// is made and handed to the report. Returns false for null input, cancellation, or an
        /// element of neither kind.
        /// </summary>
        public static async Task<bool> RepairDataSource(Report report, Element reportElement)
        {
            if (report == null || reportElement == null)
                return false;

            var reportRelateSection = reportElement as ReportRelateSection;
            // The relate test comes first; the same element is then read as a ReportSectionElement
            // for the dialog and for its name.
            if (reportRelateSection != null)
            {
                var reportSection = reportElement as ReportSectionElement;
                var dlg = new ReportUpdateRelateDialogViewModel();
                await dlg.Initialize(reportSection);
                DialogManager.ShowDialog(dlg);
                // Only a DialogResult equal to true, with a relate selected, goes on to replace
                // the source.
                if (dlg.DialogResult == true && dlg.SelectedRelate != null)
                {
                    var relate = dlg.SelectedRelate;
                    // The relate's Source is either a map member or a data connection, and the
                    // other of the two is null in the new data source.
                    var relateSectionSource = relate.Source as MapMember;
                    var dataConn = relate.Source as CIMDataConnection;
                    var sourceName = dlg.SelectedRelate.RelateName;
                    // The old definition query and field list carry over, so the repaired section
                    // keeps its filter and field set.
                    var newDataSource = new ReportDataSource(relateSectionSource, dataConn, reportRelateSection.DataSource?.DefinitionQuery,
                                                             false, reportRelateSection.DataSource?.Fields);
                    await ReportUtilities.BlindCatchQTHandler(() =>
                    {
                        report.SetRelatedDataSource(newDataSource, reportSection.Name, sourceName);
                    });
                    return true;
                }
            }
            else
            {
                var reportSection = reportElement as ReportSection;
                if (reportSection != null)
                {
                    // A failure inside GetNewSourceItem is logged and treated like cancel, because
                    // the handler then returns null.
                    var sourceItem = await ReportUtilities.BlindCatchHandler(() => GetNewSourceItem());
                    if (sourceItem == null)
                        return false;

                    var newDataSource = new ReportDataSource(sourceItem.Item1, sourceItem.Item2, reportSection.DataSource?.DefinitionQuery,
                                                             false, reportSection.DataSource?.Fields);
                    await ReportUtilities.BlindCatchQTHandler(() =>
                    {
                        report.SetDataSource(newDataSource, reportSection.Name);
                    });
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Shows a single-select browse dialog filtered to report sources. Cancel returns null
        /// silently; an item that cannot serve as a source shows a message and also returns null.
        /// </summary>
        public static async Task<Tuple<MapMember, CIMDataConnection>> GetNewSourceItem()
        {
            var newFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_reportSourcesMap");
            var browseEnvironment = new BrowseEnvironment(newFilter)
            {
                Title = LocalResources.ReportRes.DataSourceChange,
                IsMultipleSelect = false,
                SaveLocation = true
            };

            var dlgResult = BrowseDialog.ShowDialog(browseEnvironment);
            if (dlgResult == null || !dlgResult.Value)
                return null;

            var sourceItemInfo = await ReportUtilities.BlindCatchHandler(() => GetSourceItemInfo(browseEnvironment));
            if (sourceItemInfo == null)
                DialogManager.ShowMessageBox(LocalResources.ReportRes.DataSourceChangeItemNotSupported, LocalResources.ReportRes.DataSourceChange, MessageBoxButton.OK, MessageBoxImage.Question);

            return sourceItemInfo;
        }

        /// <summary>
        /// Only the first selected item is used. Map member items are resolved by path and must
        /// pass IsReportSource and be connected; a lookup exception is swallowed and treated as no
        /// member. Other items are asked for a data connection, and a null connection returns null.
        /// </summary>
        public static async Task<Tuple<MapMember, CIMDataConnection>> GetSourceItemInfo(BrowseEnvironment browseEnvironment)
        {
            var sourceItem = browseEnvironment.SelectedItems.FirstOrDefault();
            if (sourceItem == null)
                return null;

            if (sourceItem is MapMembertItem mapMemberItem)
            {
                MapMember mapMember = null;
                try
                {
                    mapMember = await LayoutsModule.MappingInternal.GetMapMemberAsync(mapMemberItem.Path);
                }
                catch (Exception)
                {
                }
                if (mapMember == null || !mapMember.IsReportSource() || mapMember.ConnectionStatus != ConnectionStatus.Connected)
                    return null;

                return new Tuple<MapMember, CIMDataConnection>(mapMember, null);
            }

            var dataConn = await sourceItem.GetDatConnectionAsync();
            if (dataConn != null)
                return new Tuple<MapMember, CIMDataConnection>(null, dataConn);

            return null;
        }

        /// <summary>
        /// Returns a header and footer pair only when exactly two direct elements are groups on
        /// fieldName, one header and one footer in either order. Zero, one or three matches, or two
        /// headers, give (null, null). Nested elements are not searched.
        /// </summary>
        public static (CIMGroupHeader, CIMGroupFooter) FindCIMGroupSections(CIMElement[] elements, string fieldName)
        {
            (CIMGroupHeader, CIMGroupFooter) groupSections = (null, null);
            var sectionArray = elements.Where(e => IsCIMGroupElement(e, fieldName)).ToArray();
            if (sectionArray != null && sectionArray.Length == 2)
            {
                var groupHeader = sectionArray[0] as CIMGroupHeader;
                // Both casts read the first match; whichever succeeds decides which type the
                // second match must have.
                var groupFooter = sectionArray[0] as CIMGroupFooter;

                if (groupHeader != null)
                {
                    groupFooter = sectionArray[1] as CIMGroupFooter;
                }
                else if (groupFooter != null)
                {
                    groupHeader = sectionArray[1] as CIMGroupHeader;
                }

                if (groupHeader != null && groupFooter != null)
                {
                    groupSections = (groupHeader, groupFooter);
                }
            }

            return groupSections;
        }

        /// <summary>
        /// Matches headers and footers whose Field equals the given name exactly, including case;
        /// other element types return false.
        /// </summary>
        public static bool IsCIMGroupElement(this CIMElement element, string groupFieldName)
        {
            if (element as CIMGroupHeader is { } groupHeader && groupHeader.Field == groupFieldName)
                return true;

            if (element as CIMGroupFooter is { } groupFooter && groupFooter.Field == groupFieldName)
                return true;

            return false;
        }

        /// <summary>
        /// Depth-first search for element by name below container; the container itself is not
        /// compared. Returns the nearest enclosing report section. When the direct parent is a
        /// plain group element, the recursion returns null for its own section and the outer
        /// section is used instead. found is false when no descendant has that name.
        /// </summary>
        internal static (CIMReportSectionElement containerSection, bool found) FindContainerCIMReportSectionElement(CIMGroupElement container, CIMElement element)
        {
            if (container == null || element == null)
                return (null, false);

            var containerSection = container as CIMReportSectionElement;

            foreach (var child in container.Elements)
            {
                if (child.Name == element.Name)
                    return (containerSection, true);

                if (child is CIMGroupElement childGroup)
                {
                    var (reportSection, found) = FindContainerCIMReportSectionElement(childGroup, element);
                    if (found)
                        return ((reportSection == null) ? containerSection : reportSection, true);
                }
            }

            return (null, false);
        }


        /// <summary>
        /// Examples: "[text-field-7]" matches "-7", keeps "7" and the Text category, giving (7,
        /// Text). "[group-field-value-last]" has no digits after a hyphen and returns (-1, Any).
        /// "[field-name]" leaves an empty index whose parse throws, giving (null, Any), as does a
        /// null token. Category words are tested in the order text, numeric, date.
        /// </summary>
        public static (long? index, TemplateFieldCategory fieldCategory) GetFieldTokenIndex(string tokenString)
        {
            // Gets the field index, should return the attribute field index when the tokenString is:
            // [attribute-field-0]
            // [text-field-7]
            // [numeric-field-15]
            // [date-field-1]
            // [group-field-value-1]
            // [group-field-value-last]

            try
            {
                // Only the first hyphen followed by digits counts, so "[numeric-field-3-9]" yields
                // 3.
                var strIndex = Regex.Match(tokenString, @"-\d+").Value;
                if (!string.IsNullOrEmpty(strIndex))
                    strIndex = Regex.Match(strIndex, @"\d+").Value;

                var fieldCategory = TemplateFieldCategory.Any;
                if (tokenString.Contains("text-"))   
                {
                    fieldCategory = TemplateFieldCategory.Text;
                }
                else if (tokenString.Contains("numeric-"))
                {
                    fieldCategory = TemplateFieldCategory.Numeric;
                }
                else if (tokenString.Contains("date-"))
                {
                    fieldCategory = TemplateFieldCategory.Date;
                }

                // Check if it's the last field
                if (tokenString.Contains("-last"))
                {
                    // "-last" takes priority over any digits found, so a token containing both
                    // returns -1.
                    return (-1, fieldCategory);
                }
                else
                {
                    return (long.Parse(strIndex), fieldCategory);
                }
            }
            catch
            {
                return (null, TemplateFieldCategory.Any);
            }
        }

        /// <summary>
        /// Queued-thread wrapper; the same wizardData instance is filled and returned.
        /// </summary>
        internal static async Task<ReportsWizardData> LoadCustomTemplateInfoAsync(ReportsWizardData wizardData, ReportTemplate customTemplate)
        {
            return await QueuedTask.Run(() => LoadCustomTemplateInfo(wizardData, customTemplate));
        }

        /// <summary>
        /// Rebuilds the wizard's template lists from the template JSON. The lists are cleared
        /// first. Each top-level report section is then scanned with LoadTemplateItem, and each
        /// layout page section contributes its name as a supplemental page. A null wizardData or
        /// empty JSON returns the input untouched, without clearing; a document with no report
        /// definition returns it cleared.
        /// </summary>
        internal static ReportsWizardData LoadCustomTemplateInfo(ReportsWizardData wizardData, ReportTemplate customTemplate)
        {
            if (wizardData == null || string.IsNullOrEmpty(customTemplate?.DocJson))
                return wizardData;

            wizardData.CustomTemplateInfoList.Clear();
            wizardData.CustomTemplateSupplementalPagesInfo.Clear();
            // CustomMapElementsData is cleared only when present.
            wizardData.CustomMapElementsData?.Clear();

            var reportDoc = CIMReportDocument.FromJson(customTemplate.DocJson);
            if (reportDoc?.ReportDefinition == null)
                return wizardData;

            foreach (var element in reportDoc.ReportDefinition.Elements)
            {
                if (element is CIMReportSection reportSection)
                {
                    LoadTemplateItem(wizardData, reportSection, null);
                }
                else if (element is CIMReportLayoutPageSection supplementalPage)
                {
                    wizardData.CustomTemplateSupplementalPagesInfo.Add(supplementalPage.Name);
                }
            }

            return wizardData;
        }

        /// <summary>
        /// Adds one ReportCustomTemplateDataSourceInfo per report or related section, in visit
        /// order. Related sections carry the parent's name; top-level sections carry null. Children
        /// are walked from last to first: related sections recurse into their own entries, and
        /// other section elements feed their tokens into this section's entry.
        /// </summary>
        private static void LoadTemplateItem(ReportsWizardData wizardData, CIMReportSectionElement reportSection, string parentSectionName)
        {
            if (reportSection == null)
                return;

            var templateInfo = new ReportCustomTemplateDataSourceInfo() { SourceSectionName = reportSection.Name, ParentSectionName = parentSectionName };
            wizardData.CustomTemplateInfoList.Add(templateInfo);

            // need to run backwards in order to get child sections first.
            // child sections could "hide" the map, links, charts, etc. 
            for (int i = reportSection.Elements.Count() - 1; i >= 0; i--)
            {
                if (reportSection.Elements[i] is CIMRelatedReportSection relSection)
                {
                    LoadTemplateItem(wizardData, relSection, reportSection.Name);
                }
                else if (reportSection.Elements[i] is CIMReportSectionElement containerSection)
                {
                    LoadSectionInfo(containerSection, templateInfo);
                }
            }

            // sort tokens...
            var comparer = new TemplateTokenFieldIndexComparer();
            // Sorting with TemplateTokenFieldIndexComparer after all children are read puts the
            // lists in that comparer's order, whatever the reverse walk produced.
            templateInfo.GroupFields.Sort(comparer);
            templateInfo.Fields.Sort(comparer);
            templateInfo.StatFields.Sort(comparer);
        }

        /// <summary>
        /// Gathers chart frames, map frames and token-bearing graphics from a section and its
        /// nested groups into templateInfo, then records a group header's field. A catch-all covers
        /// the whole scan, so a bad index or a duplicate chart or map frame name ends the current
        /// section's scan silently. Whatever was collected before the failure is kept.
        /// </summary>
        private static void LoadSectionInfo(CIMGroupElement sectionElement, ReportCustomTemplateDataSourceInfo templateInfo)
        {
            if (sectionElement == null)
                return;

            try
            {
                // need to run backwards in order to get child sections first.
                // child sections could "hide" the map, links, charts, etc. 
                for (int i = sectionElement.Elements.Count() - 1; i >= 0; i--)
                {
                    if (sectionElement.Elements[i] is CIMGroupElement containerSection)
                    {
                        LoadSectionInfo(containerSection, templateInfo);
                    }
                    else if (sectionElement.Elements[i] is CIMChartFrame chartFrame)
                    {
                        templateInfo.ChartElements.Add(chartFrame.Name);
                        templateInfo.ChartValuesDictionary.Add(chartFrame.Name, "");
                    }
                    else if (sectionElement.Elements[i] is CIMMapFrame mapFrame)
                    {
                        // A map frame counts as dynamic when its direct container is a group
                        // header, a group footer or a details section.
                        var inDynSec = (sectionElement as CIMGroupHeader != null || sectionElement as CIMGroupFooter != null || sectionElement as CIMReportDetails != null);
                        templateInfo.MapElements.Add(new MapElementInfo() { ElementName = mapFrame.Name, IsInDynamicSection = inDynSec });
                        templateInfo.MapValuesDictionary.Add(mapFrame.Name, "");
                    }
                    else if (sectionElement.Elements[i] is CIMGraphicElement graphicElement)   // Picture graphics and text labels
                    {
                        // graphic
                        var paragraphText = graphicElement.Graphic as CIMParagraphTextGraphic;
                        var picGraphic = graphicElement.Graphic as CIMPictureGraphic;
                        if (paragraphText != null || picGraphic != null) // Text Graphics w/ dynamic or TOC tokens
                        {
                            if (graphicElement.Graphic.Attributes != null)
                            {
                                // The two attributes hold parallel comma-separated lists, the n-th
                                // token pairing with the n-th index. For tokens
                                // "[group-field-value-1],[field-value]" with indexes "1,0", the
                                // first goes to GroupFields with FieldIndex 1 and the second to
                                // DrawOrderElements with FieldIndex -9999. Fewer indexes than
                                // tokens, or a non-numeric index, throws and ends this section's
                                // scan.
                                graphicElement.Graphic.Attributes.TryGetValue("ReportTemplateToken", out var tokenString);
                                graphicElement.Graphic.Attributes.TryGetValue("ReportTemplateTokenFieldIndex", out var tokenIndex);
                                if (tokenString is string && tokenIndex is string)
                                {
                                    var tokenStringArray = (tokenString as string).Split(",");
                                    var tokenIndexArray = (tokenIndex as string).Split(",");
                                    int tokenPosition = 0;
                                    foreach (var tokenStringItem in tokenStringArray)
                                    {
                                        var fieldIndex = new TemplateTokenFieldInfo() { ElementName = graphicElement.Name, TokenString = tokenStringItem, FieldIndex = long.Parse(tokenIndexArray[tokenPosition++]) };
                                        // Unnumbered value tokens are filled later by position in
                                        // AssignDrawOrderFields, so their attribute index is
                                        // overwritten here.
                                        if (tokenStringItem == "[group-field-value]" || tokenStringItem == "[field-value]")
                                        {
                                            // Ensure that group function and group field are ignored
                                            fieldIndex.FieldIndex = -9999;
                                            templateInfo.DrawOrderElements.Add(fieldIndex);
                                        }
                                        else if (tokenStringItem == "[field-name]") 
                                        {
                                            // capture field name tokens in templateInfo.DrawOrderFieldNames
                                            fieldIndex.FieldIndex = -9999;
                                            templateInfo.DrawOrderFieldNames.Add(fieldIndex);
                                        }
                                        else
                                        {
                                            // Set the field category
                                            if (tokenStringItem.Contains("text-"))
                                            {
                                                fieldIndex.FieldCategory = TemplateFieldCategory.Text;
                                            }
                                            else if (tokenStringItem.Contains("numeric-"))
                                            {
                                                fieldIndex.FieldCategory = TemplateFieldCategory.Numeric;
                                            }
                                            else if (tokenStringItem.Contains("date-"))
                                            {
                                                fieldIndex.FieldCategory = TemplateFieldCategory.Date;
                                            }

                                            // Order matters: "field-value" occurs inside both
                                            // "group-field-value" and "stat-field-value", so the
                                            // specific forms are tested first; otherwise every
                                            // value token would land in Fields.
                                            if (tokenStringItem.Contains("group-field-value"))
                                            {
                                                templateInfo.GroupFields.Add(fieldIndex);
                                            }
                                            else if (tokenStringItem.Contains("stat-field-value"))
                                            {
                                                templateInfo.StatFields.Add(fieldIndex);
                                            }
                                            else if (tokenStringItem.Contains("field-value"))
                                            {
                                                templateInfo.Fields.Add(fieldIndex);
                                            }
                                            else if (tokenStringItem.Contains("field-name"))
                                            {
                                                // Numbered field-name tokens take the paragraph's
                                                // whole text as the token and take the index
                                                // GetFieldTokenIndex reads from it. Text it cannot
                                                // parse keeps the attribute index.
                                                fieldIndex.TokenString = paragraphText.Text;
                                                var tuple = GetFieldTokenIndex(paragraphText.Text);
                                                if (tuple.index.HasValue)
                                                    fieldIndex.FieldIndex = tuple.index.Value;
                                                templateInfo.FieldNames.Add(fieldIndex);
                                            }
                                            else
                                            {
                                                // Check if explicit-field is a field-name @[|Air_Temperature|] , index = -1
                                                if (paragraphText != null)
                                                {
                                                    // When ParseSingle reports a field-name property,
                                                    // the token is tagged so that UpdateElement later
                                                    // writes the token string itself as the text, rather
                                                    // than replacing inside it, even without a mapped
                                                    // field name.
                                                    var dict = DynamicTextUtil.ParseSingle(paragraphText.Text);
                                                    if (dict != null && dict.Any())
                                                    {
                                                        if (dict["property"] == "field-name")
                                                        {
                                                            fieldIndex.TokenCategory = "field-name";
                                                        }
                                                    }
                                                }  

                                                // Add any remaining explicit-field specifications.
                                                fieldIndex.FieldIndex = -9999;
                                                // Every remaining token becomes an explicit field
                                                // with the -9999 index, matched later by name rather
                                                // than by position.
                                                fieldIndex.FieldCategory = TemplateFieldCategory.Explicit;
                                                templateInfo.ExplicitFields.Add(fieldIndex);
                                            }
                                        }
                                    }
                                }
                                else if (paragraphText != null)
                                {
                                    // Check if explicit-field
                                    var dict = DynamicTextUtil.ParseSingle(paragraphText.Text);
                                    // A paragraph without token attributes counts only when its
                                    // dynamic text is report text that names a field; that field
                                    // name becomes the explicit token.
                                    if (ReportDynamicText.IsReportText(dict))
                                    {
                                        var drt = new ReportDynamicText(dict);
                                        if (!string.IsNullOrEmpty(drt.FieldName))
                                        {
                                            // Add the explicit-field specification.
                                            var fieldIndex = new TemplateTokenFieldInfo() { ElementName = graphicElement.Name, FieldCategory = TemplateFieldCategory.Explicit, FieldIndex = -9999, TokenString = drt.FieldName };
                                            templateInfo.ExplicitFields.Add(fieldIndex);
                                        }
                                    }
                                }
                                else if (picGraphic != null)
                                {
                                    // A picture without token attributes is checked for dynamic
                                    // text in its source URL; a "field" entry there becomes an
                                    // explicit field token.
                                    var srcUrl = graphicElement.GetValue<string>("Graphic.SourceURL");
                                    if (!string.IsNullOrEmpty(srcUrl))
                                    {
                                        var dict = DynamicTextUtil.ParseSingle(srcUrl);
                                        if (dict != null && dict.Count > 0 && dict.ContainsKey("field"))
                                        {
                                            // Check if explicit-field
                                            var fieldValue = dict.GetSafeValue("field");
                                            // Add the explicit-field specification.
                                            var fieldIndex = new TemplateTokenFieldInfo() { ElementName = graphicElement.Name, FieldCategory = TemplateFieldCategory.Explicit, FieldIndex = -9999, TokenString = fieldValue };
                                            templateInfo.ExplicitFields.Add(fieldIndex);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // After its children, a group header adds its own Field as a group token, unless
                // GroupFields already holds an entry with exactly that token and a non-null
                // element name.
                if (sectionElement is CIMGroupHeader groupHeader)
                {
                    string groupFieldToken = groupHeader.Field;
                    var groupField = templateInfo.GroupFields.Find(f => f.TokenString == groupFieldToken);
                    if (groupField?.ElementName == null)
                    {
                        var fieldIndex = new TemplateTokenFieldInfo() { ElementName = groupHeader.Name, TokenString = groupFieldToken };
                        if (groupFieldToken == "[group-field-value]")
                        {
                            fieldIndex.FieldIndex = -9999;
                            // The generic group token is put at the front of DrawOrderElements, so
                            // in AssignDrawOrderFields the header takes the first data field
                            // before any value graphic.
                            templateInfo.DrawOrderElements.Insert(0, fieldIndex);
                        }
                        else  // could include [group-field-value-first]
                        {
                            // Set the index without text-, numeric-, date-, or 0 (value to be replaced)
                            char[] charSeparators = new char[] { '-', '[', ']' };
                            // Splitting on "-", "[" and "]" leaves the token's words, and the last
                            // word sets the index. "[group-field-value-2]" gives 2,
                            // "[group-field-value-last]" gives -1, and any other ending leaves
                            // FieldIndex at its default.
                            string[] words = groupFieldToken.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
                            if (int.TryParse(words[words.Length - 1], out int value))
                            {
                                fieldIndex.FieldIndex = value;
                            }
                            else if (words[words.Length - 1] == "last")
                            {
                                fieldIndex.FieldIndex = -1;
                            }

                            // Set the field category
                            if (groupFieldToken.Contains("text-"))
                            {
                                fieldIndex.FieldCategory = TemplateFieldCategory.Text;
                            }
                            else if (groupFieldToken.Contains("numeric-"))
                            {
                                fieldIndex.FieldCategory = TemplateFieldCategory.Numeric;
                            }
                            else if (groupFieldToken.Contains("date-"))
                            {
                                fieldIndex.FieldCategory = TemplateFieldCategory.Date;
                            }
                            // Only header fields containing "group-field-value" are added; other
                            // header fields produce no entry.
                            if (groupFieldToken.Contains("group-field-value"))
                            {
                                templateInfo.GroupFields.Add(fieldIndex);
                            }
                        }
                    }
                }
            }
            catch 
            { 
            
            }
        }

        /// <summary>
        /// Pre-order depth-first search by exact name. The first match wins: an element is checked
        /// before its children, and earlier siblings before later ones. A null array at any depth
        /// gives null for that branch.
        /// </summary>
        internal static CIMElement FindElement(CIMElement[] elements, string elementName)
        {
            if (elements == null)
                return null;

            foreach (var element in elements)
            {
                if (element.Name == elementName)
                    return element;

                var groupElement = element as CIMGroupElement;
                if (groupElement != null)
                {
                    var findInGroup = FindElement(groupElement.Elements, elementName);
                    if (findInGroup != null)
                        return findInGroup;
                }
            }

            return null;
        }

        /// <summary>
        /// Turns a template document plus the chosen source per section into a new project report.
        /// For each source entry, the matching section is repointed and its tokens renamed to the
        /// new source's fields. Map and chart frames are retargeted or queued for removal, and
        /// draw-order tokens are filled from the source fields in order. Supplemental pages are
        /// then set, queued elements removed, and the JSON imported. Group and related-report
        /// removals follow against the imported report. Returns null for incomplete input or when
        /// import gives no URI.
        /// </summary>
        internal static Report CreateReportFromTemplate(string name, ReportCustomTemplateDefinition templateDataDef)
        {
            if (templateDataDef == null || templateDataDef.TemplateDoc == null || templateDataDef.ReportTemplateDataSourceItems == null)
                return null;

            var elements = templateDataDef.TemplateDoc.ReportDefinition?.Elements;
            if (elements == null || elements.Length == 0)
                return null;

            // The template document is changed in place here and in the steps below; nothing is
            // cloned first.
            templateDataDef.TemplateDoc.ReportDefinition.Name = name;

            var removeElements = new List<string>();
            // Keyed by report section name, with the group field as the value; the first group
            // recorded for a section is the one kept.
            var removeGroups = new Dictionary<string, string>(); // report and header section field
            var removeRelatedReports = new List<string>();
            foreach (var dataSourceInfo in templateDataDef.ReportTemplateDataSourceItems)
            {
                var reportElement = FindElement(elements, dataSourceInfo.SourceSectionName) as CIMReportSectionElement;
                // Entries whose section name is not found in the document are skipped.
                if (reportElement == null)
                    continue;

                var mapMember = dataSourceInfo.MapMember;
                var dataConn = dataSourceInfo.DataConnection;

                // With no source chosen, a related section is removed after import through
                // RemoveRelatedReport, and any other section is removed from the document before
                // import.
                if (mapMember == null && dataConn == null)
                {
                    if ((reportElement as CIMRelatedReportSection) is { } relSectionRemove)
                    {
                        removeRelatedReports.Add(relSectionRemove.Name);
                    }
                    else
                    {
                        removeElements.Add(reportElement.Name);
                    }
                    continue;
                }

                var sourceData = new ReportsWizardSourceData() { MapMember = mapMember, DataConnection = dataConn };
                // LoadFields runs before FieldAliasLookup and Fields are read further down.
                sourceData.LoadFields(null);

                // We need to update the field names which are dependent on the "field-index" and the field-alias... could be different depending on the specified mapmember / data source.
                List<TemplateTokenFieldInfo> fieldMap = new List<TemplateTokenFieldInfo>();
                // All token lists go into one list of shared objects, so the renames below are
                // seen by the data-source, element and section updates that use fieldMap.
                fieldMap.AddRange(dataSourceInfo.GroupFields);
                fieldMap.AddRange(dataSourceInfo.Fields);
                fieldMap.AddRange(dataSourceInfo.StatFields);
                fieldMap.AddRange(dataSourceInfo.ExplicitFields);
                fieldMap.AddRange(dataSourceInfo.FieldNames);

                foreach (var fieldInfo in fieldMap) // from template
                {
                    // The lookup entry whose value equals the template field name supplies the new
                    // name through its key. With no match, FirstOrDefault gives a default pair
                    // whose null key leaves the name unchanged, and names equal apart from case
                    // are left as they are.
                    var item = sourceData.FieldAliasLookup.FirstOrDefault(x => x.Value == fieldInfo.FieldName);
                    var newFieldName = item.Key; // item.Value is field name before mapping
                    if (!string.IsNullOrEmpty(newFieldName))
                    {
                        if (!string.Equals(newFieldName, fieldInfo.FieldName, StringComparison.OrdinalIgnoreCase))
                        {
                            fieldInfo.FieldName = newFieldName;
                        }
                    }
                }

                // get and update data source fields
                var repSecEle = reportElement as CIMReportSection;
                if (repSecEle != null)
                {
                    if (repSecEle.DataSource == null)
                    {
                        repSecEle.DataSource = new CIMReportDataSource();
                    }
                    // Report sections always receive the chosen source, and a data source is
                    // created when the template has none; a null map member sets a null URI.
                    repSecEle.DataSource.MapMemberURI = mapMember?.URI;
                    repSecEle.DataSource.DataConnection = dataConn;
                    repSecEle.DataSource.DefinitionQuery = dataSourceInfo.DefinitionQuery;
                    UpdateDataSourceFields(repSecEle.DataSource, fieldMap, dataSourceInfo.ExplicitFields);
                }
                else
                {
                    var relateSecEle = reportElement as CIMRelatedReportSection;
                    if (relateSecEle != null)
                    {
                        // A related section with no relate name is removed after import instead of
                        // being repointed.
                        if (string.IsNullOrEmpty(dataSourceInfo.RelateName))
                        {
                            removeRelatedReports.Add(relateSecEle.Name);
                        }
                        else
                        {
                            if (relateSecEle.DataSource == null)
                            {
                                relateSecEle.DataSource = new CIMReportDataSource();
                            }
                            relateSecEle.DataSource.MapMemberURI = mapMember?.URI;
                            relateSecEle.DataSource.DataConnection = dataConn;
                            relateSecEle.DataSource.DefinitionQuery = dataSourceInfo.DefinitionQuery;
                            relateSecEle.RelateName = dataSourceInfo.RelateName;
                            UpdateDataSourceFields(relateSecEle.DataSource, fieldMap, dataSourceInfo.ExplicitFields);
                        }
                    }
                }

                // update any map elements
                foreach (var mapElementInfo in dataSourceInfo.MapElements)
                {
                    var mapElement = FindElement(elements, mapElementInfo.ElementName) as CIMMapFrame;
                    if (mapElement != null)
                    {
                        // A map frame is kept only when MapValuesDictionary holds a non-empty URI
                        // for its name; otherwise it is queued for removal.
                        if (!dataSourceInfo.MapValuesDictionary.TryGetValue(mapElement.Name, out var newUri) || string.IsNullOrEmpty(newUri))
                        {
                            removeElements.Add(mapElement.Name);
                        }
                        else
                        {
                            mapElement.URI = newUri;
                        }
                    }
                }

                // update also any chart elements
                foreach (var elementName in dataSourceInfo.ChartElements)
                {
                    var chartFrame = FindElement(elements, elementName) as CIMChartFrame;
                    if (chartFrame != null)
                    {
                        // Charts need a map member: with only a data connection, or with no chart
                        // name chosen, the chart frame is queued for removal.
                        if ((mapMember == null) || (!dataSourceInfo.ChartValuesDictionary.TryGetValue(chartFrame.Name, out var newChartName) || string.IsNullOrEmpty(newChartName)))
                        {
                            removeElements.Add(chartFrame.Name);
                        }
                        else
                        {
                            chartFrame.MapMemberURI = mapMember.URI;
                            chartFrame.ChartName = newChartName;
                        }
                    }
                }

                // Draw-order fields are assigned before field names because
                // AssignDrawOrderFieldNames skips the first source field when a group header has
                // taken it.
                var hasGroup = AssignDrawOrderFields(elements, dataSourceInfo.DrawOrderElements, sourceData, reportElement, removeElements);
                var drawOrderFieldNames = AssignDrawOrderFieldNames(elements, dataSourceInfo.DrawOrderFieldNames, sourceData, hasGroup);
                removeElements.AddRange(drawOrderFieldNames);

                // UpdateElement replaces numbered and explicit tokens in graphics and returns the
                // graphics whose field could not be mapped.
                removeElements.AddRange(UpdateElement(elements, fieldMap));

                // Groups without a mapped field are collected for removal after import, keeping
                // the first entry per section.
                var removeData = UpdateSectionFieldProps(reportElement, fieldMap);
                foreach (var property in removeData)
                {
                    if (!removeGroups.ContainsKey(property.Key))
                    {
                        removeGroups[property.Key] = property.Value;
                    }
                }

                // Must be done at last
                var relateReportElement = reportElement as CIMRelatedReportSection;
                // Renaming comes after every name-based lookup and removal for this entry has been
                // recorded.
                if (relateReportElement != null)
                {
                    UpdateRelatedReportSectionNames(relateReportElement);
                }

            }

            // Supplemental pages
            if (templateDataDef.SupplementalPageElements?.Count > 0)
            {
                // The index advances for every supplemental page name, found or not, so the n-th
                // name always pairs with the n-th value.
                int supplementalPageIndex = 0;
                foreach (var supplementalPageName in templateDataDef.SupplementalPageElements)
                {
                    var supplementalPage = FindElement(elements, supplementalPageName) as CIMReportLayoutPageSection;
                    if (supplementalPage != null && templateDataDef.SupplementalPageValues != null && supplementalPageIndex < templateDataDef.SupplementalPageValues.Count)
                    {
                        var supplementalPageValue = templateDataDef.SupplementalPageValues[supplementalPageIndex];
                        // An empty value removes the page. A path ending in .pagx, matched
                        // case-insensitively, is loaded through the report service and its URI
                        // used. Any other value is used directly as a layout URI.
                        if (string.IsNullOrEmpty(supplementalPageValue))
                        {
                            removeElements.Add(supplementalPage.Name);
                        }
                        else if (supplementalPageValue.EndsWith(".pagx", StringComparison.CurrentCultureIgnoreCase))
                        {
                            try
                            {
                                var cimElementUri = ReportsModule.ReportService.LoadLayoutFromFile(Core.InternalProjectExtensions.GetID(Project.Current), supplementalPageValue);
                                if (!string.IsNullOrEmpty(cimElementUri))
                                {
                                    supplementalPage.LayoutURI = cimElementUri;
                                }
                            }
                            catch (Exception e)
                            {
                                // A load failure is logged, and the page keeps its template layout
                                // URI.
                                LogError($"ReportUtilities.CreateReportFromTemplate() failed to load page file: {e}");
                            }
                        }
                        else
                        {
                            supplementalPage.LayoutURI = supplementalPageValue;
                        }
                    }
                    supplementalPageIndex++;
                }
            }

            // remove elements
            if (removeElements.Count > 0)
            {
                // Removal happens before serializing, so the imported JSON no longer contains the
                // removed sections, frames and graphics.
                UpdateReportElements(templateDataDef.TemplateDoc.ReportDefinition, removeElements);
            }

            Report report = null;
            var json = templateDataDef.TemplateDoc.ToJson();
       
            string reportURI = null;
            // Any import or removal failure is logged. The method then returns null whenever no
            // report URI was produced.
            try
            {
                // Group and related-report removals need the imported report's URI, so they run
                // after import. A failure here is logged, and reportURI keeps whatever the import
                // returned.
                reportURI = ReportsModule.ReportService.ImportReportJSON(Core.InternalProjectExtensions.GetID(Project.Current), json, false, false, false);
                if (!string.IsNullOrEmpty(reportURI))
                {
                    if (removeGroups.Count > 0)
                    {
                        // Group fields and section names are passed as two arrays taken from the
                        // same dictionary, so each value lines up with its key.
                        ReportsModule.ReportService.RemoveGroup(Core.InternalProjectExtensions.GetID(Project.Current), reportURI, removeGroups.Values.ToArray(), removeGroups.Keys.ToArray(), false);
                    }

                    if (removeRelatedReports.Count > 0)
                    {
                        foreach (var id in removeRelatedReports)
                        {
                            ReportsModule.ReportService.RemoveRelatedReport(Core.InternalProjectExtensions.GetID(Project.Current), reportURI, id, false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogError($"ReportUtilities.CreateReportFromTemplate() Exception: {e}");
            }

            // With a URI, the item info is cached as a project item, then the report is loaded and
            // fetched from ReportsModule. When no item info is found, the method returns null even
            // though the import succeeded.
            if (!string.IsNullOrEmpty(reportURI))
            {
                var tableInfo = ItemInfoHelper.GetItemInfoValue(reportURI, string.Empty);
                if (tableInfo != null)
                {
                    ItemCacheFactory.Current.CreateCachedProjectItem((ItemInfoValue)tableInfo, false);

                    var repItem = new ReportProjectItem(tableInfo.Value);
                    if (repItem != null)
                    {
                        repItem.GetReport();
                        report = ReportsModule.Current.GetReport(reportURI);
                    }
                }
            }

            return report;
        }

        /// <summary>
        /// Rebuilds the field list. A field whose name appears within a mapped token that has a
        /// field name is renamed to that field name. A field whose name equals an explicit token is
        /// kept as it is. Every other field, including nameless ones, is dropped. Nothing changes
        /// when the source has no fields or the map is empty.
        /// </summary>
        internal static void UpdateDataSourceFields(CIMReportDataSource dataSource, List<TemplateTokenFieldInfo> fieldMap, List<TemplateTokenFieldInfo> explicitFields)
        {
            // update self
            if (dataSource == null || dataSource.Fields == null || fieldMap == null || fieldMap.Count <= 0)
                return;

            List<CIMReportField> dataSourceFields = new List<CIMReportField>();
            foreach (var fieldItem in dataSource.Fields) // current datasource
            {
                if (!string.IsNullOrEmpty(fieldItem.Name))
                {
                    // Contains rather than equality, so a field named "x" matches any token whose
                    // text includes "x"; the first such entry in fieldMap is used.
                    var fieldInfo = fieldMap.Find(f => f.TokenString.Contains(fieldItem.Name));
                    if (fieldInfo != null && !string.IsNullOrEmpty(fieldInfo.FieldName))
                    {
                            dataSourceFields.Add(fieldItem);
                            fieldItem.Name = fieldInfo.FieldName;
                    }
                    else if (explicitFields.Find(f => f.TokenString == fieldItem.Name) != null)
                    {
                        dataSourceFields.Add(fieldItem);
                    }
                }
            }

            dataSource.Fields = dataSourceFields.ToArray();
        }

        // templateInfo Lists...
        internal static bool AssignDrawOrderFields(CIMElement[] elements, List<TemplateTokenFieldInfo> drawOrderElements, ReportsWizardSourceData sourceData, CIMReportSectionElement sourceElement, List<string> removeElements)
        {
            // Hands out the source's fields in order to draw-order elements. A group header takes
            // the next field as the ascending group field, a graphic with the generic group token
            // reuses it, and every other tokenized graphic takes the next field. With fields A, B,
            // C and elements header, group graphic and three value graphics, the result is A, A,
            // B, C, and the last graphic is queued for removal. Returns whether a header took a
            // field.
            bool hasGroup = false;

            // A null field list returns at once; an empty list queues every element found for
            // removal.
            int drawOrderIndxMax = sourceData.Fields?.Count ?? -1;
            if (drawOrderIndxMax < 0)
                return hasGroup;

            CIMReportDataSource dataSource = null;
            if (sourceElement as CIMReportSection is { } reportSection)
            {
                dataSource = reportSection.DataSource;
            }
            else if (sourceElement as CIMRelatedReportSection is { } reportRelated)
            {
                dataSource = reportRelated.DataSource;
            }

            if (dataSource == null)
                return hasGroup;

            // Remove group and fields (to be assigned below at indexed positions)
            var fieldList = dataSource.Fields?.ToList() ?? new List<CIMReportField>();
            // Generic token fields from the template are dropped first, and the real fields
            // assigned below take their place.
            fieldList.RemoveAll(x => x.Name == "[group-field-value]");
            fieldList.RemoveAll(x => x.Name == "[field-value]");

            int currentIndex = 0;
            CIMReportField groupField = null;
            CIMReportField currentField = null;

            foreach (var element in drawOrderElements)
            {
                var cimElement = FindElement(elements, element.ElementName);
                if (cimElement == null)
                    continue;

                if (currentIndex >= drawOrderIndxMax)
                {
                    removeElements.Add(cimElement.Name);
                    continue;
                }

                if (cimElement as CIMGroupHeader is { } cimGroupHeader)
                {
                    groupField = sourceData.Fields[currentIndex++];
                    groupField.Group = true;
                    groupField.SortOrder = 0;
                    groupField.SortInfo = FieldSortInfo.Ascending;

                    fieldList.Add(groupField);
                    // The footer paired with the generic group token among the section's direct
                    // elements is updated along with the header. Both get the field and have the
                    // token in their names replaced by the field name.
                    var groupSection = FindCIMGroupSections(sourceElement.Elements, "[group-field-value]").Item2;
                    if (groupSection != null)
                    {
                        groupSection.Field = groupField.Name;
                        groupSection.Name = groupSection.Name.Replace("[group-field-value]", groupField.Name);
                    }
                    cimGroupHeader.Field = groupField.Name;
                    cimGroupHeader.Name = cimGroupHeader.Name.Replace("[group-field-value]", groupField.Name);
                    hasGroup = true;
                }
                else if (cimElement as CIMGraphicElement is { } cimGraphic)
                {
                    object tokenString;
                    // check if element has attribute
                    if (cimGraphic.Graphic?.Attributes?.TryGetValue("ReportTemplateToken", out tokenString) == true)
                    {
                        if (tokenString is string)
                        {
                            var token = tokenString as string;
                            if (token == "[group-field-value]" && groupField != null)
                            {
                                currentField = groupField;
                            }
                            else
                            {
                                currentField = sourceData.Fields[currentIndex++];
                                fieldList.Add(currentField);
                            }

                            // The token is replaced in the picture URL or in the paragraph text,
                            // and then both template attributes are removed from the graphic.
                            var pic = cimGraphic.Graphic as CIMPictureGraphic;
                            if (pic != null)
                            {
                                pic.SourceURL = pic.SourceURL.Replace(token, currentField.Name);
                            }
                            else
                            {
                                var ptg = cimGraphic.Graphic as CIMParagraphTextGraphic;
                                if (ptg != null)
                                {
                                    ptg.Text = ptg.Text.Replace(token, currentField.Name);
                                }
                            }
                            //remove report token tag
                            cimGraphic.Graphic?.Attributes?.Remove("ReportTemplateToken");
                            cimGraphic.Graphic?.Attributes?.Remove("ReportTemplateTokenFieldIndex");

                            // The element field property for this graphic, in its nearest
                            // enclosing section, is pointed at the assigned field.
                            var (parentCIMSection, found) = FindContainerCIMReportSectionElement(sourceElement, cimGraphic);
                            if (parentCIMSection != null && parentCIMSection.ElementFieldProperties != null && parentCIMSection.ElementFieldProperties.Count() > 0)
                            {
                                var fieldProp = parentCIMSection.ElementFieldProperties.FirstOrDefault(f => f.Element == element.ElementName);
                                if (fieldProp != null)
                                {
                                    fieldProp.Field = currentField.Name;
                                }
                            }
                        }
                    }
                }
            }

            // Store fields
            dataSource.Fields = fieldList.ToArray();

            return hasGroup;
        }

        internal static List<string> AssignDrawOrderFieldNames(CIMElement[] elements, List<TemplateTokenFieldInfo> drawOrderElements, ReportsWizardSourceData sourceData, bool hasGroup)
        {
            // Remove elements and groups, rather than assinging them to fields that are invalid for the new data. 
            List<string> removeElements = new List<string>();

            // Field-name graphics get plain field names in the same order the value graphics got
            // their fields. Counting starts at 1 when a group header took field 0, so each name
            // lines up with its value. Graphics past the last field are returned for removal.
            if (drawOrderElements.Count == 0)
                return removeElements;

            int drawOrderIndxMax = sourceData.Fields?.Count ?? -1;
            if (drawOrderIndxMax < 0)
                return removeElements;

            int currentIndex = hasGroup ? 1 : 0;
            CIMReportField currentField = null;

            foreach (var element in drawOrderElements)
            {
                var cimElement = FindElement(elements, element.ElementName);
                if (cimElement == null)
                    continue;

                if (currentIndex >= drawOrderIndxMax)
                {
                    removeElements.Add(cimElement.Name);
                    continue;
                }
                else if (cimElement as CIMGraphicElement is { } cimGraphic)
                {
                    object tokenString;
                    // check if element has attribute
                    if (cimGraphic.Graphic?.Attributes?.TryGetValue("ReportTemplateToken", out tokenString) == true)
                    {
                        if (tokenString is string)
                        {
                            currentField = sourceData.Fields[currentIndex++];
                            var ptg = cimGraphic.Graphic as CIMParagraphTextGraphic;
                            if (ptg != null)
                            {
                                // The whole paragraph text becomes the field name, not just the
                                // token.
                                ptg.Text = currentField.Name;
                            }

                            //remove report token tag
                            cimGraphic.Graphic?.Attributes?.Remove("ReportTemplateToken");
                            cimGraphic.Graphic?.Attributes?.Remove("ReportTemplateTokenFieldIndex");
                        }
                    }
                }
            }

            return removeElements;
        }

        /// <summary>
        /// For each token entry, replaces its token in the named graphic's picture URL or paragraph
        /// text with the mapped field name and strips the template attributes. An entry with no
        /// field name is queued for removal, unless it is an explicit field-name token, whose
        /// paragraph text becomes the token string itself. Elements that are not graphics are
        /// ignored.
        /// </summary>
        private static List<string> UpdateElement(CIMElement[] elements, List<TemplateTokenFieldInfo> fieldElements)
        {
            // return elements to remove
            List<string> removeElements = new List<string>();

            foreach (var element in fieldElements)
            {
                var cimElement = FindElement(elements, element.ElementName);
                if (cimElement as CIMGraphicElement is { } cimGraphic)
                {
                    // if name is empty, skip addition
                    if (string.IsNullOrEmpty(element.FieldName) && element.TokenCategory != "field-name")
                    {
                        removeElements.Add(cimElement.Name);
                        continue;
                    }

                    var pic = cimGraphic.Graphic as CIMPictureGraphic;
                    if (pic != null)
                    {
                        pic.SourceURL = pic.SourceURL.Replace(element.TokenString, element.FieldName);
                    }
                    else
                    {
                        var ptg = cimGraphic.Graphic as CIMParagraphTextGraphic;
                        if (ptg != null)
                        {
                            if (element.FieldCategory == TemplateFieldCategory.Explicit && element.TokenCategory == "field-name")
                            {
                                ptg.Text = element.TokenString;
                            }
                            else
                            {
                                ptg.Text = ptg.Text.Replace(element.TokenString, element.FieldName);
                            }
                        }
                    }
                    cimGraphic.Graphic?.Attributes?.Remove("ReportTemplateToken");
                    cimGraphic.Graphic?.Attributes?.Remove("ReportTemplateTokenFieldIndex");
                }
            }
            return removeElements;
        }

        /// <summary>
        /// Walks the direct child sections of the given section. A group header or footer whose
        /// field appears in a mapped token takes that field name in its Field and Name. One that
        /// does not records the parent section and field for removal and keeps its field properties
        /// untouched. Element field properties keep map frame entries and non-index fields, rename
        /// index tokens that map, and drop index tokens that do not.
        /// </summary>
        private static Dictionary<string, string> UpdateSectionFieldProps(CIMReportSectionElement sectionElement, List<TemplateTokenFieldInfo> fieldMap)
        {
            // For group header and footer, if the group field tokens are also found in the field token list, replace these the group header and group footer field properties with the first field token from the field index token.
            // Otherwise if the group field tokens are not found, remove the group

            // remove group
            Dictionary <string, string> removeGroup = new Dictionary<string, string>(); // reportname, group field

            if (sectionElement == null || fieldMap == null || fieldMap.Count <= 0)
                return removeGroup;

            // The foreach casts each child to CIMReportSectionElement, so the section's direct
            // elements are expected to be section elements.
            foreach (CIMReportSectionElement element in sectionElement.Elements)
            {
                CIMGroupHeader cimGroupHeader = element as CIMGroupHeader;
                CIMGroupFooter cimGroupFooter = element as CIMGroupFooter;

                if (cimGroupHeader != null || cimGroupFooter != null)
                {
                    string groupField = cimGroupHeader != null ? cimGroupHeader.Field : cimGroupFooter.Field;
                    // Contains again: the group field must occur inside some token's text, and the
                    // first match supplies the name.
                    var item = fieldMap.Find(i => i.TokenString.Contains(groupField));
                    if (item != null && !string.IsNullOrEmpty(item.FieldName))
                    {
                        if (cimGroupHeader != null)
                        {
                            cimGroupHeader.Field = item.FieldName;
                            cimGroupHeader.Name = cimGroupHeader.Name.Replace(groupField, item.FieldName);
                        }
                        else
                        {
                            cimGroupFooter.Field = item.FieldName;
                            cimGroupFooter.Name = cimGroupFooter.Name.Replace(groupField, item.FieldName);
                        }
                    }
                    else
                    {
                        // Only the section name and its first unmapped group field are kept, and
                        // that pair is what the removal call after import receives.
                        if (!removeGroup.ContainsKey(sectionElement.Name))
                        {
                            removeGroup[sectionElement.Name] = groupField;
                        }
                        continue;
                    }
                }

                if (element.ElementFieldProperties != null && element.ElementFieldProperties.Count() > 0)
                {
                    List<CIMReportElementFieldProperties> newFieldProperties = new List<CIMReportElementFieldProperties>();

                    foreach (var fieldProp in element.ElementFieldProperties)
                    {
                        if (fieldProp as CIMReportMapFrameElementProperties != null) // Skip properties assigned to UpdateMapFrameElementProperties
                        {
                            newFieldProperties.Add(fieldProp);
                            continue;
                        }

                        var tuple = GetFieldTokenIndex(fieldProp.Field);

                        if (tuple.index == null)
                        {
                            // Anything not a field index token just set the section field property field and name
                            newFieldProperties.Add(fieldProp);
                        }
                        else
                        {
                            // Find the field token in the template to read out the field data or index
                            var item = fieldMap.Find(i => i.TokenString.Contains(fieldProp.Field));
                            // An index token with no mapped field is left out of the new array, so
                            // that property is discarded.
                            if (item != null && !string.IsNullOrEmpty(item.FieldName))
                            {
                                fieldProp.Field = item.FieldName;
                                newFieldProperties.Add(fieldProp);
                            }
                        }
                    }

                    element.ElementFieldProperties = newFieldProperties.ToArray();
                }
            }

            return removeGroup;
        }

        /// <summary>
        /// Keeps top-level report sections and supplemental pages whose names are not in the list,
        /// and prunes named elements at any depth inside each report section. Top-level elements of
        /// any other type are dropped.
        /// </summary>
        internal static void UpdateReportElements(CIMReport cimReport, List<string> removeElements)
        {
            if (cimReport == null || cimReport.Elements == null || cimReport.Elements.Count() <= 0)
                return;

            List<CIMElement> newElements = new List<CIMElement>();

            foreach (var element in cimReport.Elements)
            {
                if (removeElements.Contains(element.Name))
                    continue;

                var cimSection = element as CIMReportSection;
                if (cimSection != null)
                {
                    var sectionArray = RemoveElements(cimSection.Elements, removeElements);
                    if (sectionArray != null)
                        cimSection.Elements = sectionArray;

                    newElements.Add(element);
                }
                else
                {
                    var cimSupplementalPage = element as CIMReportLayoutPageSection;
                    if (cimSupplementalPage != null)
                    {
                        newElements.Add(cimSupplementalPage);
                    }
                }
            }

            cimReport.Elements = newElements.ToArray();
        }

        /// <summary>
        /// Returns a new array without the named elements, recursing into groups, which are pruned
        /// in place; removing a group removes its whole subtree. A null or empty array returns
        /// null, so callers keep the existing array instead of replacing it.
        /// </summary>
        internal static CIMElement[] RemoveElements(CIMElement[] elements, List<string> removeElements)
        {
            if (elements == null || elements.Count() <= 0)
                return null;

            List<CIMElement> newElements = new List<CIMElement>();
            foreach (var element in elements)
            {
                if (removeElements.Contains(element.Name))
                    continue;

                var container = element as CIMGroupElement;
                if (container != null)
                {
                    var sectionArray = RemoveElements(container.Elements, removeElements);
                    if (sectionArray != null)
                        container.Elements = sectionArray;

                    newElements.Add(container);
                }
                else
                {
                    newElements.Add(element);
                }
            }

            return newElements.ToArray();
        }

        /// <summary>
        /// Replaces "[relate-name]" in the section name with the relate name, then renames children
        /// whose text before the first colon contains "[related-report-name". With name
        /// "[relate-name]" and relate "Owners", a child named "[related-report-name]: Details"
        /// becomes "Owners: Details". Without that token in its name, the section's own name is
        /// used.
        /// </summary>
        internal static void UpdateRelatedReportSectionNames(CIMRelatedReportSection relatedReport)
        {
            if (relatedReport == null || relatedReport.Elements == null)
                return;

            // Replace the "[relate-name]" token in the section name with the relate name.
            var hasRelateNameToken = relatedReport.Name.Contains("[relate-name]");
            relatedReport.Name = relatedReport.Name.Replace("[relate-name]", relatedReport.RelateName);
            var reportName = hasRelateNameToken ? relatedReport.RelateName : relatedReport.Name;

            foreach (var element in relatedReport.Elements)
            {
                if (string.IsNullOrEmpty(element.Name)) 
                    continue;

                var nameArray = element.Name.Split(":");
                if (nameArray.Length != 0 && nameArray[0].Contains("[related-report-name"))
                {
                    element.Name = element.Name.Replace(nameArray[0], reportName);
                }
            }
       }


        /// <summary>
        /// Returns the field names of a map member or a data connection, leaving out geometry, blob
        /// and raster fields. Any other object, or no descriptions, gives an empty array.
        /// </summary>
        internal static async Task<string[]> GetTableFieldNames(object table)
        {
            var fieldNames = new List<string>();
            FieldDescription[] fieldDescriptions = null;
            var mapMember = table as MapMember;
            if (mapMember != null)
            {
                 fieldDescriptions = await FieldUtilities.GetFieldDescriptionsAsync(mapMember, true);
            }
            else
            {
                var dataConn = table as CIMDataConnection;
                if (dataConn != null)
                {
                     fieldDescriptions = await FieldUtilities.GetFieldDescriptionsAsync(dataConn);
                }
            }
            if (fieldDescriptions != null)
            foreach (var fd in fieldDescriptions)
            {
                if (fd != null && fd.Type != FieldType.Geometry && fd.Type != FieldType.Blob && fd.Type != FieldType.Raster)
                {
                    fieldNames.Add(fd.Name);
                }
            }

            return fieldNames.ToArray();
        }
    }
}
