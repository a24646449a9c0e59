using System.Collections.Generic;

namespace OBVOZO.ElraVo.DMImporter
{
  /// <summary>
  /// Original Format Structure
  /// 
  /// TINエレメント
  /// RT = T
  /// </summary>
  internal class DM_T : DMHead
  {
    public short shtFigKbn;    //図形区分
    public long lngTinCnt;     //TIN構成点数
    public List<DMPoly> lstPoly = new List<DMPoly>(); //外枠情報（POLYGON形式）

    /// <summary>
    /// Each polygon is emptied, but the list keeps its entries. A reused record therefore still has
    /// the same number of empty polygons.
    /// </summary>
    public new bool Reset()
    {
      base.Reset();
      this.shtFigKbn = 0;
      this.lngTinCnt = 0;
      foreach (DMPoly p in this.lstPoly)
      {
        p.Reset();
      }
      return true;
    }
  }
}
