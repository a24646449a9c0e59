using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapTOC
  {
    /// <summary>
    /// The label class the labeling controls work on: the last one selected, else the first label class of the most recently
    /// selected feature layer (null when neither stands).
    /// </summary>
    public LabelClass MostRecentlySelectedLabelClass =>
      _selectedLabelClasses.LastOrDefault() ?? (MostRecentlySelectedLayer as FeatureLayer)?.LabelClasses?.FirstOrDefault();

    /// <summary>Makes the label class the only label class selected (the selected layers stay).</summary>
    public void ClearAndSelectLabelClass(LabelClass labelClass)
    {
      if (labelClass == null)
        return;
      _selectedLabelClasses.Clear();
      _selectedLabelClasses.Add(labelClass);
      OnSelectionChanged();
    }
  }
}
