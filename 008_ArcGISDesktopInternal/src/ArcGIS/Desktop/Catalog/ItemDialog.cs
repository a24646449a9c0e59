namespace ArcGIS.Desktop.Catalog
{
  /// <summary>
  /// Represents an item dialog.
  /// </summary>
  public abstract class ItemDialog
  {
    #region public properties

    /// <summary>
    /// Gets the title of the dialog.
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// Gets the initial location of the dialog.
    /// </summary>
    /// <remarks>
    /// Setting initial location applies to GeoprocessingOpenFolderDialog, GeoprocessingSaveDataDialog, and any other dialogs derived from GeoprocessingBrowseDialog.
    /// </remarks>
    public string InitialLocation { get; set; }

    /// <summary>
    /// Gets whether the initial location should be considered the only location that is allowed.
    /// </summary>
    /// <remarks>
    /// The properties <see cref="InitialLocation"/> and <see cref="AlwaysUseInitialLocation"/> must be set together. 
    /// This allows users to create custom geoprocessing dialogs that will only send messages to particular locations of the user's choice.
    /// An InitialLocation is required if AlwaysUseInitialLocation is true.
    /// </remarks>
    public bool AlwaysUseInitialLocation { get; set; }

    /// <summary>
    /// Gets the filter of the dialog (such as *.*, *.csv, etc).
    /// </summary>
    public string Filter { get; set; }

    /// <summary>
    /// Gets the browse filter of the dialog.
    /// </summary>
    /// <remarks>
    /// You will want to limit the items the controls in this dialog shows to particular item categories and/or types.  One way to do this 
    /// is to specify the <see cref="BrowseFilter"/> to use when opening several of these dialogs.
    /// </remarks>
    public ArcGIS.Desktop.Core.BrowseProjectFilter BrowseFilter { get; set; }

    #endregion

    #region public methods

    /// <summary>
    /// Shows the dialog modally.
    /// </summary>
    /// <returns>true if the user completes the dialog, otherwise false</returns>
    public abstract bool? ShowDialog();

    #endregion
  }
}
