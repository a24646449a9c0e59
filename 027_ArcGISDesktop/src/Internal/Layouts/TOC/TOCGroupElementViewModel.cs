using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;
using IElement = ArcGIS.Desktop.Mapping.IElement;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	/// <summary>
	/// Contents item for a group element; its children are rebuilt from the group's member elements
	/// whenever the group's Elements property changes.
	/// </summary>
	internal class TOCGroupElementViewModel : TOCElementViewModel
	{
		#region Properties

		internal string SearchText { get; set; }
		internal SearchType SearchType { get; set; }
		internal string FilterText { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Children are built eagerly here rather than on expand, so the expander reflects the
		/// group's members as soon as the item exists.
		/// </summary>
		public TOCGroupElementViewModel(GroupElement groupElement, ITreeViewRootNode root, TreeViewItemViewModel parent)
			: base(groupElement, root, parent)
		{
			//Load the children now.
			LoadChildren();

			//Setup the Expander visibility.
			RefreshExpander();
		}

		#endregion

		#region Element

		public override Element Element
		{
			get { return base.Element; }
			// The handler moves with the element: it is detached from the old one before the swap
			// and attached to the new one after, so a replaced element never keeps calling back
			// into this item.
			set
			{
				//Are we listening?
				if (Element != null)
					//Stop
					Element.PropertyChanged -= GroupElement_PropertyChanged;

				base.Element = value;

				//Are we still listening?
				if (Element != null)
					//Start.
					Element.PropertyChanged += GroupElement_PropertyChanged;
			}
		}

		/// <summary>
		/// Unhooking runs on the UI thread together with the base dispose, so the handler is not
		/// removed while a rebuild of the children is in progress there.
		/// </summary>
		public override void Dispose()
		{
			//Ensure this executes on the GUI Thread.
			ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
			{
				//Are we listening?
				if (Element != null)
					//Stop
					Element.PropertyChanged -= GroupElement_PropertyChanged;

				//Call the base.
				base.Dispose();
			}, DispatcherPriority.Normal, true);
		}

		/// <summary>
		/// Only a change to Elements triggers a rebuild; every other property change is ignored.
		/// </summary>
		protected virtual void GroupElement_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			//Did the elements collection change?
			if (e?.PropertyName != "Elements")
				return;

			OnElementUpdated();
		}

		internal override void OnElementUpdated()
		{
			if (Element == null)
				return;
			// Non-group CIM definitions are skipped, because the rebuild casts Element to
			// IElementContainer.
			if (!(Element.CIMElement is CIMGroupElement))
				return;

			//Load the child items.
			LoadChildren();

			//Setup the Expander visibility.
			RefreshExpander();

			base.OnElementUpdated();
		}

		#endregion

		#region Methods

		internal override bool HasParts
		{
			get
			{
				// A group has parts when any of its child items has parts.
				return Children.Cast<TOCElementViewModel>().Any(c => c.HasParts);
			}
		}

		/// <summary>
		/// Rebuilds every child item from the group's current elements; an exception is logged and
		/// leaves whatever children were already added.
		/// </summary>
		internal override void LoadChildren()
		{
			//Ensure we are on the GUI Thread.
			LayoutUtil.EnsureGUIThread(true);

			//Prevent our expanded status from updating based on the children.
			using (new IgnoreExpanderSync())
			{
				try
				{
					//Preserve the current selection.
					using (new PreserveSelection(Layout))
					{
						//Prevent selection syncing in the container while the children are rebuilt.
						using (new SuspendContainerSelectionUpdate(Root))
						{
							//Dispose our children, freeing them up for reuse.
							DisposeAndClearChildren();

							// Each child is inserted at index 0, so the list ends up in the
							// reverse of the order GetElements returns.
							foreach (var element in (Element as IElementContainer).GetElements())
							{
								//Create a Viewmodel for each of this group's children.
								var elementVM = ElementItemViewModelFactory.Create(element as Element, this.LayoutViewInternal, Root, this);

								if (elementVM != null)
									//Add it to our group.
									AddElement(elementVM, 0);
							}
						}
					}

					//Filter and search again so the elements just added are included.
					(Root as TOCLayoutViewModelBase)?.RunFilterAndSearch(false);
				}
				catch (Exception ex)
				{
					// Errors are logged rather than rethrown, so a failed rebuild never breaks the
					// caller's update.
					EventLog.Write(EventLog.EventType.Error, "TOCGroupElementViewModel.LoadChildren: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// An index past the end appends, and a negative index is treated as 0.
		/// </summary>
		private void AddElement(TOCElementViewModel element, int index)
		{
			LayoutUtil.EnsureGUIThread(true);

			if (element == null)
				return;

			//Default the index to 0
			if (index < 0)
				index = 0;

			//Add the element.
			if (Children.Count <= index)
				Children.Add(element);
			else
				Children.Insert(index, element);

			//Set the parent.
			element.Parent = this;

			//If this element is selected in the active layout, and no parts are selected (selected parts '-1'), 
			//make sure the TOC is synced.
			if (Layout.IsSelected(element.Element) && Layout.SelectedElementParts.Length == 0)
				Root.ItemSelection.SelectItem(element, true);
		}

		/// <summary>
		/// False when any selected item is this group or one of its nested elements, since a group
		/// must not be moved into its own descendant.
		/// </summary>
		public override bool IsCompatibleWithSelection
		{
			get
			{
				//The base says no selection, so there is no need to check children.
				if (!base.IsCompatibleWithSelection)
					return false;

				//Lazy load the flattened array.
				IElement[] parentItems = null;

				//Check all the selected items.
				foreach (TreeViewItemViewModel item in Root.ItemSelection.SelectedItems)
				{
					//Initialize the array if needed.
					if (parentItems == null)
						//Convert the flattened elements to an array, since the collection will be modified.
						parentItems = (Element as IElementContainer).GetFlattenedElements().ToArray();

					//Check if any parent elements match the selected item as this element 
					//should not be moved into a child.
					foreach (IElement parentItem in parentItems)
					{
						// Assumes every selected item is a TOCElementViewModel; any other item
						// type makes this cast null and throws on .Element.
						if (parentItem == (item as TOCElementViewModel).Element)
							return false;
					}
				}

				//This item and its children are compatible.
				return true;
			}
		}
		#endregion
		#region Private Helper Functions

		/// <summary>
		/// Hidden rather than Collapsed, so the expander's space stays reserved and rows with and
		/// without children line up.
		/// </summary>
		private void RefreshExpander()
		{
			//Do we have an element?
			if (Element == null)
			{
				//Hide the Expander.
				ExpanderVisibility = Visibility.Hidden;
				return;
			}

			//Do we have elements?
			ExpanderVisibility = ((Element as IElementContainer).GetElements().Count() > 0) ? Visibility.Visible : Visibility.Hidden;
		}

		#endregion
	}
}
