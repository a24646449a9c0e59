/*
 * Holds one flat set of header values plus a DMPoint and a DMPoly, without deriving from DMHead.
 * Reset returns every string to "" and every number to 0, and clears the point and polygon in
 * place. Before the first Reset, the strings are null.
 */
namespace OBVOZO.ElraVo.DMImporter
{
  /// <summary>
  /// Original Format Structure
  /// 
  /// メッシュエレメント
  /// RT = M
  /// </summary>
  internal class DM_M
  {
    public string strId;      //地図情報ID
    public string strName;    //地図名
    public long lngScale;     //地図情報レベル
    public string strTitle;   //図葉番号
    public short shtEditCnt;  //データ編成日
    public short shtVer;      //データ構造・品質確認の日
    public long lngElmCnt;    //エレメント数
    public long lngRecCnt;    //レコード数
    public short shtUnit;     //座標値単位
    public string strNid1;    //予備１
    public string strNid2;    //予備２
    public string strNid3;    //予備３
    public string strNid4;    //予備４
    public string strNid5;    //予備５
    public string strNid6;    //予備６
    public string strNid7;    //予備７
    public string strNid8;    //予備８
    public string strCrYYMM;  //基図修正年月
    public string strInYYMM;  //数値化年月
    public short shtPhCrs;    //使用写真の撮影コース数
    public short shtPhRec;    //使用写真の撮影コース毎のコース数
    public string strInpMc;   //数値化機関コード
    public string strAppNo;   //整理番号
    public short shtSprfCd;   //基準面コード
    public short shtSepCd;    //地理境界線の表示
    public short shtCnvCd;    //地図情報レベル変換表の区分
    public string strOgnz;    //作成機関
    /// <summary>
    /// The three photo groups share the same six-field layout, suffixed 1 to 3, and Reset clears
    /// each group the same way.
    /// </summary>
    public string strPhCrs1;  //使用写真１の撮影コース
    public string strPhYM1;   //使用写真１の撮影年月
    public long lngPhScl1;    //使用写真１の撮影縮尺分母
    public short shtPhCnt1;   //使用写真１の撮影コース毎のコース数
    public short shtPhStrt1;  //使用写真１の撮影乾板番号始端
    public short shtPhEnd1;   //使用写真１の撮影乾板番号終端
    public string strPhCrs2;  //使用写真２の撮影コース
    public string strPhYM2;   //使用写真２の撮影年月
    public long lngPhScl2;    //使用写真２の撮影縮尺分母
    public short shtPhCnt2;   //使用写真２の撮影コース毎のコース数
    public short shtPhStrt2;  //使用写真２の撮影乾板番号始端
    public short shtPhEnd2;   //使用写真２の撮影乾板番号終端
    public string strPhCrs3;  //使用写真３の撮影コース
    public string strPhYM3;   //使用写真３の撮影年月
    public long lngPhScl3;    //使用写真３の撮影縮尺分母
    public short shtPhCnt3;   //使用写真３の撮影コース毎のコース数
    public short shtPhStrt3;  //使用写真３の撮影乾板番号始端
    public short shtPhEnd3;   //使用写真３の撮影乾板番号終端

    //追加
    public DMPoint pPnt = new DMPoint(); //左下座標位置
    /// <summary>
    /// Both objects are created with the instance and never reassigned here, so Reset can call into
    /// them without a null check.
    /// </summary>
    public DMPoly pPoly = new DMPoly(); //内枠座標

    /// <summary>
    /// Fields are cleared one by one; a new field needs its own line here, or it keeps its old
    /// value across Reset.
    /// </summary>
    public bool Reset()
    {
      this.strId = "";
      this.strName = "";
      this.lngScale = 0;
      this.strTitle = "";
      this.shtEditCnt = 0;
      this.shtVer = 0;
      this.lngElmCnt = 0;
      this.lngRecCnt = 0;
      this.shtUnit = 0;
      this.strNid1 = "";
      this.strNid2 = "";
      this.strNid3 = "";
      this.strNid4 = "";
      this.strNid5 = "";
      this.strNid6 = "";
      this.strNid7 = "";
      this.strNid8 = "";
      this.strCrYYMM = "";
      this.strInYYMM = "";
      this.shtPhCrs = 0;
      this.shtPhRec = 0;
      this.strInpMc = "";
      this.strAppNo = "";
      this.shtSprfCd = 0;
      this.shtSepCd = 0;
      this.shtCnvCd = 0;
      this.strOgnz = "";
      this.strPhCrs1 = "";
      this.strPhYM1 = "";
      this.lngPhScl1 = 0;
      this.shtPhCnt1 = 0;
      this.shtPhStrt1 = 0;
      this.shtPhEnd1 = 0;
      this.strPhCrs2 = "";
      this.strPhYM2 = "";
      this.lngPhScl2 = 0;
      this.shtPhCnt2 = 0;
      this.shtPhStrt2 = 0;
      this.shtPhEnd2 = 0;
      this.strPhCrs3 = "";
      this.strPhYM3 = "";
      this.lngPhScl3 = 0;
      this.shtPhCnt3 = 0;
      this.shtPhStrt3 = 0;
      this.shtPhEnd3 = 0;
      // Empties the polygon's point lists and count rather than creating a new polygon, so
      // references taken earlier see an empty polygon afterwards.
      this.pPoly.Reset();
      this.pPnt.Reset();
      return true;
    }
  }
}
