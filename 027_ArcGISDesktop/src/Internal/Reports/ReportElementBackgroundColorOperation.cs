/*
 * Changes the background color of one named report section element on a layout as an undoable
 * operation. When the element is a report details section, it also changes the first row
 * background color. Initialize, run once from the first InternalDo, records the element's existing
 * colors from the live layout element. InternalDo and InternalUndo each fetch the element's
 * serialized definition from the element service, set the new or recorded colors, and write it
 * back. Do, DoAsync and RedoAsync all go through InternalDo and UndoAsync through InternalUndo, so
 * undo depends on an earlier Do having captured the old colors.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Reports
{
    /// <summary>
    /// Undoable operation for setting element background color.
    /// </summary>
    class ReportElementBackgroundColorOperation : Operation
    {
        private ArcGIS.Desktop.Reports.Report _report;
        private ArcGIS.Desktop.Layouts.Layout _layout;
        private string _elementName;
        /// <summary>
        /// Makes Initialize capture the old colors only once, so they stay the colors from before
        /// the first change even when redo runs InternalDo again.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Becomes true only when Initialize finishes without an exception; Do returns it and
        /// InternalDo does nothing while it is false.
        /// </summary>
        private bool _valid;
        private CIMColor _newColor;
        private CIMColor _oldColor;
        /// <summary>
        /// The alternate color is the first entry of a details section's RowBackgroundColors; null
        /// means no alternate row coloring, which InternalDo and InternalUndo turn into a null
        /// array.
        /// </summary>
        private CIMColor _newAltColor = null;
        private CIMColor _oldAltColor = null;

        /// <summary>
        /// Only stores the arguments and looks up the owning report, leaving the reading of current
        /// colors to Initialize; a null newAltColor means the row background colors are cleared
        /// when the operation runs.
        /// </summary>
        public ReportElementBackgroundColorOperation(ArcGIS.Desktop.Layouts.Layout layout, string elementName, CIMColor newColor, CIMColor newAltColor)
        {
            this._report = layout.FindReport();
            this._layout = layout;
            this._elementName = elementName;
            this._newColor = newColor;
            this._newAltColor = newAltColor;
        }

        /// <summary>
        /// Lazy Initialization (work that takes any time should not go in the constructor so it can be very fast to construct).
        /// </summary>
        private void Initialize()
        {
            try
            {
                if (this._initialized)
                {
                    return;
                }
                // Set before the lookup, so a failure part way through is not retried on the next
                // call and _valid then stays false for good.
                this._initialized = true;

                // cim color approach to identify starting colors
                ArcGIS.Desktop.Layouts.Element element = ((IElementContainer)this._layout).FindElement(_elementName, true) as ArcGIS.Desktop.Layouts.Element;
                // If the element is missing or is not a report section element, both old colors
                // stay null while _valid still becomes true.
                if (element != null)
                {
                    CIMReportSectionElement rse = element.CIMElement as CIMReportSectionElement;
                    if (rse != null)
                    {
                        // If any object along this chain is null, the resulting exception lands in
                        // the catch below and the operation stays invalid.
                        this._oldColor = rse.GraphicFrame.BackgroundSymbol.Symbol.GetColor();
                        CIMReportDetails rds = rse as CIMReportDetails;
                        if(rds != null)
                        {
                            // Only the first row color is recorded: RowBackgroundColors [A, B]
                            // gives _oldAltColor A, and a null or empty array leaves it null.
                            if (rds.RowBackgroundColors != null && rds.RowBackgroundColors.Count() > 0)
                            {
                                this._oldAltColor = rds.RowBackgroundColors[0];
                            }
                        }
                    }
                }

                this._valid = true;
            }
            catch (Exception e)
            {
                // Proceed without giving up!
                ReportUtilities.BlindCatchHandler(e);
                return;
            }
        }

        public override string Name
        {
            get
            {
                return string.Format(LocalResources.ReportRes.OperationSetElementBackgroundColor, this._elementName);
            }
        }

        public override string Category
        {
            get
            {
                return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Operations_ElementCategory;
            }
        }

        protected override System.Threading.Tasks.Task DoAsync()
        {
            return LayoutUtil.MakeBasicServiceCall(() =>
            {
                this.InternalDo();
            }, Progressor.None);
        }

        protected override bool Do()
        {
            this.InternalDo();
            return this._valid;
        }

        internal void InternalDo()
        {
            // Throws unless called on the required thread; DoAsync reaches here through
            // MakeBasicServiceCall, while callers of Do must already be on that thread.
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            try
            {
                // Runs before anything is changed, so the recorded old colors are the pre-change
                // ones.
                Initialize();
                if (!this._valid)
                {
                    return;
                }
                else
                {
                    string[] names = new string[] { _elementName };
                    // The edit is made on the element's complete serialized definition from the
                    // element service, not on the live element found in Initialize; the same
                    // one-name array is reused for the update.
                    ArcGIS.Desktop.Internal.DesktopService.ICIMPayload[] cimPayloads = LayoutsModule.ElementService.QueryElements(ArcGIS.Desktop.Core.Project.Current.GetID(), _layout.URI, names, ServiceContracts.SerializationFlags.complete);
                    if (cimPayloads == null || !cimPayloads.Any())
                    {
                        return;
                    }
                    CIMElement[] cimElements = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(cimPayloads);
                    CIMReportSectionElement rse = cimElements?.FirstOrDefault() as CIMReportSectionElement;
                    if (rse == null)
                    {
                        return;
                    }

                    // actual operation...
                    rse.GraphicFrame.BackgroundSymbol.Symbol.SetColor(this._newColor);
                    CIMReportDetails rds = rse as CIMReportDetails;
                    if (rds != null)
                    {
                        // Three cases for the row colors: a null new alternate color clears the
                        // array, an existing non-empty array gets only its first entry replaced
                        // ([A, B] with C becomes [C, B]), and a null or empty array becomes the
                        // one-entry array [C].
                        if (this._newAltColor == (CIMColor)null)
                        {
                            rds.RowBackgroundColors = null;
                        }else if (rds.RowBackgroundColors != null && rds.RowBackgroundColors.Count() > 0)
                        {
                            rds.RowBackgroundColors[0] = this._newAltColor;
                        }
                        else
                        {
                            System.Collections.Generic.List<CIMColor> backgrounds = new System.Collections.Generic.List<CIMColor> { this._newAltColor };
                            rds.RowBackgroundColors = backgrounds.ToArray();
                        }
                    }
                    // Serializes the edited definition and hands it to UpdateElements for the same
                    // element name.
                    LayoutsModule.ElementService.UpdateElements(ArcGIS.Desktop.Core.Project.Current.GetID(), _layout.URI, names, new ArcGIS.Desktop.Internal.DesktopService.ICIMPayload[] { LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(rse, ArcGIS.Desktop.Internal.DesktopService.CIMPayloadFormat.Value) }, 0.0, true);
                }
            }
            catch (Exception e)
            {
                // Failures go to the shared handler and are not rethrown, so Do still returns
                // _valid.
                ReportUtilities.BlindCatchHandler(e);
            }

        }

        /// <summary>
        /// Redo repeats the forward change; Initialize does not re-read colors because _initialized
        /// is already set.
        /// </summary>
        protected override System.Threading.Tasks.Task RedoAsync()
        {
            return this.DoAsync();
        }

        protected override System.Threading.Tasks.Task UndoAsync()
        {
            return LayoutUtil.MakeBasicServiceCall(() =>
            {
                this.InternalUndo();
            }, Progressor.None);
        }

        /// <summary>
        /// Mirrors InternalDo with the colors recorded by Initialize; for example, if the details
        /// section had no row colors then, _oldAltColor is null and undo sets RowBackgroundColors
        /// back to null.
        /// </summary>
        internal void InternalUndo()
        {
            try
            {
                string[] names = new string[] { _elementName };
                ArcGIS.Desktop.Internal.DesktopService.ICIMPayload[] cimPayloads = LayoutsModule.ElementService.QueryElements(ArcGIS.Desktop.Core.Project.Current.GetID(), _layout.URI, names, ServiceContracts.SerializationFlags.complete);
                if (cimPayloads == null || !cimPayloads.Any())
                {
                    return;
                }
                CIMElement[] cimElements = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(cimPayloads);
                CIMReportSectionElement rse = cimElements?.FirstOrDefault() as CIMReportSectionElement;
                // Restores the background color recorded by Initialize.
                rse.GraphicFrame.BackgroundSymbol.Symbol.SetColor(this._oldColor);
                CIMReportDetails rds = rse as CIMReportDetails;
                if (rds != null)
                {
                    if (this._oldAltColor == (CIMColor)null)
                    {
                        rds.RowBackgroundColors = null;
                    }
                    else if (rds.RowBackgroundColors != null && rds.RowBackgroundColors.Count() > 0)
                    {
                        rds.RowBackgroundColors[0] = this._oldAltColor;
                    }
                    else
                    {
                        // should not be here...
                        System.Collections.Generic.List<CIMColor> backgrounds = new System.Collections.Generic.List<CIMColor> { this._oldAltColor };
                        rds.RowBackgroundColors = backgrounds.ToArray();
                    }
                }
                LayoutsModule.ElementService.UpdateElements(ArcGIS.Desktop.Core.Project.Current.GetID(), _layout.URI, names, new ArcGIS.Desktop.Internal.DesktopService.ICIMPayload[] { LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(rse, ArcGIS.Desktop.Internal.DesktopService.CIMPayloadFormat.Value) }, 0.0, true);
                }
            catch (Exception e)
            {
                ReportUtilities.BlindCatchHandler(e);
            }
        }
    }
}
