/*
 * Shows one layout element as a node in a presentation table-of-contents tree. The node subscribes
 * to the element's PropertyChanged and re-raises change notifications for its own bound
 * properties: name, visibility, lock state, tooltip and icon. Renames go through an
 * UpdateElementsOperation on the view model's operation manager. Visibility and lock changes for
 * the node and its siblings go through ElementUtil.SetElementFlagAsync; for the print flag, an
 * UpdateElementPartsFlags operation can follow on the queued task. Both kinds of change need the
 * page's graphics layer, which is found by walking up to the nearest page node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using GraphicElement = ArcGIS.Desktop.Layouts.GraphicElement;
using ActiveMapViewPane = ArcGIS.Desktop.Internal.Mapping.DockPanes.ActiveMapViewPane;
using ReferenceScalePane = ArcGIS.Desktop.Internal.Mapping.DockPanes.ReferenceScalePane;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Core.Events;
using ChartElement = ArcGIS.Desktop.Layouts.ChartFrame;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping.Events;
using LegendElement = ArcGIS.Desktop.Layouts.Legend;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using Legend = ArcGIS.Desktop.Layouts.Legend;

namespace ArcGIS.Desktop.Internal.Presentations
{
	/// <summary>
	/// Equality compares Name only, so two nodes for different elements that share a name count as
	/// equal.
	/// </summary>
	internal class PresentationTOCElementViewModel : PresentationTOCItemViewModel, IEquatable<PresentationTOCElementViewModel>, ITitleSource
	{
		private Element _element;

		private PresentationPageViewModel _pageVM;
		/// <summary>
		/// The getter always reports Hidden, but the setter still stores into the backing field,
		/// which the group subclass's override reads back.
		/// </summary>
		public override Visibility ExpanderVisibility
		{
			get => Visibility.Hidden;
			set => SetProperty(ref _expanderVisibility, value);
		}

		public PresentationTOCElementViewModel(Element element, ITreeViewRootNode root, TreeViewItemViewModel parent)
			: base(root, parent)
		{
			// For example, a GroupElement named "Title" gets "layoutTOCItem_GroupElement_Title".
			AutomationId = "layoutTOCItem_" + element.GetType().Name + "_" + element.Name;
			// Element is assigned before IsExpanded is read, because the setter also sets Model
			// and attaches the change handler.
			Element = element;
			IsExpanded = Element.IsExpanded;
		}

		/// <summary>
		/// Layout graphics layer.
		/// </summary>
		public GraphicsLayer GraphicsLayer => PageVM?.Page?.ElementContainer;

		public PresentationPageViewModel PageVM
		{
			get
			{
				// The page view model is cached only once found; if no ancestor is a page node,
				// this stays null and the walk runs again on the next access.
				if (_pageVM == null)
				{
					var parent = Parent;
					while (parent != null && parent is not PresentationTOCPageViewModel)
					{
						parent = parent.Parent;
					}

					_pageVM = (parent as PresentationTOCPageViewModel)?.PageVM;
				}

				return _pageVM;
			}
		}

		public override bool CanDragDrop => true;

		public string NewName { get; set; }

		public override string ToString()
		{
			if (!string.IsNullOrEmpty(this.NewName))
			{
				return this.NewName;
			}
			else
			{
				return this.Element.Name;
			}
		}

		public bool Equals(PresentationTOCElementViewModel other)
		{
			return Name == other.Name;
		}

		#region Element

		public virtual Element Element
		{
			get => _element;
			set
			{
				// The handler is detached from the old element first, so that element's later
				// changes no longer reach this node.
				if (_element != null)
				{
					_element.PropertyChanged -= Element_PropertyChanged;
				}

				_element = value;
				Model = value;

				if (_element != null)
				{
					_element.PropertyChanged += Element_PropertyChanged;
				}
			}
		}

		public bool LockEnabled => Element?.LockEnabled ?? false;
		/// <summary>
		/// Opacity is 1 when locking is enabled and 0.5 otherwise; it depends only on LockEnabled,
		/// so the "LockEnabled" case below raises both.
		/// </summary>
		public double LockOpacity => LockEnabled ? 1 : 0.5;

		public virtual void OnElementUpdated()
		{
			this.NotifyPropertyChanged(() => ImagePath);
		}

		public virtual void OnElementStyleUpdated()
		{
			if (Element?.CIMElement == null) return;

			// The base HasParts is false, so only subclasses that report parts rebuild their
			// children here.
			if (HasParts)
			{
				LoadChildren();
			}
		}

		public virtual bool HasParts
		{
			get { return false; }
		}

		/// <summary>
		/// Maps element property names to this node's bindable properties; names not listed here
		/// are ignored.
		/// </summary>
		protected virtual void Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "Name":
					// Name and Title both read the element's name, so both are raised.
					this.NotifyPropertyChanged(() => Name);
					this.NotifyPropertyChanged(() => Title);
					break;

				case "IsVisible":
					this.NotifyPropertyChanged(() => IsVisible);
					break;
				case "Locked":
					this.NotifyPropertyChanged(() => IsLocked);
					break;
				case "LockEnabled":
					this.NotifyPropertyChanged(() => LockEnabled);
					this.NotifyPropertyChanged(() => LockOpacity);
					break;

				case "ToolTip":
					this.NotifyPropertyChanged(() => ToolTip);
					break;
			}
		}

		public string Name
		{
			get => _element.Name;
			set
			{
				// The comparison is ordinal and case-sensitive, so "title" versus "Title" counts
				// as a rename.
				if (_element.Name.Equals(value))
				{
					return;
				}

				UpdateName(value);
			}
		}
		public override string Title
		{
			get => _element.Name;
			set
			{
				if (_element.Name.Equals(value))
				{
					// Editing mode ends whether or not the name actually changed.
					IsEditingTitle = false;
					return;
				}

				UpdateName(value);
				IsEditingTitle = false;
			}
		}

		/// <summary>
		/// Updates the element name.
		/// </summary>
		/// <param name="name">The new name.</param>
		private async void UpdateName(string name)
		{

				// Without a page ancestor there is no graphics layer, and the rename is dropped
				// without any notification.
				GraphicsLayer layout = GraphicsLayer;
				if (layout == null) return;

				// An empty name is rejected; assigning the current name back to Name hits the
				// setter's equality early return, so only the two notifications re-sync the bound
				// text with the unchanged name.
				if (string.IsNullOrEmpty(name))
				{
					// Reset empty string
					Name = _element?.Name;
					this.NotifyPropertyChanged(() => Name);
					this.NotifyPropertyChanged(() => Title);
					return;
				}

				// The old name is captured before the CIM definition's Name is set, so the
				// operation receives both the old name and the definition carrying the new one.
				var oldNames = new[] { _element.Name };
				var renameElements = new[] { _element.CIMElement } ;
				renameElements[0].Name = name;

				bool forceUndo = false;
				var op = new UpdateElementsOperation(layout, oldNames, renameElements, Resources.OperationRenameElement, forceUndo, true);
				// When there is no operation manager, a completed task is awaited, so the
				// notifications below still run without any operation.
				await (ViewModel.OperationManager?.DoAsync(op) ?? Task.CompletedTask);

				this.NotifyPropertyChanged(() => Name);
				this.NotifyPropertyChanged(() => Title);
		}

		#endregion


		/// <summary>
		/// The element's ImagePath string is used as a key into the application resources; a
		/// missing key or a non-image resource yields null.
		/// </summary>
		public ImageSource ImagePath => Application.Current.Resources[_element.ImagePath] as ImageSource;


		#region Visible? Locked?

		public override bool IsVisible => Element.IsVisible;

		public override bool IsLocked => Element.IsLocked;
		
		/// <summary>
		/// Re-raises the flag properties so bindings reread them; SetSiblingsFlagAsync calls this
		/// on each candidate before comparing states.
		/// </summary>
		public void OnElementPropertiesUpdated()
		{
			this.NotifyPropertyChanged(() => IsVisible);
			this.NotifyPropertyChanged(() => IsLocked);
		}
		/// <summary>
		/// Set a flag for this element and its siblings.
		/// </summary>
		/// <param name="flagType">Flag to set</param>
		/// <param name="selfFlag">Flag to set for selected items;</param>
		/// <param name="siblingFlag">Flag to set for sibling items.</param>
		/// <param name="includeSiblings">Include siblings in the operation.</param>
		/// <param name="includeChildren">Include children in the operation.</param>
		public override async Task SetSiblingsFlagAsync(ElementFlagTypes flagType, bool selfFlag, bool siblingFlag, bool includeSiblings, bool includeChildren)
		{
			// Must run on the UI thread, because it reads tree selection and children.
			LayoutUtil.EnsureGUIThread();

			GraphicsLayer layout = GraphicsLayer;
			if (layout == null || Element == null)
			{
				return;
			}

			try
			{
				var parent = Parent;
				// When several items are selected and this node is one of them, only selected
				// siblings are affected. For example, with three items selected including this
				// one, unselected siblings are left alone; if this node is not selected, every
				// named sibling counts.
				var selectedOnly = Root.ItemSelection.SelectedItems.Count > 1 && IsSelected;
				// A sibling is any other child whose element has a non-empty name; children that
				// are not element nodes yield length 0 and are excluded.
				bool IsSibling(PresentationTOCItemViewModel child) =>
					ReferenceEquals(child,this) == false &&
					((child as PresentationTOCElementViewModel)?.Element?.Name?.Length ?? 0) > 0 &&
					(selectedOnly == false || child.IsSelected);

				 // Only pairs whose current state differs from the target flag are kept. For
				 // example, hiding an already hidden sibling drops it from the batch.
				 var elements = CreateSiblingFlags(flagType, selfFlag, siblingFlag, includeSiblings ? IsSibling :  null)
					.Where(pair =>
					{
						var element = (pair.Item1 as PresentationTOCElementViewModel);
						element.OnElementPropertiesUpdated();
						if (flagType == ElementFlagTypes.LockedFlag)
							return element.IsLocked != pair.Item2;

						return element.IsVisible != pair.Item2;
					}).ToList();

				// Nothing would change, so no flag call is made.
				if (elements.Any() == false)
				{
					return;
				}

				// The name and flag arrays are built from the same list, so their positions line
				// up one to one.
				await ElementUtil.SetElementFlagAsync(
					layout,
					elements.Select(pair => (pair.Item1 as PresentationTOCElementViewModel).Element.Name).ToArray(),
					flagType,
					elements.Select(pair => pair.Item2).ToArray(),
					Progressor.None);

				// Part-level flags are handled only for the print flag and only when children are
				// included; the element flags above are already applied either way.
				if (includeChildren == false || flagType != ElementFlagTypes.PrintFlag)
				{
					return;
				}

				var allParts = new List<object>();
				var allPartIDs = new List<string>();
				var allPartElementNames = new List<string>();
				var allPartFlags = new List<bool>();

				// Iterate each sibling element, and create a list op all parts for each element, and all flags
				foreach (PresentationTOCElementViewModel sibling in ((PresentationTOCItemViewModel)Parent).GetChildren())
				{
					// This uses the same node set as IsSibling (this node plus, when siblings are
					// included, the accepted siblings), but not the earlier state filter, so parts
					// of unchanged elements are included too.
					if (sibling != this && (includeSiblings == false || IsSibling(sibling) == false))
						continue;

					// The four lists stay parallel. An element with 3 parts adds 3 IDs, its name
					// repeated 3 times, and 3 copies of selfFlag if it is this node or siblingFlag
					// otherwise.
					var parts = ElementPart.GetParts(sibling.Element);

					allParts.AddRange(parts);

					var partIDs = parts.Select(p => ElementPart.GetID(sibling.Element, p));
					allPartIDs.AddRange(partIDs);

					allPartElementNames.AddRange(Enumerable.Repeat(sibling.Element.Name, partIDs.Count()));
					allPartFlags.AddRange(Enumerable.Repeat(sibling == this ? selfFlag : siblingFlag, partIDs.Count()));
				}

				// With no operation manager, the element flags set above remain but the part flags
				// are skipped.
				OperationManager op = ViewModel.OperationManager;
				if (op == null)
				{
					return;
				}

				// Run operation on MCT
				await QueuedTask.Run(() =>
				{
					// The operation is built and run inside QueuedTask.Run, off the UI thread.
					UpdateElementPartsFlags updatePartFlags = new UpdateElementPartsFlags(
						layout,
						allPartElementNames.ToArray(),
						allPartIDs.ToArray(),
						flagType,
						allPartFlags.ToArray(),
						string.Format(Resources.UpdateElementFlag, FlagToString(flagType)),
						false);

					op.Do(updatePartFlags);

				});

			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Produces the localized label for the operation description; flag types other than print
		/// and locked give an empty string.
		/// </summary>
		public static string FlagToString(ElementFlagTypes flagTypes)
		{
			switch (flagTypes)
			{
				case ElementFlagTypes.PrintFlag:
					return Resources.Visible;

				case ElementFlagTypes.LockedFlag:
					return Resources.Locked;
			}

			return "";
		}
		#endregion

		#region mouse clicks & context menus
		protected void RefreshElementPane()
		{
			var p = ElementDockPaneVM.GetElementDockPane();
			// The pane is switched to its Options page only when it exists and is already visible;
			// it is never opened from here.
			if (p == null || !p.IsVisible)
			{
				return;
			}

			p.ShowPane(ElementDockPaneEnum.Options);
		}

		#endregion
		#region Context menu
		protected ContextMenu _contextMenu;
		public ContextMenu ContextMenu => ElementContextMenu;

		/// <summary>
		/// The menu is created on first access and reused afterwards; ContextMenu forwards here so
		/// a subclass override also changes what ContextMenu returns.
		/// </summary>
		public virtual ContextMenu ElementContextMenu
		{
			get
			{
				if (_contextMenu == null)
				{
					_contextMenu = FrameworkApplication.CreateContextMenu("esri_presentations_elementContextMenu");
					_contextMenu.Name = "ElementContextMenu";
				}
				return _contextMenu;
			}
		}
		#endregion
		#region Tool tip

		public string ToolTipHeader => Element.GetHumanReadableTypeString(Element.ElementType);

		public string ToolTip => Element?.ToolTip;

		#endregion


		/// <summary>
		/// Open the Element dock pane.
		/// </summary>
		public override void ItemProperties()
		{
			LayoutsModule.ShowElementDockPane();
		}

		#region Methods for Map Frames
		/// <summary>
		/// Walk up the chain of parent element view models.
		/// </summary>
		/// <param name="myParent">The parent element view model.</param>
		public void SetParentVisible(PresentationTOCElementViewModel myParent)
		{
			// The recursion climbs through parents that are element view models and stops at null
			// or at the first parent of another type, such as a page node.
			if (myParent != null)
				SetParentVisible(myParent.Parent as PresentationTOCElementViewModel);
		}
		#endregion

		#region Static helpers

		/// <summary>
		/// Flatten an ObservableCollection of PresentationTOCElementViewModel elements into a list.
		/// </summary>
		public static IList<PresentationTOCElementViewModel> GetFlattenedElements(IList Children)
		{
			// The result is in pre-order: each group comes before its own children.
			List<PresentationTOCElementViewModel> flattenedElements = new List<PresentationTOCElementViewModel>();
			Flatten(Children, flattenedElements);
			return flattenedElements;
		}

		public static void Flatten(IList elements, IList flattenedElements)
		{
			LayoutUtil.EnsureGUIThread();

			foreach (var element in elements)
			{
				if (element is PresentationTOCElementViewModel)
					flattenedElements.Add(element);

				// A group node is itself an element view model, so it is added by the check above
				// and then its children follow. For example, group G holding A and B, followed by
				// C, yields G, A, B, C.
				if (element is PresentationTOCGroupElementViewModel)
					Flatten((element as PresentationTOCGroupElementViewModel).GetChildren(), flattenedElements);
			}
		}

		#endregion


	}
}
