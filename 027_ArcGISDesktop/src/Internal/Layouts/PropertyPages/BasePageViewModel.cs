using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
  /// <summary>
  /// Base of the layout, report and presentation property pages: whether the page has read its
  /// data, a way for its parts to mark it modified, and the check of one property that the view
  /// asks for through IDataErrorInfo (an answer other than null is the error shown, and the page is
  /// then not valid).
  /// </summary>
  internal abstract class BasePageViewModel : Page, IDataErrorInfo
  {
    protected bool _initialized;

    internal void SetModified() => IsModified = true;

    /// <summary>The error of the property, or null when its value is right.</summary>
    protected virtual string ValidateProperty(string propertyName) => null;

    public string Error => null;

    public string this[string columnName]
    {
      get
      {
        var error = ValidateProperty(columnName);
        IsValid = error == null;
        return error;
      }
    }
  }
}
