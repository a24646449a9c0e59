using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>A subtype of the table in the subtypes view: its code, name and the defaults and domains of its fields.</summary>
  internal class SubtypeViewModel : ViewModelBase
  {
    public SubtypeViewModel(int code, string name)
    {
      Code = code;
      Name = name;
    }

    /// <summary>Reads the subtype's fields from the table's definition.</summary>
    public SubtypeViewModel(TableDefinition definition, Subtype subtype) : this(subtype.GetCode(), subtype.GetName())
    {
      var subtypeField = definition.GetSubtypeField();
      foreach (var field in definition.GetFields())
        Fields.Add(new SubtypeFieldInfoViewModel(field, subtype, field.Name == subtypeField));
    }

    public int Code { get; set; }

    public string Name { get; set; }

    public bool ReadOnly { get; set; }

    public ObservableCollection<SubtypeFieldInfoViewModel> Fields { get; } = new ObservableCollection<SubtypeFieldInfoViewModel>();

    public SubtypeFieldInfoViewModel FindField(string fieldName) => Fields.FirstOrDefault(f => f.FieldName == fieldName);
  }
}
