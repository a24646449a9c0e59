/*
 * One search hit, or an error entry whose FileName is "error".
 */
namespace ArcGIS.Pro.Help
{
  internal class SearchResult
  {
    public string Title { get; set; }
    public string Description { get; set; }
    public string FileName { get; set; }
    public float Score { get; set; }
  }
}
