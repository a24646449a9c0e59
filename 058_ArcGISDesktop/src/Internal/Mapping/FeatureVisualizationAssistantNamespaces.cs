// The namespaces and classes that the feature visualization assistant's using lines name and of which it calls nothing.

namespace ArcGIS.Desktop.Internal.Mapping.Assistant.XmlSerialization
{
}

namespace ArcGIS.Desktop.Internal.Mapping.LabelEngine
{
  internal static class MaplexLabelEngineExtension
  {
  }
}

namespace ArcGIS.Desktop.Mapping
{
  internal static class BasemapUIHelper
  {
  }

  internal static class SymbologyUIHelper
  {
  }
}
