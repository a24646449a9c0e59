
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels {
  /// <summary>
  /// Base for timeline view models that also hold a model of reference type T.
  /// </summary>
  internal abstract class TimelineViewModelBaseGeneric<T> : TimelineViewModelBaseNonGeneric where T : class {
    #region constructor

    internal TimelineViewModelBaseGeneric(T model) {
      Model = model;
    }

    #endregion

    /// <summary>
    /// Give the base class access to the T Model (typically mapped one way from the T Config).
    /// </summary>
    public T Model { get; set; }
  }
}
