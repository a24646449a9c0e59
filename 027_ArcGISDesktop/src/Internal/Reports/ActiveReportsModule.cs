/*
 * Changes report settings as undoable operations: one applies a new set of report expressions to a
 * report section, the other changes column settings on a report element. Both capture the values
 * needed for undo on their first run and keep them for redo. They then push the change through
 * ReportsModule.ReportService on the worker thread. The expression operation also carries renamed
 * expression names into dynamic text elements, into the field properties of their sections and
 * into the active data source's field list. That element change goes through the
 * UpdateElementsOperation base, with DoInternal and UndoInternal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Reports.Events;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Reports
{
    #region SetReportExpressionsOperation
    /// <summary>
    /// Operation class to change report expressions.
    /// </summary>
    internal class SetReportExpressionsOperation : ArcGIS.Desktop.Internal.Layouts.Operations.UpdateElementsOperation
    {
        #region Fields
        /// <summary>
        /// Report being edited, and the name of the section (ReportSection or ReportRelateSection)
        /// whose expressions are replaced.
        /// </summary>
        protected Report _report;
        protected string _reportSectionName;

        // These are the desired values
        protected CIMExpressionInfo[] _newExpressions;
        /// <summary>
        /// Serialized form of _newExpressions, filled by Initialize and sent to the report service
        /// on do and redo.
        /// </summary>
        protected string _newExpressionsXml = string.Empty;

        // These are state initialization that can't be part of the constructor
        protected string _oldExpressionsXml;
        /// <summary>
        /// Parallel arrays: entry i of the original names is renamed to entry i of the renamed
        /// names, so the original array must be at least as long as the renamed one.
        /// </summary>
        protected string[] _originalExpressionNames;
        protected string[] _renamedExpressionNames;

        /// <summary>
        /// Names and CIM definitions of the text elements whose text was rewritten, kept in
        /// matching order; they feed InternalConstruct and InitializeFieldChanges.
        /// </summary>
        protected string[] _updatedElementNames;
        protected CIMElement[] _updatedCIMElements;

        /// <summary>
        /// True only when at least one element's text was rewritten; it gates the element update
        /// and the field-setting changes on do and undo.
        /// </summary>
        protected bool _updateElements;

        /// <summary>
        /// Serialized field settings after and before the rename, applied on do and undo
        /// respectively; both stay null when no element changed.
        /// </summary>
        private ReportFieldChanges _newFieldChanges;
        private ReportFieldChanges _oldFieldChanges;

        protected int _projectId;
        /// <summary>
        /// Set on the first Initialize so that redo reuses the captured state instead of capturing
        /// it again from the already changed report.
        /// </summary>
        protected bool _initialized;

        #endregion
        #region Constructors

        /// <summary>
        /// The three sequences are copied into arrays right away, so the operation does not depend
        /// on later changes to the caller's collections.
        /// </summary>
        public SetReportExpressionsOperation(int projectID, Report report, string reportSectionName, IEnumerable<CIMExpressionInfo> newExpressions, IEnumerable<string> originalExpressionNames, IEnumerable<string> renamedExpressionNames)
            : base(report?.Layout)
        {
            _report = report;
            _reportSectionName = reportSectionName;
            _initialized = false;

            _newExpressions = newExpressions.ToArray();
            _originalExpressionNames = originalExpressionNames.ToArray();
            _renamedExpressionNames = renamedExpressionNames.ToArray();
            _projectId = projectID;
        }

        #endregion

        #region Contract Operation Overrides

        /// <summary>
        /// The operation name
        /// </summary>
        public override string Name
        {
            get { return string.Format(LocalResources.ReportRes.OperationSetReportExpressions); }
        }

        /// <summary>
        /// The operation category
        /// </summary>
        public override string Category
        {
            get { return LocalResources.ReportRes.OperationsCategoryReport; }
        }

        /// <summary>
        /// The async path queues the work on the worker thread; the synchronous Do runs InternalDo
        /// on the calling thread, which must already be that thread.
        /// </summary>
        protected override Task DoAsync()
        {
            return QueuedTask.Run(() => { return InternalDo(); });
        }

        protected override bool Do()
        {
            return InternalDo();
        }

        /// <summary>
        /// Redo runs the same path as Do; because Initialize runs only once, redo reapplies the
        /// values captured on the first run.
        /// </summary>
        protected override Task RedoAsync()
        {
            return DoAsync();
        }

        protected override Task UndoAsync()
        {
            return QueuedTask.Run(() => { return InternalUndo(); });
        }
        #endregion

        #region Core Algorithm and Helpers
        /// <summary>
        /// Captures the serialized new and old expressions, rewrites element text for the renames
        /// and, when any text changed, hands the changed elements to the base and builds the
        /// field-setting changes.
        /// </summary>
        private void Initialize()
        {
            // Delay-initialization of the state info.
            // This shouldn't happen on the UI thread
            if (!_initialized)
            {
                _initialized = true;
                _newExpressionsXml = XmlUtil.SerializeCartoXObject(_newExpressions);
                if (!_report.IsTemplate && _report.FindElement(_reportSectionName) is ReportSectionElement reportSection)
                {
                    CIMExpressionInfo[] oldInfos = null;
                    switch (reportSection)
                    {
                        case ReportSection section:
                            oldInfos = section.GetCIMExpressionInfos().ToArray();
                            break;
                        case ReportRelateSection relateSection:
                            oldInfos = relateSection.GetCIMExpressionInfos().ToArray();
                            break;
                    }

                    _oldExpressionsXml = XmlUtil.SerializeCartoXObject(oldInfos);
                }

                (_updatedElementNames, _updatedCIMElements) = UpdateElements(_originalExpressionNames.ToList(), _renamedExpressionNames.ToList());
                _updateElements = _updatedElementNames.Length == 0 ? false : true;
                if (_updateElements)
                {
                    InternalConstruct(_report?.Layout, _updatedElementNames, _updatedCIMElements);
                    InitializeFieldChanges();
                }
            }
        }

        /// <summary>
        /// Order matters: the expressions are set first, then the base writes the renamed element
        /// text, then the field settings are applied. Any exception is passed to the blind catch
        /// handler and reported as false.
        /// </summary>
        private bool InternalDo()
        {
            Interop.ThrowOnWrongThread();

            try
            {
                // Update CIMReportElementFieldProperties if the field name has changed.
                Initialize();
                ReportsModule.ReportService.SetReportExpressions(_projectId, _report.URI, _newExpressionsXml, _reportSectionName);
                if (_updateElements)
                {
                    DoInternal();
                    _newFieldChanges?.ApplyChanges(_report.Layout.ProjectID, _report.URI);
                }
                return true;
            }
            catch (Exception e)
            {
                ReportUtilities.BlindCatchHandler(e);
            }

            return false;
        }
        /// <summary>
        /// Restores the old expressions, then the element text, then the old field settings,
        /// mirroring InternalDo; failures are handled the same way.
        /// </summary>
        private bool InternalUndo()
        {
            Interop.ThrowOnWrongThread();

            try
            {
                ReportsModule.ReportService.SetReportExpressions(_projectId, _report.URI, _oldExpressionsXml, _reportSectionName);
                if (_updateElements)
                {
                    UndoInternal();
                    _oldFieldChanges?.ApplyChanges(_report.Layout.ProjectID, _report.URI);
                }
                return true;
            }
            catch (Exception e)
            {
                ReportUtilities.BlindCatchHandler(e);
            }
            return false;
        }

        #endregion

        #region Internal overrides

        /// <summary>
        /// Rewrites the dynamic "report" text of graphic elements in the child sections of the
        /// target section, skipping relate sections. It returns the elements changed. Each element
        /// is recorded once, so a later rename pair is skipped for an element already changed by an
        /// earlier one. With renames A→B and C→D and text containing both, only A becomes B.
        /// </summary>
        internal (string[] elementNames, CIMElement[] cimElements) UpdateElements(List<string> originalExpressionNames, List<string> renamedExpressionNames)
        {
            List<string> elementNames = new List<string>();
            List<CIMElement> cimElements = new List<CIMElement>();

            // Nothing is changed when the section is missing or there are no renames; both
            // returned arrays are then empty.
            if (_report.FindElement(_reportSectionName) is ReportSectionElement section && renamedExpressionNames?.Count > 0)
            {
                for (int index = 0; index < renamedExpressionNames.Count; ++index)
                {
                    foreach (var childElement in section.Elements.Cast<ReportSectionElement>())
                    {
                        if (childElement != null && !(childElement is ReportRelateSection))
                        {
                            foreach (GraphicElement element in childElement.GetFlattenedElements()?.OfType<GraphicElement>()
                                     .Where(e => e.IsDynamicText("report")))
                            {
                                string source = element.CIMElement.GetValue<string>("Graphic.Text");
                                // Matching uses plain substring search, so an original name "Sum"
                                // also matches inside "SumTotal", and every occurrence in the text
                                // is replaced.
                                if (source.Contains(originalExpressionNames[index]) && !elementNames.Contains(element.Name))
                                {
                                    source = source.Replace(originalExpressionNames[index], renamedExpressionNames[index]);
                                    element.CIMElement.SetValue<string>("Graphic.Text", source);

                                    elementNames.Add(element.Name);
                                    cimElements.Add(element.CIMElement);
                                }
                            }
                        }
                    }
                }
            }
            return (elementNames.ToArray(), cimElements.ToArray());
        }
        /// <summary>
        /// Builds before/after snapshots of the field properties of each section that holds a
        /// changed element, and of the active data source's field list when new fields must be
        /// added.
        /// </summary>
        private void InitializeFieldChanges()
        {
            _newFieldChanges = new ReportFieldChanges();
            _oldFieldChanges = new ReportFieldChanges();

            Dictionary<string, List<CIMReportElementFieldProperties>> originalFieldSettings = new Dictionary<string, List<CIMReportElementFieldProperties>>();
            Dictionary<string, List<CIMReportElementFieldProperties>> fieldSettings = new Dictionary<string, List<CIMReportElementFieldProperties>>();

            // Update any CIMReportElementFieldProperties that reference elements that have an expression rename.
            for (int index = 0; index < _updatedElementNames.Length; ++index)
            {
                ReportSectionElement sectionElement = _report.FindContainerReportSectionElement(_updatedElementNames[index]);
                if (sectionElement != null)
                {
                    List<CIMReportElementFieldProperties> sectionFieldSettings = null;

                    // Each section's field properties are read once; a cloned copy keeps the
                    // original values, while the live list is edited and later serialized as the
                    // new state.
                    if (!fieldSettings.TryGetValue(sectionElement.Name, out sectionFieldSettings))
                    {
                        sectionFieldSettings = sectionElement.GetCIMReportElementFieldProperties();
                        originalFieldSettings[sectionElement.Name] = sectionFieldSettings.Select(item => item.Clone()).ToList();
                        fieldSettings[sectionElement.Name] = sectionFieldSettings;
                    }

                    string text = _updatedCIMElements[index].GetValue<string>("Graphic.Text");

                    // A field property is renamed only if it belongs to the changed element, names
                    // the original expression, and the element's new text contains the renamed
                    // name; the first matching pair wins.
                    foreach (CIMReportElementFieldProperties cfp in sectionFieldSettings.Where(cfp => cfp.Element == _updatedElementNames[index]))
                    {
                        for (int renameIndex = 0; renameIndex < _originalExpressionNames.Length; ++renameIndex)
                        {
                            if (text.Contains(_renamedExpressionNames[renameIndex]) && cfp.Field == _originalExpressionNames[renameIndex])
                            {
                                cfp.Field = _renamedExpressionNames[renameIndex];
                                break;
                            }
                        }
                    }
                }
            }

            // Save off the original and the changed field settings.
            foreach (KeyValuePair<string, List<CIMReportElementFieldProperties>> pair in originalFieldSettings)
            {
                _oldFieldChanges.AddSectionChange(pair.Key, XmlUtil.SerializeCartoXObject(pair.Value.ToArray()));
                _newFieldChanges.AddSectionChange(pair.Key, XmlUtil.SerializeCartoXObject(fieldSettings[pair.Key].ToArray()));
            }

            // A missing data source or field list gives an empty list; newFields is a cloned copy,
            // so oldFields keeps the original state for undo.
            List<CIMReportField> oldFields = _report.ActiveSectionDataSource?.Fields?.ToList() ?? new List<CIMReportField>();
            List<CIMReportField> newFields = oldFields?.Select(item => item.Clone()).ToList();
            bool hasAdds = false;
            List<FieldDescription> activeFields = null;

            // Iterate over each sectionElement's field settings to test if a new field needs to be added to the activeDataSourceSection's field settings.
            foreach (KeyValuePair<string, List<CIMReportElementFieldProperties>> pair in fieldSettings)
            {
                foreach (CIMReportElementFieldProperties property in pair.Value)
                {
                    // Fields added in earlier iterations are found here too, so a field referenced
                    // by several properties is added only once.
                    if (newFields.Find(f => f.Name == property.Field) == null)
                    {
                        // Field descriptions of the report are fetched lazily, at most once, and
                        // only when some referenced field is missing.
                        if (activeFields == null)
                        {
                            activeFields = _report.GetFieldDescriptions()?.ToList();
                        }

                        // If the field does not exist on the active data source, but it exists on the actual field settings of the element, add it.
                        if ((activeFields?.FirstOrDefault(fd => fd.Name == property.Field)) != null)
                        {
                            hasAdds = true;
                            // A real data field is appended as visible, with its order set to the
                            // current count; for example, with 3 fields it gets order 3.
                            newFields.Add(new CIMReportField() { Name = property.Field, IsVisible = true, FieldOrder = newFields.Count });
                        }
                        // Add the expression to the field list and set it's visibility to false, but only if it is currently missing from the section elements field properties.
                        else if (property.Field?.Contains("expression/") == true)
                        {
                            hasAdds = true;
                            newFields.Add(new CIMReportField() { Name = property.Field, IsVisible = false, FieldOrder = 0 });
                        }
                    }
                }
            }

            // The data source field lists are recorded only when something was added, so a plain
            // rename leaves them untouched.
            if (hasAdds == true)
            {
                ReportSectionElement sectionElement = _report.ActiveDataSourceSection;
                _newFieldChanges.AddReportSectionChange(sectionElement.Name, XmlUtil.SerializeCartoXObject(newFields.ToArray()));
                _oldFieldChanges.AddReportSectionChange(sectionElement.Name, XmlUtil.SerializeCartoXObject(oldFields.ToArray()));
            }
        }

        #endregion
    }
    #endregion
}

namespace ArcGIS.Desktop.Internal.Reports
{
    /// <summary>
    /// Layout operation to set ColumnNum, Spacing, and Direction
    /// </summary>
    internal class ReportChangeColumnSettingsOperation : Operation
    {
        /// <summary>
        /// Report found from the layout, and the name of the report element whose column settings
        /// change.
        /// </summary>
        private Report _report;
        private Layout _layout;
        private string _elementName;
        private bool _initialized;
        /// <summary>
        /// True only after Initialize found the element with a CIMReportDetails or CIMGroupHeader
        /// definition; it stays false if the element is not found.
        /// </summary>
        private bool _valid;

        /// <summary>
        /// New and old values for column count, gap, direction and honor-columns. Only the values
        /// that belong to the element's type are read back in Initialize; the rest keep their
        /// defaults.
        /// </summary>
        private int _newColumnNum;
        private int _oldColumnNum;

        private double _newSpacing;
        private double _oldSpacing;

        private ColumnDirection _newDirection;
        private ColumnDirection _oldDirection;

        private bool _newHonorColumns;
        private bool _oldHonorColumns;

        /// <summary>
        /// The report is looked up from the layout at construction; the old values are read later,
        /// on the worker thread.
        /// </summary>
        public ReportChangeColumnSettingsOperation(Layout layout, string elementName, int newColumnNum, double spacing, ColumnDirection direction, bool honorColumns)
        {
            _report = layout.FindReport();
            _layout = layout;

            _elementName = elementName;
            _newColumnNum = newColumnNum;
            _newSpacing = spacing;
            _newDirection = direction;
            _newHonorColumns = honorColumns;
        }

        /// <summary>
        /// Runs once and records the element's current settings for undo; a details element gives
        /// the column count, gap and direction, a group header gives the honor-columns flag.
        /// Exceptions are ignored, which leaves _valid as it was.
        /// </summary>
        private void Initialize()
        {
            try
            {
                if (!_initialized)
                {
                    _initialized = true;
                    if (((IElementContainer)_layout).FindElement(_elementName, true) is Element element)
                    {
                        if (element.CIMElement is CIMReportDetails details)
                        {
                            _oldColumnNum = details.Columns;
                            _oldSpacing = details.ColumnGap;
                            _oldDirection = details.ColumnDirection;
                            _valid = true;
                        }
                        else if (element.CIMElement is CIMGroupHeader groupHeader)
                        {
                            _oldHonorColumns = groupHeader.HonorColumns;
                            _valid = true;
                        }
                        else
                        {
                            _valid = false;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The operation name
        /// </summary>
        public override string Name
        {
            // The element name fills the placeholder in the localized operation name.
            get { return string.Format(LocalResources.ReportRes.OperationUpdateColumnSettings, _elementName); }
        }

        /// <summary>
        /// The operation category
        /// </summary>
        public override string Category
        {
            get { return LocalResources.ReportRes.OperationsCategoryReport; }
        }

        protected override Task DoAsync()
        {
            return QueuedTask.Run(InternalDo);
        }

        protected override bool Do()
        {
            return InternalDo();
        }

        protected override Task RedoAsync()
        {
            return DoAsync();
        }

        protected override Task UndoAsync()
        {
            return QueuedTask.Run(InternalUndo);
        }

        /// <summary>
        /// Fails without calling the service when Initialize could not read the element. Otherwise
        /// it sends all four new values at once and then tells listeners about the change.
        /// </summary>
        private bool InternalDo()
        {
            Interop.ThrowOnWrongThread();

            Initialize();
            if(!_valid)
            {
                return false;
            }

            try
            {
                ReportsModule.ReportService.SetReportColumns(_report.Layout.ProjectID, _report.URI, _elementName, _newColumnNum, _newSpacing, _newDirection, _newHonorColumns);

                // The change event is published only when the element is a report section, after
                // the service call, so listeners see the updated settings.
                if (((IElementContainer)_layout).FindElement(_elementName, true) is ReportSectionElement sectionElement)
                {
                    ReportSectionChangedEvent.Publish(new ReportSectionChangedEventArgs(_report, sectionElement, _elementName, ReportEventHint.ColumnSettingsChanged));
                }
            }
            catch (Exception e)
            {
                ReportUtilities.BlindCatchHandler(e);
                return false;
            }

            // Returns false when the service call threw; the exception is handled and not
            // rethrown.
            return true;
        }
        /// <summary>
        /// Sends the captured old values back through the same service call and publishes the same
        /// event hint; exceptions are handled and not rethrown.
        /// </summary>
        internal void InternalUndo()
        {
            try
            {
                ReportsModule.ReportService.SetReportColumns(_report.Layout.ProjectID, _report.URI, _elementName, _oldColumnNum, _oldSpacing, _oldDirection, _oldHonorColumns);
                
                if (((IElementContainer)_layout).FindElement(_elementName, true) is ReportSectionElement sectionElement)
                {
                    ReportSectionChangedEvent.Publish(new ReportSectionChangedEventArgs(_report, sectionElement, _elementName, ReportEventHint.ColumnSettingsChanged));
                }
            }
            catch (Exception e)
            {
                ReportUtilities.BlindCatchHandler(e);
            }
        }
    }
}
