using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Popups
{
  public partial class PopupData
  {
    private readonly PopupOptionsSource _optionsSource;

    /// <summary>
    /// The pop-up of a properties source: the popup info the source holds, edited in place; no map member,
    /// no layer fields and no relationships. Its commits go to the source.
    /// </summary>
    public PopupData(PopupOptionsPropertiesSource propertiesSource)
    {
      _optionsSource = propertiesSource as PopupOptionsSource;
      PopupInfo = _optionsSource?.PopupDefinition ?? new CIMPopupInfo();
      FieldInfos = new ObservableCollection<PopupInfoField>();
      Expressions = (PopupInfo.ExpressionInfos ?? System.Array.Empty<CIMExpressionInfo>()).Select(e => new PopupInfoExpression(e)).ToList();
      AllRelationships = new List<PopupRelationship>();
    }
  }
}
