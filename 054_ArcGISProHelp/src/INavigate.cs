namespace ArcGIS.Pro.Help
{
  /// <summary>
  /// A view model whose pages the main window's back, forward and home buttons move through.
  /// </summary>
  interface INavigate
  {
    void GoBack();
    bool CanGoBack { get; }
    void GoForward();
    bool CanGoForward { get; }
    void GoHome();
  }
}
