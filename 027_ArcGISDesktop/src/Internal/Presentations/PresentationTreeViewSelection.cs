using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal class PresentationTreeViewSelection : TreeViewSelection
  {
    private PresentationTOCViewModel _parent;
    private List<PresentationTOCElementViewModel> _selectedElementItems = new List<PresentationTOCElementViewModel>();

    public PresentationTreeViewSelection(PresentationTOCViewModel parent)
    {
      _parent = parent;
    }

    /// <summary>
    /// Starting a suspension snapshots the selected elements, so that ending it can tell whether
    /// they changed.
    /// </summary>
    public override void SuspendEvents(bool suspend)
    {
      // suspension is on/beginning, get the selected elements and store them.
      if (suspend == true)
      {
        _selectedElementItems = SelectedItems.Where(item => item is PresentationTOCElementViewModel).Select(item => item as PresentationTOCElementViewModel).ToList();
      }

      // Suspend events while new changes are made and then after SuspendEvents(false) is called synchronize.
      base.SuspendEvents(suspend);

      // changing of the active page planned to happen immediately, outside of QueuedTask (i.e. doesn't use OperationManager)
      if ((suspend == false) && ((SelectedItems.Count() > 0)))
      {
        var selectedItem = SelectedItems.First();
        // Walks up from the first selected item to its page, so selecting an element also
        // activates that element's page.
        while (selectedItem != null && !(selectedItem is PresentationTOCPageViewModel))
        {
          selectedItem = selectedItem.Parent;
        }
        PresentationTOCPageViewModel selectedPageVM = selectedItem as PresentationTOCPageViewModel;
        if ((selectedPageVM?.PageVM != null) && (_parent.ViewModel.ActivePageItem != selectedPageVM.PageVM))
        {
          int index = _parent.ViewModel.PageItems.IndexOf(selectedPageVM.PageVM);
          // The active page changes only when the page is found in the view model's page list.
          if (index >= 0)
          {
            _parent.ViewModel.SelectedPageIndex = index;
          }
        }
      }

      // suspension is changing to FALSE, select the elements in the layout window
      if (suspend == false)
      {
        List<PresentationTOCElementViewModel> selectedElements = SelectedItems.Where(item => item is PresentationTOCElementViewModel).Select(item => item as PresentationTOCElementViewModel).ToList();
        // Pushes the selection to the view only when the element selection differs from the
        // snapshot. The comparison is order-sensitive, so the same items in a different order
        // count as a change.
        if (!selectedElements.SequenceEqual(_selectedElementItems))
        {
          _parent.SelectElements(selectedElements);
        }
      }
    }
  }
}
