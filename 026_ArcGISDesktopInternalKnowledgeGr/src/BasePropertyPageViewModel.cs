using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A property page whose view validates its bound properties through the page: the page's
  /// ValidateProperty answers the error of one property (null when it is valid) and the page is
  /// valid while the property last checked has no error.
  /// </summary>
  internal abstract class BasePropertyPageViewModel : Page, IDataErrorInfo
  {
    protected virtual string ValidateProperty(string propertyName) => null;

    public string Error => null;

    public string this[string propertyName]
    {
      get
      {
        var error = ValidateProperty(propertyName);
        IsValid = error == null;
        return error;
      }
    }
  }
}
