using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  /// <summary>
  /// The class code part of a LAS filter page: its class code check boxes and the "all class codes" box over them.
  /// A box the user checks recomputes the "all" box; checking the "all" box sets every box (the guards keep the two
  /// from setting each other in turn).
  /// </summary>
  internal class LASFilterViewModel : ViewModelBase
  {
    private bool _allClassCodes;

    public ObservableCollection<LASFilterClassCodeViewModel> ClassCodesCollection { get; } = new ObservableCollection<LASFilterClassCodeViewModel>();

    /// <summary>Set while the class code boxes are being made, so their first values recompute nothing.</summary>
    public bool PreparingClassCodeCollection { get; set; }

    /// <summary>Set while the "all class codes" box sets every class code box.</summary>
    public bool UserClickedAllClassCodesCheckBox { get; set; }

    /// <summary>The class code box the user changed, while its change recomputes the "all" box.</summary>
    public LASFilterClassCodeViewModel ClassCodeVMClickedByUser { get; set; }

    /// <summary>Whether the page's changes wait to be applied.</summary>
    public bool IsModified { get; private set; }

    public bool AllClassCodes
    {
      get => _allClassCodes;
      set
      {
        SetProperty(ref _allClassCodes, value, () => AllClassCodes);
        // Only the user's click on the "all" box sets the class code boxes; a recompute from one box does not.
        if (ClassCodeVMClickedByUser != null || PreparingClassCodeCollection)
          return;
        UserClickedAllClassCodesCheckBox = true;
        foreach (var classCode in ClassCodesCollection)
          classCode.IsChecked = value;
        UserClickedAllClassCodesCheckBox = false;
      }
    }

    /// <summary>Whether all, none or some of the class code boxes are checked (the page has only class code boxes).</summary>
    public CheckBoxesState GetStateOfCheckBoxes(bool classCodes)
    {
      int checkedCount = ClassCodesCollection.Count(c => c.IsChecked);
      if (checkedCount == ClassCodesCollection.Count)
        return CheckBoxesState.checkBoxesAllChecked;
      return checkedCount == 0 ? CheckBoxesState.checkBoxesAllUnchecked : CheckBoxesState.checkBoxesMixed;
    }

    public void SetPageModified()
    {
      IsModified = true;
    }
  }
}
