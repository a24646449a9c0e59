/*
 * Extends the element node for group elements, whose children are built from the elements the
 * group contains. On construction, and whenever the group raises an "Elements" change, it disposes
 * its child nodes, rebuilds them through the factory and recomputes the expander. Each child that
 * is already selected in the page's graphics layer is selected in the tree as it is added. The
 * factory creates group nodes for group elements, so nested groups build their own subtrees
 * recursively.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using GraphicElement = ArcGIS.Desktop.Layouts.GraphicElement;
using QueuedTask = ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using Legend = ArcGIS.Desktop.Layouts.Legend;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Extensions;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Presentations
{
	#region Group Element
	/// <summary>
	/// A view model for a group element whose children are element view models.
	/// </summary>
	internal class PresentationTOCGroupElementViewModel : PresentationTOCElementViewModel
	{
		/// <summary>
		/// Returns the stored value instead of the base's fixed Hidden, so the values assigned by
		/// RefreshExpander take effect.
		/// </summary>
		public override Visibility ExpanderVisibility { get => _expanderVisibility; set => SetProperty(ref _expanderVisibility, value); }
		public PresentationTOCGroupElementViewModel(GroupElement groupElement, ITreeViewRootNode root, TreeViewItemViewModel parent)
			: base(groupElement, root, parent)
		{

			// The base constructor has already assigned Element through this override, so the
			// group handler is attached before the children load.
			LoadChildren();
			RefreshExpander();
		}

		#region Model

		public override Element Element
		{
			get => base.Element;
			set
			{
				// This second handler sits alongside the base handler, which still forwards name,
				// visibility and lock changes.
				if (base.Element != null)
				{
					base.Element.PropertyChanged -= GroupElement_PropertyChanged;
				}

				base.Element = value;

				if (base.Element != null)
				{
					base.Element.PropertyChanged += GroupElement_PropertyChanged;
				}
			}
		}

		public override void Dispose()
		{
			// The handler is detached and the base disposed on the UI thread.
			ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
			{
				if (base.Element != null)
				{
					base.Element.PropertyChanged -= GroupElement_PropertyChanged;
				}
				base.Dispose();
			}, DispatcherPriority.Normal, true);
		}

		protected virtual void GroupElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change to the contained elements triggers a rebuild.
			if(e?.PropertyName != "Elements") return;
			OnElementUpdated();
		}

		public override void OnElementUpdated()
		{
			if (Element == null) return;

			// If the CIM definition is not a group definition, there is nothing to rebuild from.
			if (Element.CIMElement is not CIMGroupElement groupElement)
			{
				return;
			}

			LoadChildren();
			RefreshExpander();
			base.OnElementUpdated();
		}
		public override bool HasParts
		{
			get
			{
				// Reports parts if any child does; nested groups answer recursively through this
				// same override.
				foreach (PresentationTOCElementViewModel child in GetChildren())
				{
					if (child.HasParts)
					{
						return true;
					}
				}

				return false;
			}
		}

		#endregion

		#region Children
		public string SearchText { get; set; }
		public SearchType SearchType { get; set; }
		public string FilterText { get; set; }

		public override void LoadChildren()
		{
			LayoutUtil.EnsureGUIThread();

			try
			{
				// Disable PRO::SelectionSetChanged event for every time we add child to the MapFrame
				using (new SuspendContainerSelectionUpdate(Root))
				{
					DisposeAndClearChildren();

					foreach (var child in (Element as IElementContainer).GetElements())
					{
						var item = PresentationElementItemViewModelFactory.Create(child as Element, Root, this);
						if (item != null)
						{
							// Inserting each child at index 0 reverses the container order:
							// elements A, B, C become nodes C, B, A.
							AddElement(item, 0);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// On failure a warning is logged, and the children built before the exception
				// remain.
				EventLog.Write(EventLog.EventType.Warning,
					$"PresTOCGroupElementViewModel.LoadChildren: {ex.Message}");
			}
		}

		private void AddElement(PresentationTOCElementViewModel element, int index)
		{
			LayoutUtil.EnsureGUIThread();
			if (element == null)
			{
				return;
			}

			// A negative index is clamped to 0, and an index at or past the end appends.
			if (index < 0)
			{
				index = 0;
			}

			var siblings = GetChildren();
			if (siblings.Count <= index)
			{
				siblings.Add(element);
			}
			else
			{
				siblings.Insert(index, element);
			}

			element.Parent = this;

			// The graphics layer comes from the page view model, so this selection sync needs a
			// page ancestor.
			if (GraphicsLayer.GetSelectedElements().Contains(element.Element))
			{
				Root.ItemSelection.SelectItem(element, true);
			}
		}
		#endregion

		#region Expander Visibility

		private void RefreshExpander()
		{
			if (Element == null)
			{
				ExpanderVisibility = Visibility.Hidden;
				return;
			}

			// The expander is shown when the group contains at least one element.
			ExpanderVisibility = ((Element as IElementContainer).GetElements().Count() > 0 )
				? Visibility.Visible
				: Visibility.Hidden;
		}
		#endregion
	}

	#endregion


	internal static class PresentationElementItemViewModelFactory
	{
		/// <summary>
		/// Group elements get the group node type, so their subtrees build recursively; every other
		/// element gets the plain node.
		/// </summary>
		public static PresentationTOCElementViewModel Create(Element element, ITreeViewRootNode root, TreeViewItemViewModel parent)
		{
			LayoutUtil.EnsureGUIThread();

			PresentationTOCElementViewModel item = null;
			if (element is GroupElement)
			{
				item = new PresentationTOCGroupElementViewModel(element as GroupElement, root, parent);
			}
			else
			{
				item = new PresentationTOCElementViewModel(element, root, parent);
			}

			return item;
		}
	}
}
