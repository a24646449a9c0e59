using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor
{
  /// <summary>
  /// The view model of the variables editor: the fields of one calculator of a statistical data
  /// collection, the ones the collection takes and the apportionment methods they may use.
  /// </summary>
  internal class VariablesEditorViewModel
  {
    private readonly CIMStatisticalDataCollectionFeatureLayerCalculator _calculator;

    public VariablesEditorViewModel(string sdcxPath, CIMStatisticalDataCollectionFeatureLayerCalculator calculator,
      CIMStatisticalDataCollectionField[] fields, CIMStatisticalDataCollectionField[] selectedFields,
      string[] apportionmentMethods, bool isReadOnly)
    {
      SDCXPath = sdcxPath;
      _calculator = calculator;
      Fields = fields;
      SelectedFields = selectedFields;
      ApportionmentMethods = apportionmentMethods;
      IsReadOnly = isReadOnly;
    }

    public string SDCXPath { get; }

    public CIMStatisticalDataCollectionField[] Fields { get; }

    public CIMStatisticalDataCollectionField[] SelectedFields { get; set; }

    public string[] ApportionmentMethods { get; }

    public bool IsReadOnly { get; }

    /// <summary>
    /// The calculator takes the selected fields, in the order of its source's fields.
    /// </summary>
    public void SaveChanges()
    {
      var selectedNames = SelectedFields.Select(field => field.Name).ToHashSet();
      _calculator.Fields = Fields.Where(field => selectedNames.Contains(field.Name)).ToArray();
    }
  }
}
