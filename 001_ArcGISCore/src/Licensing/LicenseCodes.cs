namespace ArcGIS.Core.Licensing
{
  /// <summary>
  /// Extension licenses, passed to the native license calls as their integer value. The native
  /// codes are not known here (the license library is absent): the members are numbered from 0.
  /// </summary>
  public enum LicenseCodes
  {
    Image_Analyst,
    LocateXT
  }
}
