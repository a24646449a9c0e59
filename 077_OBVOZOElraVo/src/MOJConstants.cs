namespace OBVOZO.ElraVo
{
  internal static class MOJConstants
  {
    /// <summary>
    /// Chooses which national datum revision the imported coordinates are based on.
    /// </summary>
    public enum DatumEnum
    {
      /// <summary>
      /// Japan Geodetic Datum 2011
      /// </summary>
      JGD2011 = 0,

      /// <summary>
      /// Japan Geodetic Datum 2000
      /// </summary>
      JGD2000 = 1,
    }
  }
}
