/*
 * Internal selection kinds: types and objects, types only or objects only; TypesAndObjects is 0.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal enum esriSelectionType
  {
    TypesAndObjects,
    Types,
    Objects,
  }
}
