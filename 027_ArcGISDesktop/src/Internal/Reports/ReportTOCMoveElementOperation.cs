/*
 * Moves one or more named layout elements to new consecutive z-order positions, optionally into
 * another group, as an undoable operation for a report's table of contents. Initialize, run once
 * from the first InternalDo, records each element's current index within its parent and its parent
 * group, then sorts the names by that index. When the move crosses from one report section to
 * another, it also computes new placements with GetMoveToPlacement. InternalDo applies the new
 * z-orders and placements through the element service, and InternalUndo reapplies the recorded
 * ones. Undo changes nothing unless an earlier Do ran Initialize successfully.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Reports
{
    /// <summary>
    /// Undoable operation for setting element z-order.
    /// </summary>
    class ReportTOCMoveElementOperation : Operation
    {
        private ArcGIS.Desktop.Reports.Report _report;
        private ArcGIS.Desktop.Layouts.Layout _layout;
        /// <summary>
        /// Holds the caller's names until Initialize, then a new array of the same names sorted by
        /// old index; _oldZOrders, _oldPlacements and _placements are indexed in step with it.
        /// </summary>
        private string[] _elementNames;
        private string _groupElementName = string.Empty;
        private int[] _oldZOrders;
        /// <summary>
        /// Stays empty when the moved elements' parent is not a group element, and undo then passes
        /// that empty name to SetElementZOrder.
        /// </summary>
        private string _oldGroupElementName = string.Empty;
        /// <summary>
        /// These placement arrays stay null unless the move goes between two different report
        /// sections; whether they are set decides whether Do and Undo apply placements.
        /// </summary>
        private ServiceContracts.Placement[] _oldPlacements;
        private ServiceContracts.Placement[] _placements;
        /// <summary>
        /// First target z-order position; the moved elements take this and the following positions.
        /// </summary>
        private int _zOrder;
        private bool _initialized;
        private bool _valid;

        /// <summary>
        /// Only stores the arguments and looks up the report; all service queries wait for
        /// Initialize.
        /// </summary>
        public ReportTOCMoveElementOperation(ArcGIS.Desktop.Layouts.Layout layout, string[] elementNames, string groupElementName, int zOrder)
        {
            this._report = layout.FindReport();
            this._layout = layout;
            this._groupElementName = groupElementName;
            this._zOrder = zOrder;
            this._elementNames = elementNames;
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
                // Marked before the work, so an exception during it leaves the operation
                // permanently invalid instead of being retried.
                this._initialized = true;

                // Copies the caller's names so the sorted result can go into a fresh _elementNames
                // array without altering the caller's array.
                List<string> tocElementNames = new List<string>(_elementNames);
                this._elementNames = new string[tocElementNames.Count];
                this._oldZOrders = new int[_elementNames.Length];
                IElementContainer container = _layout;
                string found_oldGroupElementName = null;
                for (int i = 0; i < tocElementNames.Count; i++)
                {
                    ArcGIS.Desktop.Layouts.Element element = container.FindElement(tocElementNames[i], true) as ArcGIS.Desktop.Layouts.Element;
                    if (element != null)
                    {
                        // The old z-order is the element's index among its parent's children; a
                        // name that is not found keeps the default 0.
                        _oldZOrders[i] = Array.IndexOf(element.Parent.GetElements().ToArray(), (IElement)element);
                        if (element.Parent is ArcGIS.Desktop.Layouts.GroupElement)
                        {
                            found_oldGroupElementName = (element.Parent as ArcGIS.Desktop.Layouts.GroupElement).Name;
                            // All moved elements that sit in a group must share the same group; a
                            // mismatch throws, and the bare catch turns that into an invalid
                            // operation.
                            if (!string.IsNullOrEmpty(this._oldGroupElementName) && this._oldGroupElementName != found_oldGroupElementName)
                            {
                                throw new System.ArgumentException("Reordered elements must come from the same level of the TOC tree.");
                            }
                            this._oldGroupElementName = found_oldGroupElementName;
                        }
                    }
                }

                ServiceContracts.Placement? sectionContainerPlacement = null;
                ServiceContracts.Placement? newSectionContainerPlacement = null;
                // Placement work happens only when the old and target group names are both set and
                // differ, and then only when the two groups belong to different report sections; a
                // move between groups of one section keeps the placements null.
                if (!string.IsNullOrEmpty(this._oldGroupElementName) && !string.IsNullOrEmpty(this._groupElementName) && this._oldGroupElementName != this._groupElementName)
                {
                    // We need to move element(s) from one container to another,
                    ArcGIS.Desktop.Reports.ReportSectionElement newSectionElement = ArcGIS.Desktop.Reports.ReportSectionElement.FindContainerReportSectionElement(container.FindElement(this._groupElementName, true) as ArcGIS.Desktop.Layouts.Element);
                    if (newSectionElement != null)
                    {
                        ArcGIS.Desktop.Reports.ReportSectionElement oldSectionElement = ArcGIS.Desktop.Reports.ReportSectionElement.FindContainerReportSectionElement(container.FindElement(this._oldGroupElementName, true) as ArcGIS.Desktop.Layouts.Element);
                        if (null != oldSectionElement && newSectionElement != oldSectionElement)
                        {
                            // we are moving from a different sections
                            this._oldPlacements = new ServiceContracts.Placement[this._elementNames.Length];
                            this._placements = new ServiceContracts.Placement[this._elementNames.Length];
                            // The two group elements' own placements serve as the frames passed to
                            // GetMoveToPlacement.
                            sectionContainerPlacement = LayoutsModule.ElementService.QueryElementPlacement(ArcGIS.Desktop.Core.Project.Current.GetID(), _layout.URI, this._oldGroupElementName, ServiceContracts.ElementPlacementOptions.Simple, 0.0, false);
                            newSectionContainerPlacement = LayoutsModule.ElementService.QueryElementPlacement(ArcGIS.Desktop.Core.Project.Current.GetID(), _layout.URI, this._groupElementName, ServiceContracts.ElementPlacementOptions.Simple, 0.0, false);
                            // will get filled later if above criteria is met.
                        }
                    }
                }

                List<Tuple<int, string>> zorderAndElementNameTuples = new List<Tuple<int, string>>();
                for (int i = 0; i < tocElementNames.Count; i++)
                {
                    zorderAndElementNameTuples.Add(new Tuple<int, string>(_oldZOrders[i], tocElementNames[i]));
                }
                // Sorting by old index puts names in their existing stacking order, so the
                // consecutive new positions keep their relative order; names [C, A] with indexes
                // [5, 2] become [A, C] with [2, 5]. List.Sort is not stable, so names with equal
                // indexes may come out in either order.
                zorderAndElementNameTuples.Sort((a, b) => a.Item1.CompareTo(b.Item1));
                for (int i = 0; i < tocElementNames.Count; i++)
                {
                    _oldZOrders[i] = zorderAndElementNameTuples[i].Item1;
                    _elementNames[i] = zorderAndElementNameTuples[i].Item2;
                    // Each element's placement is queried after sorting, so it lines up with the
                    // sorted name at the same index.
                    if (_oldPlacements != null && _placements != null && sectionContainerPlacement is { } scp && newSectionContainerPlacement is { } nscp)
                    {
                        // update (placement on move to different container).
                        this._oldPlacements[i] = LayoutsModule.ElementService.QueryElementPlacement(ArcGIS.Desktop.Core.Project.Current.GetID(), _layout.URI, _elementNames[i], ServiceContracts.ElementPlacementOptions.Simple, 0.0, false);
                        this._placements[i] = GetMoveToPlacement(this._oldPlacements[i], scp, nscp);
                    }
                }

                // Reached only if no step above threw.
                this._valid = true;

            }
            catch
            {
                // Proceed without giving up!
                return;
            }
        }

        public override string Name
        {
            get
            {
                // Chooses the single-element text with the name or the multi-element text with the
                // count; before Initialize the first name is the caller's first, afterwards the
                // one with the lowest old index.
                if (_elementNames.Length == 1)
                {
                    return string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OperationSetElementZOrderName, _elementNames[0]);
                }
                else
                {
                    return string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OperationSetElementsZOrderName, _elementNames.Length);
                }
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
            return LayoutUtil.MakeBasicServiceCall(() => { this.InternalDo(); }, Progressor.None);
        }

        protected override bool Do()
        {
            this.InternalDo();
            return this._valid;
        }

        internal void InternalDo()
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            Initialize();
            if (!this._valid)
            {
                return;
            }

            // New positions run consecutively from _zOrder in sorted order; _zOrder 3 with three
            // elements gives 3, 4 and 5.
            int[] newZOrders = new int[_elementNames.Length];
            for (int i = 0; i < newZOrders.Length; i++)
            {
                newZOrders[i] = _zOrder + i;
            }
            LayoutsModule.ElementService.SetElementZOrder(Project.Current.GetID(), _layout.URI, _elementNames, newZOrders, _groupElementName);
            // Placements are applied after the z-order call has put the elements into the target
            // group, and then CheckActivateReportSection is called with the moved names.
            if (_placements != null)
            {
                LayoutsModule.ElementService.ApplyElementPlacement(Project.Current.GetID(), _layout.URI, _elementNames, _placements, -1, 0.0);
                _report.CheckActivateReportSection(_elementNames, true);
            }

        }

        protected override System.Threading.Tasks.Task RedoAsync()
        {
            return this.DoAsync();
        }

        protected override System.Threading.Tasks.Task UndoAsync()
        {
            return LayoutUtil.MakeBasicServiceCall(() => { this.InternalUndo(); }, Progressor.None);
        }

        internal void InternalUndo()
        {
            // An operation that failed to initialize, or never ran Do, changes nothing on undo.
            if (!this._valid)
            {
                return;
            }
            // Puts each element back at its recorded index under the recorded group; names and
            // indexes stay aligned because both were written from the same sorted list.
            LayoutsModule.ElementService.SetElementZOrder(Project.Current.GetID(), _layout.URI, _elementNames, _oldZOrders, _oldGroupElementName);
            if (_oldPlacements != null)
            {
                LayoutsModule.ElementService.ApplyElementPlacement(Project.Current.GetID(), _layout.URI, _elementNames, _oldPlacements, -1, 0.0);
                _report.CheckActivateReportSection(_elementNames, true);
            }
        }

        /// <summary>
        /// Goal: Determine a Placement for current that aligns it to the same relationship it had with currentContainer (likely before the move)
        /// within targetContainer (likely after the move).
        /// </summary>
        internal static ServiceContracts.Placement GetMoveToPlacement(ServiceContracts.Placement current, ServiceContracts.Placement currentContainer, ServiceContracts.Placement targetContainer)
        {
            // Here y is the top and y + height the bottom, and the new y keeps the element's gap
            // to its container's bottom edge. A container at y 0, height 100 (bottom 100) and an
            // element at y 60, height 20 (bottom 80, gap 20), moved into a target at y 200, height
            // 50 (bottom 250), give bottom 230 and y 210.
            double targetContainerBottom = targetContainer.y + targetContainer.height;
            double currentContainerBottom = currentContainer.y + currentContainer.height;
            double currentBottom = current.y + current.height;
            // Every field but y is copied from current, so x, width and rotation are unchanged and
            // only y, plus height when clamped, can differ.
            ServiceContracts.Placement moveToPlacement = new ServiceContracts.Placement
            {
                anchor = current.anchor,
                anchorChanged = current.anchorChanged,
                bottom = current.bottom,
                left = current.left,
                lockedAspect = current.lockedAspect,
                lockedAspectChanged = current.lockedAspectChanged,
                lockedAspectDisabled = current.lockedAspectDisabled,
                rotation = current.rotation,
                rotationChanged = current.rotationChanged,
                x = current.x,
                y = (targetContainerBottom - (currentContainerBottom - currentBottom)) - current.height,
                width = current.width,
                height = current.height
            };
            // we do not want to move the top the current off the top of the cointainer...
            if (moveToPlacement.y < targetContainer.y)
            {
                // The top is pinned to the container's top: with the element above, a target at y
                // 200, height 30 gives 230 - 20 - 20 = 190, which is pinned to 200.
                moveToPlacement.y = targetContainer.y;
                if (moveToPlacement.y + moveToPlacement.height > targetContainerBottom)
                {
                    // A pinned element still too tall for the container takes the container's
                    // height: an element of height 50 in that 30-high target gives y 160, pinned
                    // to 200, and bottom 250 > 230, so height becomes 30.
                    moveToPlacement.height = targetContainer.height;
                }
            }
            return moveToPlacement;
        }
    }
}
