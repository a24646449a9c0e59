using System;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  public class ThumbnailUpdatedEventArgs : EventArgs
  {
    /// <summary>
    /// True if the thumbnail was updated from the metadata editor
    /// </summary>
    public bool FromMetadataEditor { get; set; }

    /// <summary>
    /// True if the thumbnail being updated is a deletion
    /// </summary>
    public bool IsDelete { get; set; }

    /// <summary>
    /// IsDelete is not set here and stays false until assigned.
    /// </summary>
    public ThumbnailUpdatedEventArgs(bool bFromMDEditor) : base()
    {
      this.FromMetadataEditor = bFromMDEditor;
    }
  }
  public class UpdatedThumbnailOptionChangedEventArgs : EventArgs
  {
    public UpdatedThumbnailOptionChangedEventArgs():base()
    {
    }
  }

  public class RefreshSearchResultsEventArgs : EventArgs
  {
    /// <summary>
    /// True if the search had completed and this is now updating its result list
    /// </summary>
    public bool SearchCompleted { get; set; }

    /// <summary>
    /// True if the search is a project search
    /// </summary>
    public bool IsSearchingProject { get; set; }

    /// <summary>
    /// Both flags start false until assigned.
    /// </summary>
    public RefreshSearchResultsEventArgs() : base()
    {
    }
  }
  public class SearchCancelledEventArgs : EventArgs
  {
    public SearchCancelledEventArgs() : base()
    {
    }
  }
  public class CatalogSetCurrentRootCompletedEventArgs : EventArgs
  {
    public CatalogSetCurrentRootCompletedEventArgs() : base()
    {
    }
  }

  public class ContainerItemRefreshedEventArgs : EventArgs
  {
    public ContainerItemRefreshedEventArgs(string path)
      : base()
    {
      // The field initializer runs before this body, so the passed path, even null, replaces the
      // empty default.
      this._path = path;
    }

    private string _path = string.Empty;

    public string ContainerPath
    {
      get { return _path; }
      set { _path = value; }
    }

  }
}
