/*
 * Plain data holders: Result carries a message, an Actions value and dry-run and success flags;
 * Progress carries fetch, name, a finished flag and counts.
 */
namespace ArcGIS.Desktop.Internal.Core.Conda
{

  public class Result
  {
    public string message { get; set; }
    public Actions actions { get; set; }
    public bool dry_run { get; set; }
    public bool success { get; set; }
  }

  public class Progress
  {
    public string fetch { get; set; }
    public bool finished { get; set; }
    public int maxval { get; set; }
    public string name { get; set; }
    public int progress { get; set; }
  }
}
