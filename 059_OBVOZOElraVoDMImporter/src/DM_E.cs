/*
 * Defines record types built on DMHead. DM_E adds attribute fields and a single DMPoint. DM_E1 to
 * DM_E8 extend it with their own DMPoly, text layout values, two string lists, or nothing (DM_E5).
 * Every Reset calls its base Reset first and then clears its own fields in place.
 */
namespace OBVOZO.ElraVo.DMImporter
{
  /// <summary>
  /// 記号エレメント
  /// オリジナル
  /// </summary>
  internal class DM_E : DMHead
  {
    public short shtFigKbn;   //図形区分
    public short shtDataKbn;  //入力データ区分
    public short shtPrcKbn;   //数値化操作
    public short shtAntKbn;   //付記区分
    public short shtInvKbn;   //建物状態の区分
    public short LFLAG;       //地上建物区分
    public short shtDataCnt;  //データ個数
    public string strValue;   //表示値／地名索引号
    public double ELEV;       //高さ
    public short shtAtbKbn;   //主題属性区分
    public string strAtbFmt;  //主題属性フォーマット

    public DMPoint pPnt = new DMPoint(); //座標（方向は必要ない）

    /// <summary>
    /// Reset is declared with new, not override, so a call through a DMHead or DM_E reference runs
    /// only that type's version. A subclass's pPoly or lists are cleared only when Reset is called
    /// on the subclass type.
    /// </summary>
    public new bool Reset()
    {
      base.Reset();
      this.shtFigKbn = 0;
      this.shtDataKbn = 0;
      this.shtPrcKbn = 0;
      this.shtAntKbn = 0;
      this.shtInvKbn = 0;
      this.LFLAG = 0;
      this.shtDataCnt = 0;
      this.strValue = "";
      this.ELEV = 0;
      this.shtAtbKbn = 0;
      this.strAtbFmt = "";
      // Zeroes the existing point rather than replacing it, so code holding pPnt sees the reset
      // values.
      this.pPnt.Reset();
      return true;
    }
  }

  /// <summary>
  /// 記号エレメント・点形状
  /// オリジナル
  /// </summary>
  internal class DM_E1 : DM_E
  {
    public new bool Reset()
    {
      base.Reset();
      this.pPoly.Reset();
      return true;
    }

    /// <summary>
    /// Each shape class declares its own pPoly, created with the instance; Reset empties it but
    /// never replaces it.
    /// </summary>
    public DMPoly pPoly = new DMPoly(); //ポリゴン
  }

  /// <summary>
  /// 記号エレメント・線形状
  /// オリジナル
  /// </summary>
  internal class DM_E2 : DM_E
  {
    public new bool Reset()
    {
      base.Reset();
      this.pPoly.Reset();
      return true;
    }

    public DMPoly pPoly = new DMPoly(); //ポリゴン
  }

  /// <summary>
  /// 記号エレメント・多角形形状
  /// オリジナル
  /// </summary>
  internal class DM_E3 : DM_E
  {
    public new bool Reset()
    {
      base.Reset();
      this.pPoly.Reset();
      return true;
    }

    public DMPoly pPoly = new DMPoly(); //ポリゴン
  }

  /// <summary>
  /// 記号エレメント・円形状
  /// オリジナル
  /// </summary>
  internal class DM_E4 : DM_E
  {
    public new bool Reset()
    {
      base.Reset();
      this.pPoly.Reset();
      return true;
    }

    public DMPoly pPoly = new DMPoly(); //ポリゴン
  }

  /// <summary>
  /// 記号エレメント・円形状
  /// オリジナル
  /// </summary>
  internal class DM_E5 : DM_E
  {
    public new bool Reset()
    {
      base.Reset();
      return true;
    }
  }

  /// <summary>
  /// 記号エレメント・閉曲線
  /// オリジナル
  /// </summary>
  internal class DM_E6 : DM_E
  {
    public new bool Reset()
    {
      base.Reset();
      this.pPoly.Reset();
      return true;
    }

    public DMPoly pPoly = new DMPoly(); //ポリゴン
  }

  /// <summary>
  /// テキストエレメント
  /// オリジナル
  /// </summary>
  internal class DM_E7 : DM_E
  {
    public short shtDirection;  //文字方向区分
    public double dblAngle;     //文字回転角
    public double dblSize;      //文字サイズ
    public double dblSpace;     //文字間隔
    public short LINESIZE;      //線幅
    public string strText;      //注記文字列

    public new bool Reset()
    {
      base.Reset();
      this.shtDirection = 0;
      this.dblAngle = 0;
      this.dblSize = 0;
      this.dblSpace = 0;
      this.LINESIZE = 0;
      this.strText = "";
      return true;
    }
  }

  /// <summary>
  /// タビュラエレメント
  /// オリジナル
  /// </summary>
  internal class DM_E8 : DM_E
  {
    public new bool Reset()
    {
      base.Reset();
      // Both lists are emptied in place and keep their identity.
      this.lstFmtStr.Clear();
      this.lstDatStr.Clear();
      return true;
    }

    public System.Collections.Generic.List<string> lstFmtStr = new System.Collections.Generic.List<string>();
    public System.Collections.Generic.List<string> lstDatStr = new System.Collections.Generic.List<string>();
  }
}
