/*
 * Holds one X, Y, Z triple; Reset zeroes it, and Clone makes a memberwise copy that fully
 * separates the three doubles.
 */
namespace OBVOZO.ElraVo.DMImporter
{
  /// <summary>
  /// VBの構造体の代替
  /// </summary>
  internal class DMPoint: System.ICloneable
  {
    public double dblX;
    public double dblY;
    public double dblZ;

    public bool Reset()
    {
      this.dblX = 0;
      this.dblY = 0;
      this.dblZ = 0;
      return true;
    }

    /// <summary>
    /// ディープコピー：Memberwise
    /// </summary>
    /// <returns></returns>
    public object Clone()
    {
      return this.MemberwiseClone();
    }
  }
}
