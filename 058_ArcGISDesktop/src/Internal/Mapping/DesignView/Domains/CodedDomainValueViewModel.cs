using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>A code and its description in a coded value domain of the domains view.</summary>
  internal class CodedDomainValueViewModel : ViewModelBase
  {
    public CodedDomainValueViewModel(object code, string description)
    {
      Code = code;
      Description = description;
    }

    public object Code { get; set; }

    public string Description { get; set; }

    public bool ReadOnly { get; set; }
  }
}
