namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  /// <summary>
  /// Undefined (0) is separate from None (1); zero-initialised data reads as Undefined.
  /// </summary>
  public enum NAFloatingDayType
  {
    Undefined = 0, None = 1, Today = 2, Sunday = 3, Monday = 4, Tuesday = 5, Wednesday = 6, Thursday = 7, Friday = 8, Saturday = 9
  }
}
