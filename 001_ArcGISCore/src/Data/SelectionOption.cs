namespace ArcGIS.Core.Data {
  /// <summary>
  /// Starts at 1. Empty is 3.
  /// </summary>
  public enum SelectionOption {
    Normal = 1,
    OnlyOne,
    Empty,
  }
}
