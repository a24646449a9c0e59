namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The project window's progressor: a long job that walks the project's items tells the window how
  /// far it has come, and hides the progressor when it is done.
  /// </summary>
  public class ProjectWindow
  {
    /// <summary>The job that owns the progressor now (the handle it passed last).</summary>
    public object ProgressorOwner { get; private set; }

    /// <summary>The position the progressor shows.</summary>
    public int ProgressorPosition { get; private set; }

    /// <summary>Whether the progressor is shown.</summary>
    public bool IsProgressorVisible { get; private set; }

    /// <summary>Moves the progressor of the job <paramref name="owner"/> to <paramref name="position"/>, shown or not.</summary>
    public void SetProgressorPosition(object owner, int position, bool visible)
    {
      ProgressorOwner = owner;
      ProgressorPosition = position;
      IsProgressorVisible = visible;
    }

    /// <summary>Hides the progressor and forgets its job.</summary>
    public void HideProgressor()
    {
      IsProgressorVisible = false;
      ProgressorOwner = null;
      ProgressorPosition = 0;
    }
  }

  public partial class FrameworkApplication
  {
    private readonly ProjectWindow _projectWindow = new ProjectWindow();

    /// <summary>The running application's project window; null before the application starts.</summary>
    public static ProjectWindow ProjectWindow => _this?._projectWindow;
  }
}
