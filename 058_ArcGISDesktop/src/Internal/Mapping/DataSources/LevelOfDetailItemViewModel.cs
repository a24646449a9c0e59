/*
 * Holds one level of detail as display strings. The constructor formats the numeric level, scale
 * and resolution once. After that, each setter replaces a string through SetProperty so that bound
 * views are notified.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.DataSources
{
  internal class LevelOfDetailItemViewModel : ViewModelBase
  {
    #region Private Fields

    private string _levelID = string.Empty;
    private string _scale = string.Empty;
    private string _resolution = string.Empty;

    #endregion

    #region Constructor

    public LevelOfDetailItemViewModel(int levelID, double scale, double resolution)
    {
      _levelID = levelID.ToString();
      // The "N" format gives group separators and the culture's default number of decimals. For
      // example, 1500.5 becomes "1,500.50" under en-US, so the stored value is text and no longer
      // a number.
      _scale = scale.ToString("N");
      _resolution = resolution.ToString("N");
    }

    #endregion

    #region Public Properties

    public string LevelID
    {
      get { return _levelID; }
      set
      {
        SetProperty(ref _levelID, value, () => LevelID);
      }
    }


    public string Scale
    {
      get { return _scale; }
      set
      {
        SetProperty(ref _scale, value, () => Scale);
      }
    }

    public string Resolution
    {
      get { return _resolution; }
      set
      {
        SetProperty(ref _resolution, value, () => Resolution);
      }
    }

    #endregion
  }
}
