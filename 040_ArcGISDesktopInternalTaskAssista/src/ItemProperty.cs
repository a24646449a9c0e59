namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The item properties that copy and paste reach through GetProperty.
  /// </summary>
  internal enum ItemProperty
  {
    TaskFileName,
    TaskFileDesc,
    TaskFileAuthor,
    TaskFileVersion,
    TaskFileSummary,
    TaskFileTags,
    TaskFileUseLimitation,
    TaskGroupName,
    TaskGroupDesc,
    TaskName,
    TaskDesc,
    TaskHidden,
    TaskRestore,
    PaletteName,
    PaletteTooltip,
    PaletteOptional,
    StepName,
    StepTooltip,
    StepHidden,
    StepOptional,
    StepUpperDesc,
    StepLowerDesc
  }

  internal enum ValidationItemType
  {
    Warning,
    Error
  }

  /// <summary>
  /// The kinds of resource a step refers to.
  /// </summary>
  internal enum ParameterType
  {
    Map,
    Layer,
    StandaloneTable,
    Layout,
    GPItem
  }
}
