namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// A network element's restriction status, as the restriction status renderer's classes carry
  /// it (a plain number). The engine defines the numbers and no file gives them: the members are
  /// numbered in the order the status labels name them.
  /// </summary>
  internal enum RestrictionStatus
  {
    Prohibited,
    Invalid,
    GeneralTraversable,
    NeutralPreferenceLevelTraversable,
    AvoidPreferenceLevelTraversable,
    PreferPreferenceLevelTraversable,
    MixedPreferenceLevelTraversable,
  }
}
