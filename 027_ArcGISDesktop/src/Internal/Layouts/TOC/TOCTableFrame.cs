using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  internal class TOCTableFrameFieldViewModel : TOCElementPartViewModelBase
  {

		#region Constructor

    public TOCTableFrameFieldViewModel(TableFrame tableFrame, CIMTableFrameField tableFrameItem, ITreeViewRootNode root, TreeViewItemViewModel parent)
      : base(root, parent)
    {
      // The automation id joins the element's runtime type name and the field name, so two fields
      // with the same name in one frame share an id.
      AutomationId = "layoutTOCItem_" + tableFrame.GetType().Name + "_" + tableFrameItem.Name;
      _canRename = false;
      Element = tableFrame;
      Part = tableFrameItem;
    }

	#endregion Constructor
    internal virtual CIMTableFrameField TableFrameField
    {
      get { return Part as CIMTableFrameField; }
    }

    internal virtual TableFrame TableFrame
    {
      get { return Element as TableFrame; }
    }

		/// <summary>
		/// Can this be renamed?
		/// </summary>
		public override bool CanRename
		{
			get { return false; }
		}

    /// <summary>
    /// Path to the icon used for the TableField.
    /// </summary>
    public ImageSource ImagePath
    {
      get { return Application.Current.Resources["TableField16"] as ImageSource; }
    }

    /// <summary>
    /// returns true if all selected element can be dealt with and multi selection is supported
    /// Note: this will dictate if the group behaviors are to be executed.
    /// </summary>
    public override bool IsCompatibleWithSelection
    {
      get
      {
        //if theres only this one selected, then definitely multiselect is not required
        if (Root.ItemSelection.SelectedItems.Count == 0)
          return true;

        // We cannot use the Left and Top property of this TOCTableFrameViewModel because the selection is 
        // done differently (see TOCElementViewModelBase.ShouldBeSelected() function)

        // Get hierarchy of parents in Root
        List<TreeViewItemViewModel> parentHierarchy = new List<TreeViewItemViewModel>();
        // The walk starts at Parent, so this node itself is never in the list; it assumes Parent
        // is non-null, because the do-while adds it before any check.
        TreeViewItemViewModel parent = this.Parent;
        do
        {
          parentHierarchy.Add(parent);
          parent = parent.Parent;
        } while (parent != null);

        // Every selected item must be a field node, and none may be this field's table frame or
        // any node above it; a single mismatch refuses the whole group action.
        foreach (TreeViewItemViewModel selectedItem in Root.ItemSelection.SelectedItems)
        {
          // it wont happen for style items, but do not allow mix of groups and named objects
          if (!(selectedItem is TOCTableFrameFieldViewModel))
            return false;

          // Do not allow parents to be part of the selection
          if (parentHierarchy.Contains(selectedItem))
            return false;
        }

        return true;
      }
    }


    /// <summary>
    /// Context menu for this table frame field.
    /// Note: for some elements the context menu will be the same for all group elements.
    /// If the selected item is not compatible with the parent then dont show the context menu
    /// </summary>

    public ContextMenu ContextMenu
    {
      get { return TableFrameFieldContextMenu; }
    }

    protected ContextMenu _contextMenu;
    /// <summary>
    /// Context menu for this table Frame Field.
    /// </summary>
    public virtual ContextMenu TableFrameFieldContextMenu
    {
      get
      {
        // The context menu is created once on first use and reused for later requests.
        if (_contextMenu == null)
        {
          _contextMenu = FrameworkApplication.CreateContextMenu("esri_layouts_tableFrameFieldContextMenu");
        }
        return _contextMenu;
      }
    }

    /// <summary>
    /// Show the table frame's properties
    /// </summary>
    public override void ItemProperties()
    {
      LayoutsModule.ShowElementDockPane();
    }

    public Visibility ExpanderVisibility
    {
      get { return Visibility.Collapsed; }
    }


    public override bool IsVisible
    {
      get
      {
        // A node with no field part reports itself as not visible instead of failing.
        if (TableFrameField == null)
          return false;

        return TableFrameField.IsVisible;
      }
    }
  }


  internal class TOCTableFrameViewModel : TOCElementViewModel
  {

    private LayoutViewInternal _layoutViewInternal;

    internal TableFrame TableFrame
    {
      get { return Element as TableFrame; }
    }

			#region Constructor

    public TOCTableFrameViewModel(LayoutViewInternal layoutView, TableFrame legend, ITreeViewRootNode root, TreeViewItemViewModel parent)
      : base(legend, root, parent)
    {
      _layoutViewInternal = layoutView;
      LoadChildren();
      RefreshExpander();      
    }

			#endregion Constructor

    /// <summary>
    /// When this node is updated then recreate the nodes
    /// </summary>
    internal override void OnElementUpdated()
    {
      // Updates from an element that is not, or is no longer, a CIM table frame are ignored and
      // the current children are kept.
      if (TableFrame == null)
        return;

      if (!(TableFrame.CIMElement is CIMTableFrame))
        return;

      // Children are rebuilt before the expander is refreshed, so both reflect the same field
      // list.
      LoadChildren();
      RefreshExpander();
      base.OnElementUpdated();
    }

    /// <summary>
    /// Create the child nodes for this element view model i.e. table frame field 
    /// </summary>
    internal override void LoadChildren()
    {
      LayoutUtil.EnsureGUIThread(true);

      try
      {
        // Selection updates are held off while children are removed and re-added, so the page
        // selection is not pushed back step by step from a half-built tree.
        using (new SuspendContainerSelectionUpdate(Root))
        {
          // Old field nodes are disposed before the rebuild, so each field of the element has
          // exactly one node after a reload.
          DisposeAndClearChildren();

          //Clear the selection if a part of the table frame is selected.
          if (ElementPart.IsPartSelected(Element))
            Root.ItemSelection.ClearSelection();

          // A table frame with a null Fields array gets no children; the frame node can then still
          // be selected below.
          if ((Element.CIMElement as CIMTableFrame).Fields != null)
          {
            foreach (CIMTableFrameField tableFrameField in (Element.CIMElement as CIMTableFrame).Fields)
            {
              TOCTableFrameFieldViewModel vm = new TOCTableFrameFieldViewModel(TableFrame, tableFrameField, Root, this);
              this.Children.Add(vm);
              // Each new field node takes its selected state from the layout, so selection on the
              // page and in the tree stay in step after the rebuild.
              Root.ItemSelection.SelectItem(vm, Layout.IsElementPartSelected(TableFrame, tableFrameField));
            }
          }

          // Select the table frame element itself if none of its fields are selected
          var selectedMapElementParts = this.Children.OfType<TOCTableFrameFieldViewModel>()
            .Where(fieldVm => Layout.IsElementPartSelected(TableFrame, fieldVm.TableFrameField));
          // The frame is selected only when none of this frame's own fields is selected on the
          // layout.
          if (selectedMapElementParts == null || selectedMapElementParts.Count() == 0)
            Root.ItemSelection.SelectItem(this, Layout.IsSelected(TableFrame));
        }
      }
      catch (Exception ex)
      {
        // Failures are logged and swallowed, so a failed rebuild leaves the tree with whatever
        // children were added before the error.
        EventLog.Write(EventLog.EventType.Error, "TOCTableFrameViewModel.LoadChildren: " + ex.Message);
      }
    }

    /// <summary>
    /// Enable expander if the table frame has any fields.
    /// </summary>
    private void RefreshExpander()
    {
      if (Element == null)
      {
        ExpanderVisibility = Visibility.Hidden;
        return;
      }

      CIMTableFrame cimTableFrame = Element.CIMElement as CIMTableFrame;
      if (cimTableFrame == null || cimTableFrame.Fields == null)
      {
        ExpanderVisibility = Visibility.Hidden;
        return;
      }
      //expander if table has fields
      this.ExpanderVisibility = cimTableFrame.Fields.Length > 0 ? Visibility.Visible : Visibility.Hidden;
    }

    internal override bool HasParts
    {
      get { return true; }
    }
  }
}
