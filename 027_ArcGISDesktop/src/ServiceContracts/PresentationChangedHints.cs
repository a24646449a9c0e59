namespace ServiceContracts
{
  /// <summary>
  /// The numbers are fixed by the native side; new hints must be appended rather than inserted.
  /// </summary>
  internal enum PresentationChangedHints : int
  {
    PresentationRemoved = 0,
    PresentationRenamed = 1,
    PageSettingsChanged = 2,
    ColorManagementChanged = 3,
    ColorVisionDeficiencyMode = 4,
    PagesInserted = 5,
    PagesRemoved = 6,
    PagesUpdated = 7,
    PagesReordered = 8,
    DefinitionUpdated = 9,
    // Appended: the presentation closed (its pane and views let go of it).
    ClosePresentation = 10,
  }
}
