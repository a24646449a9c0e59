// Stand-in (see the project file): the kinds of file an independent archive holds, as the link
// chart names them.
namespace FalcoClientObjectModelsPrototype.IO
{
  public enum IndependentArchiveType
  {
    /// <summary>A graph layout written as GraphML.</summary>
    GraphML
  }
}
