/*
 * Validates a name, returning the result and passing an error text back by ref.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  public interface IExpressionNameValidator
  {
    bool IsValidName(string name, ref string error);
  }
}
