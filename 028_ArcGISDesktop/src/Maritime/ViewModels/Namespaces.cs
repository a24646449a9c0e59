// Namespaces of the other version that its files import without using anything in them yet; each
// empty class only makes its namespace exist.
namespace ArcGIS.Desktop.Maritime.ViewModels
{
  internal static class ViewModelsNamespace
  {
  }
}

namespace ArcGIS.Desktop.Maritime.Utils
{
  internal static class UtilsNamespace
  {
  }
}
