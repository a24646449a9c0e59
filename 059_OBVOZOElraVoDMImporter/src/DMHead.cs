/*
 * Holds the common header fields of a record and offers three ways to fill them. Reset zeroes
 * numbers and sets strings to "", Save copies every field from another instance, and Merge copies
 * from another instance but keeps current values where the source looks unset. Merge treats codes
 * and counts of 0 or less and empty date strings as unset. It therefore depends on Reset having
 * given unset fields those values rather than null.
 */
namespace OBVOZO.ElraVo.DMImporter
{
  /// <summary>
  /// ヘッドデータ構造体
  /// </summary>
  internal class DMHead
  {
    public string strRecType;  //レコードタイプ
    public short LAYER;        //図層
    public short CODE;         //コード
    public short shtAreaCd;    //地域メッシュコード（10km）
    public short shtInfoCd;    //地図情報コード
    public long lngElmNo;      //連番
    public short shtLvl;       //レベル
    public long lngElmCnt;     //エレメント数
    public long lngGrpCnt;     //グループ数
    public long lngPgnCnt;     //多角形数
    public long lngPlnCnt;     //線数
    public long lngCrcCnt;     //円数
    public long lngArcCnt;     //円弧数        
    public long lngPntCnt;     //座標数
    public long lngDrnCnt;     //方向数
    public long lngAntCnt;     //付記数
    public long lngAtbCnt;     //主題属性数
    public short shtGrTnCnt;   //座標改変数
    public long lngRecCnt;     //レコード数
    public string strInsYYMM;  //新規挿入年月日
    public string strUpdYYMM;  //最終更新年月日
    public string strDelYYMM;  //削除年月日
    public short shtEvalKbn;   //品質評価区分

    /// <summary>
    /// Strings start as null in a new instance. Merge reads Length on the source's date strings, so
    /// a source must be Reset or otherwise filled before it is merged.
    /// </summary>
    public bool Reset()
    {
      this.strRecType = "";
      this.LAYER = 0;
      this.CODE = 0;
      this.shtAreaCd = 0;
      this.shtInfoCd = 0;
      this.lngElmNo = 0;
      this.shtLvl = 0;
      this.lngElmCnt = 0;
      this.lngGrpCnt = 0;
      this.lngPgnCnt = 0;
      this.lngPlnCnt = 0;
      this.lngCrcCnt = 0;
      this.lngArcCnt = 0;
      this.lngPntCnt = 0;
      this.lngDrnCnt = 0;
      this.lngAntCnt = 0;
      this.lngAtbCnt = 0;
      this.shtGrTnCnt = 0;
      this.lngRecCnt = 0;
      this.strInsYYMM = "";
      this.strUpdYYMM = "";
      this.strDelYYMM = "";
      this.shtEvalKbn = 0;
      return true;
    }

    /// <summary>
    /// 記憶
    /// </summary>
    /// <param name="pData"></param>
    /// <returns></returns>
    public bool Save(DMHead pData)
    {
      // Copies every field, strRecType included, so this instance becomes a field-for-field twin
      // of pData.
      this.strRecType = pData.strRecType;
      this.LAYER = pData.LAYER;
      this.CODE = pData.CODE;
      this.shtAreaCd = pData.shtAreaCd;
      this.shtInfoCd = pData.shtInfoCd;
      this.lngElmNo = pData.lngElmNo;
      this.shtLvl = pData.shtLvl;
      this.lngElmCnt = pData.lngElmCnt;
      this.lngGrpCnt = pData.lngGrpCnt;
      this.lngPgnCnt = pData.lngPgnCnt;
      this.lngPlnCnt = pData.lngPlnCnt;
      this.lngCrcCnt = pData.lngCrcCnt;
      this.lngArcCnt = pData.lngArcCnt;
      this.lngPntCnt = pData.lngPntCnt;
      this.lngDrnCnt = pData.lngDrnCnt;
      this.lngAntCnt = pData.lngAntCnt;
      this.lngAtbCnt = pData.lngAtbCnt;
      this.shtGrTnCnt = pData.shtGrTnCnt;
      this.lngRecCnt = pData.lngRecCnt;
      this.strInsYYMM = pData.strInsYYMM;
      this.strUpdYYMM = pData.strUpdYYMM;
      this.strDelYYMM = pData.strDelYYMM;
      this.shtEvalKbn = pData.shtEvalKbn;
      return true;
    }

    /// <summary>
    /// 未設定値を上書きしない
    /// </summary>
    /// <param name="pData"></param>
    /// <returns></returns>
    public bool Merge(DMHead pData)
    {
      // Codes are only replaced when positive: if this.LAYER is 3 and pData.LAYER is 0, LAYER
      // stays 3.
      if (pData.LAYER > 0) this.LAYER = pData.LAYER;
      if (pData.CODE > 0) this.CODE = pData.CODE;
      if (pData.shtAreaCd > 0) this.shtAreaCd = pData.shtAreaCd;
      if (pData.shtInfoCd > 0) this.shtInfoCd = pData.shtInfoCd;
      // The element number, level, every count except lngRecCnt, and the quality value are copied
      // unconditionally, so a source count of 0 clears this instance's count.
      this.lngElmNo = pData.lngElmNo;
      this.shtLvl = pData.shtLvl;
      this.lngElmCnt = pData.lngElmCnt;
      this.lngGrpCnt = pData.lngGrpCnt;
      this.lngPgnCnt = pData.lngPgnCnt;
      this.lngPlnCnt = pData.lngPlnCnt;
      this.lngCrcCnt = pData.lngCrcCnt;
      this.lngArcCnt = pData.lngArcCnt;
      this.lngPntCnt = pData.lngPntCnt;
      this.lngDrnCnt = pData.lngDrnCnt;
      this.lngAntCnt = pData.lngAntCnt;
      this.lngAtbCnt = pData.lngAtbCnt;
      this.shtGrTnCnt = pData.shtGrTnCnt;
      // lngRecCnt and the three date strings keep their current value unless the source has a
      // positive count or non-empty text; Merge never touches strRecType.
      if (pData.lngRecCnt > 0) this.lngRecCnt = pData.lngRecCnt;
      if (pData.strInsYYMM.Length > 0) this.strInsYYMM = pData.strInsYYMM;
      if (pData.strUpdYYMM.Length > 0) this.strUpdYYMM = pData.strUpdYYMM;
      if (pData.strDelYYMM.Length > 0) this.strDelYYMM = pData.strDelYYMM;
      this.shtEvalKbn = pData.shtEvalKbn;
      return true;
    }
  }
}
