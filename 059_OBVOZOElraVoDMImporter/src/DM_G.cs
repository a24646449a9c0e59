namespace OBVOZO.ElraVo.DMImporter
{
  /// <summary>
  /// Original Format Structure
  /// 
  /// グリッドエレメント
  /// RT = G
  /// </summary>
  internal class DM_G : DMHead
  {
    public long lngCntX;            //標高値点数ｘ方向
    public long lngCntY;            //標高値点数ｙ方向
    public double dblCellX;         //標高値点間隔ｘ方向
    public double dblCellY;         //標高値点間隔ｙ方向
    /// <summary>
    /// aryZ is set to null on Reset, not sized; whoever fills it must allocate it using lngCntX and
    /// lngCntY.
    /// </summary>
    public double[,] aryZ;

    public DMPoint pPnt = new DMPoint(); //左下座標

    public new bool Reset()
    {
      base.Reset();
      this.lngCntX = 0;
      this.lngCntY = 0;
      this.dblCellX = 0;
      this.dblCellY = 0;
      this.aryZ = null;
      this.pPnt.Reset();
      return true;
    }
  }
}
