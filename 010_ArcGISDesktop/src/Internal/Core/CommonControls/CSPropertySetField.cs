using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// A set of value rows (a projection's parameters); the editor's grid shows each row of the set
  /// in its place. Each row's label is the parameter's name ("False_Easting").
  /// </summary>
  internal class CSPropertySetField : CSField
  {
    private readonly List<CSFieldDouble> _propertyFields = new List<CSFieldDouble>();

    public IEnumerable<CSField> PropertyFields => _propertyFields;

    public void AddProperty(string name, double value)
    {
      _propertyFields.Add(new CSFieldDouble { Label = name, FieldValue = value, IsLabelIndented = true });
    }

    public CSFieldDouble FindProperty(string name)
    {
      return _propertyFields.FirstOrDefault(f => string.Equals(f.Label, name, System.StringComparison.OrdinalIgnoreCase));
    }

    public override void AddToDataGrid(ObservableCollection<CSField> dataGrid)
    {
      dataGrid.Add(this);
    }
  }
}
