using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  /// <summary>
  /// An expression written over the fields of a map member, with the title it is shown under.
  /// </summary>
  internal class BasicExpressionViewModel : PropertyChangedBase
  {
    private string _expression;
    private string _title;

    public BasicExpressionViewModel(MapMember mapMember, string expression, string title)
    {
      MapMember = mapMember;
      _expression = expression ?? string.Empty;
      _title = title ?? string.Empty;
    }

    /// <summary>The map member whose fields the expression reads.</summary>
    public MapMember MapMember { get; }

    public string Expression
    {
      get => _expression;
      set => SetProperty(ref _expression, value, () => Expression);
    }

    public string Title
    {
      get => _title;
      set => SetProperty(ref _title, value, () => Title);
    }
  }
}
