namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>A command that the command search finds by the terms it lists (comma separated).</summary>
  public interface ICommandSearchTerm
  {
    string SearchTerms { get; }
  }
}
