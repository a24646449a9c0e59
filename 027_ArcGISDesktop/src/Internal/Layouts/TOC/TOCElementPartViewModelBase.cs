/*
 * Acts as the tree-view model for one part of a layout element, pairing an Element with a Part
 * object and deriving its name, tooltip and scale visibility from ElementPart helpers on every
 * read. User actions flow the other way: selection changes and visibility toggles are forwarded to
 * Layout. ToggleVisibilityWithSiblings gathers the parts of sibling items under the same Parent
 * and sends their visibility in one batched call. Refresh rebinds Part to its current instance
 * before raising change notifications, so bindings re-read fresh values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using Microsoft.Win32;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	internal abstract class TOCElementPartViewModelBase : TOCItemViewModelBase
	{
		public TOCElementPartViewModelBase(ITreeViewRootNode root, ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewItemViewModel parent)
			: base(root, parent)
		{
		}

        public override string ToString()
        {
            return Name;
        }

        internal virtual Element Element
        {
            get;
            set;
        }

        internal virtual object Part
        {
            get;
            set;
        }

        public virtual bool IsVisible
        {
            get
            {
                // The base class always reports false; derived items override this to give a real
                // value.
                return false;
            }
        }

        public virtual bool IsVisibleAtScale
        {
            get
            {
                return ElementPart.IsVisibleAtScale(Element, Part);
            }
        }

        internal void RefreshScaleThreshold()
        {
            // Nothing is cached, so this notification makes bindings call the getter again, which
            // recomputes the value through ElementPart.
            this.NotifyPropertyChanged("IsVisibleAtScale");
        }

        /// Sets the visibility of the sibling parts (only the selected ones when several items are selected), optionally giving the other siblings the opposite visibility
        public Task ToggleVisibilityWithSiblings(bool isVisible, bool areSiblingsOpposite = false)
        {
            LayoutUtil.EnsureGUIThread();
            // True only when more than one item is selected and this item is one of them; if any
            // link in the selection chain is null, the comparison is false and all siblings are
            // used.
            var onlySelectedElements = 1 < ((IMultiSelectTreeViewModel)Root)?.ItemSelection?.SelectedItems?.Count && IsSelected;
            // With no parent or no children, a completed task is returned and nothing is sent.
            if (Parent?.Children?.Any() != true)
                return Task.FromResult(0);
            var siblings = new List<object>();
            foreach (ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewItemViewModel child in Parent.Children)
            {
                if (!onlySelectedElements || child.IsSelected)
                {
                    // Children of other types, or with a null Part, are skipped, so there may be
                    // fewer siblings than children.
                    if ((child as TOCElementPartViewModelBase)?.Part != null)
                        siblings.Add((child as TOCElementPartViewModelBase).Part);
                }
            }
            if (siblings?.Any() != true || Element == null)
                return Task.FromResult(0);
            // The three arrays are parallel: index i of partIDs, names and visibility all describe
            // siblings[i]. Each ID is computed against this item's Element, and names repeats that
            // element's name.
            string[] partIDs = siblings.Select(p => ElementPart.GetID(Element, p))?.ToArray();
            string[] names = Enumerable.Repeat(Element.Name, partIDs.Count())?.ToArray();
            var visibility = Enumerable.Repeat(isVisible, partIDs.Count())?.ToArray();
            if (areSiblingsOpposite)
            {
                // Example: siblings A, B (this item), C with isVisible true gives visibility
                // false, true, false. The match uses reference equality on Part.
                for (int i = 0; i < siblings.Count(); i++)
                {
                    if (siblings[i] != Part)
                        visibility[i] = !isVisible;
                }
            }
            // All part flags go out in one call rather than one call per part.
            return Layout.SetElementPartFlagAsync(names, partIDs, ElementFlagTypes.VisibilityFlag, visibility);
        }

        public string Name
        {

            get { return ElementPart.GetName(Element, Part); }
            set
            {
                // An unchanged name skips both UpdateName and the notification.
                if (Name == value)
                    return;

                UpdateName(value);
                this.NotifyPropertyChanged("Name");
            }
        }

        public override string[] LabelsForKeySearch 
        { 
            get 
            { 
                return new string[] { Name }; 
            } 
        }

        protected virtual void UpdateName(string name)
        {
        }

        protected virtual void UpdateInstance()
        {
        }

		public string ToolTipHeader
		{
			get
			{
                return ElementPart.GetHumanReadableTypeString(Part);
            }
        }

        public string ToolTip
        {
            get
            {
                return ElementPart.GetToolTip(Element, Part);
            }
        }

        internal void Refresh()
        {
            // find new instance of part
            Part = ElementPart.FindInstance(Element, Part);

            this.NotifyPropertyChanged("Name");
            this.NotifyPropertyChanged("ToolTip");
            this.NotifyPropertyChanged("IsVisible");
            this.NotifyPropertyChanged("IsVisibleAtScale");
        }

        protected override void ItemSelected()
        {
            // When Root is not a TOCLayoutViewModelBase, the selection is always forwarded; it is
            // held back only when IgnoreSelection is true.
            if ((Root as TOCLayoutViewModelBase)?.IgnoreSelection != true)
                Layout.SelectElementPart(Element, Part);
        }

        protected override void ItemUnSelected()
        {
            if ((Root as TOCLayoutViewModelBase)?.IgnoreSelection != true)
                Layout.UnselectElementPart(Element, Part);
        }
	}
}
