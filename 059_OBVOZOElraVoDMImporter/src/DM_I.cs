namespace OBVOZO.ElraVo.DMImporter
{
  /// <summary>
  /// Original Format Structure
  /// 
  /// IDエレメント
  /// RT = I
  /// </summary>
  internal class DM_I
  {
    /// <summary>
    /// Both counts are plain shorts; Reset only zeroes them.
    /// </summary>
    public short shtRecCnt; //IDレコード数
    public short shtCdCnt;  //IDコード数

    public bool Reset()
    {
      this.shtRecCnt = 0;
      this.shtCdCnt = 0;
      return true;
    }
  }
}
