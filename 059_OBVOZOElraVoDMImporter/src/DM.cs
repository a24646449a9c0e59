/*
 * Reads a fixed-column text file one record at a time and parses each record into a holder object
 * kept as a public field, one per record type. A caller opens the file with OpenRead, then for
 * each record calls ReadLine to load the next line into m_strLine, ReadDataType to get its type
 * code, and ReadData to parse it. ReadData may pull further continuation lines through the same
 * reader. The frame record ("M") sets the origin point and coordinate unit that every later
 * coordinate offset is added to or scaled by, so it must be parsed before element records. Header
 * records ("H") fill m_HL or m_HG, and ReadDM_E copies from these into each element record.
 * Problems go to the optional IProgress sink, and some failures throw with Source set to the
 * offending line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace OBVOZO.ElraVo.DMImporter;

/// <summary>
/// Each holder field keeps only the most recent record of its type, because ReadData resets and
/// refills that field every time a record of the type arrives. Readers should copy values out
/// before the next record of the same type is parsed.
/// </summary>
internal class DM
{
    /// <summary>
    /// Stays null when the parameterless constructor is used, and ProgressReport then discards
    /// every message.
    /// </summary>
    private readonly IProgress<Tuple<TraceLevel, int, string, bool>> _Progress;

    /// <summary>入力データの既定文字コード</summary>
    public string InLang
    {
        get
        {
            return m_strInLang;
        }
        set
        {
            // Only an exact, case-sensitive "JIS" changes behaviour: text fields are then passed
            // through UtilString.J2UC. Any other value, including the default "SJIS", leaves the
            // strings as the reader decoded them. The reader itself is opened as shift_jis
            // whatever this property says.
            m_strInLang = value;
        }
    }

    /// <summary>取り込み対象のデータタイプ</summary>
    public List<string> m_TypeLst = [];

    /// <summary>総合ファイル情報レコード</summary>
    public DM_I m_I = new();

    /// <summary>図郭レコード</summary>
    public DM_M m_M = new();

    /// <summary>線</summary>
    public DM_E1 m_E1 = new();
    /// <summary>面</summary>
    public DM_E2 m_E2 = new();
    /// <summary>文字列</summary>
    public DM_E3 m_E3 = new();
    /// <summary>付属情報（文字列属性）</summary>
    public DM_E4 m_E4 = new();
    /// <summary>点</summary>
    public DM_E5 m_E5 = new();
    /// <summary>点（属性あり文字列）</summary>
    public DM_E6 m_E6 = new();
    /// <summary>画像</summary>
    public DM_E7 m_E7 = new();
    /// <summary>アラート</summary>
    public DM_E8 m_E8 = new();
    /// <summary>要素グループ</summary>
    public DM_G m_G = new();
    /// <summary>三角網</summary>
    public DM_T m_T = new();

    /// <summary>階層レベル=1以上の要素データヘッダー</summary>
    private DMHead m_HL = new();
    /// <summary>階層レベル≧3かつ標準分類コード=300～499の要素データヘッダー</summary>
    private DMHead m_HG = new();

    /// <summary>取込データの文字コード初期値</summary>
    private string m_strInLang = "SJIS";

    /// <summary>
    /// 詳細状態
    /// </summary>
    public bool IsVerbose { get; set; } = true;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public DM()
    {
        // The codes are appended in a fixed order; the second constructor chains here, so both
        // constructors produce the same list.
        m_TypeLst.Add("I");
        m_TypeLst.Add("M");
        m_TypeLst.Add("E1");
        m_TypeLst.Add("E2");
        m_TypeLst.Add("E3");
        m_TypeLst.Add("E4");
        m_TypeLst.Add("E5");
        m_TypeLst.Add("E6");
        m_TypeLst.Add("E7");
        m_TypeLst.Add("E8");
        m_TypeLst.Add("G");
        m_TypeLst.Add("T");
    }

    /// <summary>
    /// コンストラクタ（進捗通知先を指定）
    /// </summary>
    /// <param name="progress"></param>
    public DM(IProgress<Tuple<TraceLevel, int, string, bool>> progress) : this()
    {
        // this() runs first, so the type list is already filled when the progress sink is stored.
        _Progress = progress;
    }

    /// <summary>リセット</summary>
    public bool Reset()
    {
        // Closes the reader, which also zeroes the line counter, and clears the cancel flag. It
        // returns true unless CloseRead throws. The parsed record fields keep their values.
        CloseRead();
        m_blCancelRead = false;
        return true;
    }


    /// <summary>
    /// 要素データ(ヘッダーを含む)に結び付くレイヤコードを返す
    /// </summary>
    /// <param name="strType"></param>
    /// <returns></returns>
    public short GetLayerCode(string strType)
    {
        // Returns the LAYER of the last parsed record of the given type. "I", "M", "E8" and
        // unknown codes fall through to 0.
        try
        {
            switch (strType)
            {
                case "E1":
                    return m_E1.LAYER;
                case "E2":
                    return m_E2.LAYER;
                case "E3":
                    return m_E3.LAYER;
                case "E4":
                    return m_E4.LAYER;
                case "E5":
                    return m_E5.LAYER;
                case "E6":
                    return m_E6.LAYER;
                case "E7":
                    return m_E7.LAYER;
                case "G":
                    return m_G.LAYER;
                case "T":
                    return m_T.LAYER;
                case "H":
                    // The level comes from GetDataLvl("H"), which prefers m_HG's level when it is
                    // positive. If that level is 1 the layer comes from m_HL, otherwise from m_HG.
                    // Example: with m_HG.shtLvl = 3 the result is m_HG.LAYER.
                    if (GetDataLvl(strType) == 1) // 標準分類コードに関わらずHLを返す
                        return m_HL.LAYER;
                    else
                        return m_HG.LAYER;
                default:
                    return 0;
            }
        }
        catch (Exception ex)
        {
            // Tags the exception with the current line and rethrows it, so callers can report
            // which input line failed without losing the original stack.
            ex.Source = "'" + m_strLine + "'";
            throw;
        }
    }

    /// <summary>
    /// データレベル（階層レベル）を返す
    /// </summary>
    /// <param name="strType"></param>
    /// <returns></returns>
    public Int16 GetDataLvl(string strType)
    {
        // Returns shtLvl of the last record of that type, or 0 for "I", "M", "E8" and unknown
        // codes.
        try
        {
            switch (strType)
            {
                case "E1":
                    return m_E1.shtLvl;
                case "E2":
                    return m_E2.shtLvl;
                case "E3":
                    return m_E3.shtLvl;
                case "E4":
                    return m_E4.shtLvl;
                case "E5":
                    return m_E5.shtLvl;
                case "E6":
                    return m_E6.shtLvl;
                case "E7":
                    return m_E7.shtLvl;
                case "G":
                    return m_G.shtLvl;
                case "T":
                    return m_T.shtLvl;
                case "H":
                    // For headers, a positive m_HG level wins; otherwise m_HL's level is returned.
                    // This is the same rule GetLayerCode relies on.
                    if (m_HG.shtLvl > 0)
                        return m_HG.shtLvl;
                    else
                        return m_HL.shtLvl;
                default:
                    return 0;
            }
        }
        catch (Exception ex)
        {
            ex.Source = "'" + m_strLine + "'";
            throw;
        }
    }

    /// <summary>
    /// Z値を含むか
    /// </summary>
    /// <param name="strType"></param>
    /// <returns></returns>
    public Boolean HasZ(string strType)
    {
        // shtDataKbn 3 is the value for which ReadFig reads an X, Y and Z per point, while 2 reads
        // only X and Y. That makes this true only for E1–E6 records whose data code is 3; E7, G, T
        // and the rest give false.
        try
        {
            switch (strType)
            {
                case "E1":
                    return (m_E1.shtDataKbn == 3);
                case "E2":
                    return (m_E2.shtDataKbn == 3);
                case "E3":
                    return (m_E3.shtDataKbn == 3);
                case "E4":
                    return (m_E4.shtDataKbn == 3);
                case "E5":
                    return (m_E5.shtDataKbn == 3);
                case "E6":
                    return (m_E6.shtDataKbn == 3);
                default:
                    return false;
            }
        }
        catch (Exception ex)
        {
            ex.Source = "'" + m_strLine + "'";
            throw;
        }
    }

    /// <summary>
    /// Returns the point held by the E5, E6 or E7 record field itself, not a new object. Any other
    /// type gives null.
    /// </summary>
    public DMPoint GetPoint(string strType)
    {
        try
        {
            DMPoint pntVal = null;
            switch (strType)
            {
                case "E5":
                    // For E5 this point is overwritten by ReadData with the first coordinate read
                    // from the continuation line. For E6 and E7 it holds the reference point
                    // ReadDM_E took from the record line.
                    pntVal = m_E5.pPnt;
                    break;
                case "E6":
                    pntVal = m_E6.pPnt;
                    break;
                case "E7":
                    pntVal = m_E7.pPnt;
                    break;
                default:
                    return null;
            }
            return pntVal;
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Returns the polygon held by the M, E1, E2, E3 or E4 record. For M it is the closed
    /// five-point frame outline; every other type gives null.
    /// </summary>
    public DMPoly GetPoly(string strType)
    {
        try
        {
            DMPoly pPoly = null;
            switch (strType)
            {
                case "M":
                    pPoly = m_M.pPoly;
                    break;
                case "E1":
                    pPoly = m_E1.pPoly;
                    break;
                case "E2":
                    pPoly = m_E2.pPoly;
                    break;
                case "E3":
                    pPoly = m_E3.pPoly;
                    break;
                case "E4":
                    pPoly = m_E4.pPoly;
                    break;
                default:
                    return null;
            }
            return pPoly;
        }
        catch
        {
            throw;
        }
    }

    #region //ファイル読み取り処理

    long m_lngLine;

    /// <summary>現在読んでいる行番号</summary>
    public long PosRead
    {
        // Counts the skipped blank lines in skip mode too, so it matches the physical line number
        // in the file.
        get { return m_lngLine; }
    }

    /// <summary>
    /// 現在読んでいる行のデータ
    /// </summary>
    public string CurrentRead
    {
        // After ReadLine reports end of file this is null, and ReadDataType would then throw.
        get { return m_strLine; }
    }

    /// <summary>ファイル名</summary>
    private string m_strFile;
    /// <summary>読み込みストリーム</summary>
    private StreamReader m_fileReader;
    /// <summary>読み込み処理のキャンセル</summary>
    private bool m_blCancelRead;
    /// <summary>現在読んでいる行</summary>
    private string m_strLine;
    /// <summary>ファイルを開く</summary>
    /// <param name="strFile">ファイル名（フルパス）</param>
    public bool OpenRead(string strFile)
    {
        try
        {
            // Closing any previous reader first means OpenRead can be called repeatedly on one
            // instance. The stored file name is used later as a fallback frame identifier.
            CloseRead();
            //データセットの読み込みストリームを作る
            m_lngLine = 0;
            m_strFile = strFile;
            m_blCancelRead = false;
            // Code-page encodings such as shift_jis are not available on .NET Core and later until
            // this provider is registered. Without it, Encoding.GetEncoding on the next line would
            // fail.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // The encoding is fixed here. InLang only changes the later J2UC conversion of text
            // fields.
            m_fileReader = new StreamReader(strFile, Encoding.GetEncoding("shift_jis"));
        }
        catch
        {
            throw;
        }
        // Returns true on success; failures surface only as exceptions.
        return true;
    }
    /// <summary>ファイルを閉じる</summary>
    public bool CloseRead()
    {
        try
        {
            // The counter is zeroed even when no reader is open, so calling CloseRead twice is
            // harmless.
            m_lngLine = 0;
            //StreamReaderを破棄する
            if (m_fileReader != null)
            {
                m_fileReader.Close();
                m_fileReader.Dispose();
                m_fileReader = null;
            }
        }
        catch
        {
            throw;
        }
        return true;
    }

    /// <summary>行を読む</summary>
    /// <param name="blSkip">空白行を無視する</param>
    public bool ReadLine(bool blSkip = false)
    {
        // Returns true when a line was loaded into m_strLine and false at end of file. A pending
        // cancel request also returns true, but without reading anything, so m_strLine still holds
        // the previous line.
        try
        {
            //ファイル読み込みのキャンセル要求があったら、キャンセルして戻る
            if (m_blCancelRead)
            {
                // The cancel request is consumed: it affects only this one call.
                m_blCancelRead = false;
                return true;
            }
            if (blSkip == false)
            {
                //次の行を読んで戻る
                m_lngLine++;
                // Requires a prior OpenRead; with no reader open, m_fileReader is null here. In
                // this mode the line is kept as is, with no control-code removal.
                m_strLine = m_fileReader.ReadLine();
                if (m_strLine == null)//EOFフラグが立っていると戻る
                {
                    return false;
                }
            }
            else
            {
                //次の行を読んで戻る
                m_strLine = "";
                // Skip mode keeps reading until a line has a character other than a space or '0'.
                // Example: "000 00" is skipped, while "E1..." is kept. The loop starts from "" so
                // at least one line is read. The check runs on the line after RemoveCtrlCode, and
                // a line made only of tabs counts as content.
                while (m_strLine.Replace(" ", "").Replace("0", "") == "")//空白と0を削除した結果空だったら
                {
                    m_lngLine++;
                    m_strLine = m_fileReader.ReadLine();
                    if (m_strLine == null)//EOFフラグが立っていると戻る
                    {
                        // Blank lines read before end of file are still counted in m_lngLine.
                        return false;
                    }
                    // 制御コード「^」があるかもしれない
                    m_strLine = UtilString.RemoveCtrlCode(m_strLine);
                }
            }
        }
        catch
        {
            throw;
        }
        return true;
    }

    /// <summary>
    /// データタイプを読んで変数に格納する。
    /// 2バイト目まで(英字でなければ、空白とする)
    /// </summary>
    /// <param name="nochk">true=空文字のまま返す</param>
    /// <returns></returns>
    public string ReadDataType(Boolean nochk = false)
    {
        try
        {
            // Needs a line at least two characters long. A null or shorter line makes Substring
            // throw. Trimming turns "I " into "I", so one-letter codes compare equal to "I", "M",
            // "G", "T" and "H".
            string strType = m_strLine.Substring(0, 2).Trim();
            if (nochk)
            {
                // With nochk the trimmed code is returned unchecked, even when it is empty or
                // numeric.
                return strType;
            }

            if (string.IsNullOrEmpty(strType))
            {
                throw new Exception("DM レコード タイプが認識できません");
            }
            // Only the first character is tested with UtilString.IsAlpha. "E1" passes, while "12"
            // and a code trimmed down to "1" throw.
            if (!UtilString.IsAlpha(strType, 0))
            {
                throw new Exception("DM レコード タイプが認識できません");
            }
            return strType;
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// データタイプごとにデータを読み込む
    /// </summary>
    /// <param name="strType">レコードのデータタイプ(アスキーコードの1,2桁目)</param>
    public int ReadData(string strType)
    {
        // Returns 1 when the record was parsed, -1 when the type-specific reader returned false
        // (end of file mid-record, type mismatch or an unsupported data code), and 0 for a type it
        // does not handle. For 0, nothing is reset or read. Each branch resets the holder first,
        // so no fields survive from the previous record of that type.
        try
        {
            switch (strType)
            {
                case "I":
                    m_I.Reset();
                    if (ReadData(ref m_I) == false)
                    {
                        return -1;
                    }
                    break;
                case "M":
                    m_M.Reset();
                    if (ReadData(ref m_M) == false)
                    {
                        return -1;
                    }
                    break;
                case "E1":
                    m_E1.Reset();
                    if (ReadData(ref m_E1) == false)
                    {
                        return -1;
                    }
                    break;
                case "E2":
                    m_E2.Reset();
                    if (ReadData(ref m_E2) == false)
                    {
                        return -1;
                    }
                    break;
                case "E3":
                    m_E3.Reset();
                    if (ReadData(ref m_E3) == false)
                    {
                        return -1;
                    }
                    break;
                case "E4":
                    m_E4.Reset();
                    if (ReadData(ref m_E4) == false)
                    {
                        return -1;
                    }
                    break;
                case "E5":
                    m_E5.Reset();
                    if (ReadData(ref m_E5) == false)
                    {
                        return -1;
                    }
                    break;
                case "E6":
                    m_E6.Reset();
                    if (ReadData(ref m_E6) == false)
                    {
                        return -1;
                    }
                    break;
                case "E7":
                    m_E7.Reset();
                    if (ReadData(ref m_E7) == false)
                    {
                        return -1;
                    }
                    break;
                case "E8":
                    m_E8.Reset();
                    if (ReadData(ref m_E8) == false)
                    {
                        return -1;
                    }
                    break;
                case "G":
                    m_G.Reset();
                    if (ReadData(ref m_G) == false)
                    {
                        return -1;
                    }
                    break;
                case "T":
                    m_T.Reset();
                    if (ReadData(ref m_T) == false)
                    {
                        return -1;
                    }
                    break;
                case "H":
                    // 標準分類コードに関係なく[階層レベル]=1はHLに格納したほうがよい
                    if (UtilString.ToSht(m_strLine.Substring(16, 2).Trim()) == 1)
                    {
                        m_HL.Reset();
                        m_HG.Reset();
                        if (ReadHead(ref m_HL) == false)
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        // A header of any other level replaces only m_HG and leaves the current
                        // level-1 header in m_HL in place.
                        m_HG.Reset();
                        if (ReadHead(ref m_HG) == false)
                        {
                            return -1;
                        }
                    }
                    break;
                default:
                    return 0;
            }
            return 1;
        }
        catch (Exception ex)
        {
            // Same tagging as the getters: the current line becomes the exception Source before
            // rethrowing.
            ex.Source = "'" + m_strLine + "'";
            throw;
        }
    }

    #region ●各データ内容の読み込み

    private bool ReadData(ref DM_I pData)
    {
        int intPst = 0;
        int intLen = 0;
        try
        {
            // A type mismatch returns false, which ReadData turns into -1.
            if (ReadDataType() != "I")
                return false;

            intPst = 37;
            intLen = 2;
            // Reads a 2-column count at column 37 and a 4-column count at column 39.
            pData.shtRecCnt = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst = 39;
            intLen = 4;
            pData.shtCdCnt = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());

            // The lines that follow are skipped unparsed, as many as the two counts added
            // together. Example: 3 and 10 skip 13 lines. A sum of zero or less skips none.
            for (int i = 0; i < (pData.shtRecCnt + pData.shtCdCnt); i++)
            {
                if (!ReadLine(false))
                    return false;
            }
        }
        catch
        {
            throw;
        }
        return true;
    }
    /// <summary>
    /// Parses the frame record, which spans a main line, a coordinate line, a neighbour line, and
    /// for each revision (shtEditCnt + 1 of them) two lines plus shtPhRec photo lines. Error-level
    /// field failures throw. Warnings only make the return value false. At the end it stores the
    /// lower-left corner as the origin that all element coordinates are offset from, and builds a
    /// closed outline.
    /// </summary>
    private bool ReadData(ref DM_M pData)
    {
        bool bret = true;
        int intPos = 0;
        int intLen = 0;
        double dblFrX = 0, dblFrY = 0, dblOlX = 0, dblOlY = 0, dblFrXs = 0, dblFrYs = 0, dblOlXs = 0, dblOlYs = 0;
        double dblFrXFrac = 0, dblFrYFrac = 0, dblOlXFrac = 0, dblOlYFrac = 0, dblOlXsFrac = 0, dblOlYsFrac = 0, dblFrXsFrac = 0, dblFrYsFrac = 0;
        bool warn = false;

        // Unlike the other readers, a wrong type here throws instead of returning false.
        if (ReadDataType() != "M")
            throw new Exception("図郭レコードではありません:" + m_strLine);

        intPos = 2;
        intLen = 8;
        pData.strId = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
        if (string.IsNullOrEmpty(pData.strId))
        {
            // Falls back to the file name without extension, cut by SubStringB at 24, even though
            // the field read from the line is 8 columns wide. m_strFile must already have been set
            // by OpenRead.
            pData.strId = UtilString.SubStringB(Path.GetFileNameWithoutExtension(m_strFile), 0, 24);
            string msg = "[図郭識別番号] が存在しないためファイル名で代用します";
            ProgressReport(TraceLevel.Warning, msg);
        }
        // The result is discarded, so a non-alphanumeric identifier is only reported as a warning
        // and the parse continues.
        chkAlphaNumeric(pData.strId, "図郭識別番号", true);

        intPos += intLen;
        intLen = 20;
        pData.strName = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
        if (m_strInLang == "JIS")
        {
            pData.strName = UtilString.J2UC(pData.strName);
        }

        intPos += intLen;
        intLen = 5;
        // Accepts 250 or any positive multiple of 500. 1000 and 2500 pass, while 750 is reported.
        // Failure of the check only warns, and lngScale keeps the parsed 750. Because nullable is
        // false, an empty field goes through parsing instead of being accepted. The scale later
        // picks the divisor applied to the corner fractions.
        parseVal<Int64>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.lngScale, "地図情報レベル", EventLogEntryType.Warning, false
            , fnc: (v) => { return (v >= 500 && (v % 500) == 0) || v == 250; }
            );

        intPos += intLen;
        intLen = 30;
        pData.strTitle = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
        if (m_strInLang == "JIS")
        {
            pData.strTitle = UtilString.J2UC(pData.strTitle);
        }

        intPos += intLen;
        intLen = 2;
        // The edit count sets how many revision blocks are read below. When it is unparsable or
        // negative it is forced to 0, so exactly one block is still read, and the record is marked
        // as not fully valid.
        if (!parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.shtEditCnt, "修正回数", fnc: (v) => { return v >= 0; }
            , level: EventLogEntryType.Warning))
        {
            pData.shtEditCnt = 0;
            bret = false;
        }

        intPos += intLen;
        intLen = 1;
        // Version values above 1 only warn. An empty field is accepted, with the value 0.
        parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.shtVer, "バージョン"
            , fnc: (v) => { return (v <= 1); }
            , level: EventLogEntryType.Warning);


        // The next line holds the corner coordinates, counts and unit. Reaching end of file here
        // ends the parse with false.
        if (!ReadLine(false))
            return false;

        intPos = 0;
        intLen = 7;
        dblFrX = 0;
        // Error level with nullable false means that an empty or malformed corner throws out of
        // parseVal. The exception leaves this method and gets the current line as Source in
        // ReadData.
        parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblFrX, "図郭座標左下X", EventLogEntryType.Error, false);

        intPos += intLen;
        intLen = 7;
        dblFrY = 0;
        parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblFrY, "図郭座標左下Y", EventLogEntryType.Error, false);

        intPos += intLen;
        intLen = 7;
        dblOlX = 0;
        parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblOlX, "図郭座標右上X", EventLogEntryType.Error, false);

        intPos += intLen;
        intLen = 7;
        dblOlY = 0;
        parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblOlY, "図郭座標右上Y", EventLogEntryType.Error, false);

        // Identical lower-left and upper-right values on either axis would give a frame with no
        // width or height, so parsing stops with an exception.
        if (dblFrX == dblOlX)
            throw new Exception("[図郭座標左下X] と[図郭座標右上X] が一致しています:" + dblFrX.ToString());
        if (dblFrY == dblOlY)
            throw new Exception("[図郭座標左下Y] と[図郭座標右上Y] が一致しています:" + dblFrY.ToString());

        // The four corners take columns 0–27. Three columns are skipped, so the element count
        // starts at column 31, the record count at 37, the unit at 44, and the four optional
        // corners at 47, 54, 61 and 68.
        intPos += intLen + 3;
        intLen = 6;
        parseVal<Int64>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.lngElmCnt, "要素数", EventLogEntryType.Error, false
            , fnc: (v) => { return (v > 0); }
            );

        intPos += intLen;
        intLen = 7;
        parseVal<Int64>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.lngRecCnt, "レコード数", EventLogEntryType.Error, false
            , fnc: (v) => { return (v > 0); }
            );

        intPos += intLen;
        intLen = 3;
        // Only 1, 10 and 999 pass, and anything else just warns. ToM divides by 1000 for unit 1
        // and by 100 for unit 10, and leaves values unchanged for every other unit.
        parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.shtUnit, "座標値の単位", EventLogEntryType.Warning, false
            , fnc: (v) => { return v == 1 || v == 10 || v == 999; }
            );

        intPos += intLen;
        intLen = 7;
        dblOlXs = 0;
        parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblOlXs, "図郭座標左上X", EventLogEntryType.Warning);
        // A zero or empty optional corner is rebuilt from the two required ones, which gives an
        // axis-aligned rectangle. Example: lower-left (0,0) and upper-right (500,400) yield
        // upper-left (0,400) and lower-right (500,0).
        if (dblOlXs == 0)
            dblOlXs = dblFrX;

        intPos += intLen;
        intLen = 7;
        dblOlYs = 0;
        parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblOlYs, "図郭座標左上Y", EventLogEntryType.Warning);
        if (dblOlYs == 0)
            dblOlYs = dblOlY;

        intPos += intLen;
        intLen = 7;
        dblFrXs = 0;
        parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblFrXs, "図郭座標右下X", EventLogEntryType.Warning);
        if (dblFrXs == 0)
            dblFrXs = dblOlX;

        intPos += intLen;
        intLen = 7;
        dblFrYs = 0;
        parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblFrYs, "図郭座標右下Y", EventLogEntryType.Warning);
        if (dblFrYs == 0)
            dblFrYs = dblFrY;

        intPos += intLen + 6;
        intLen = 3;
        // After the last optional corner at column 68 and six more skipped columns, this 3-column
        // field sits at column 81.
        Int16 shtCmr = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPos, intLen).Trim());
        if (shtCmr > 1)
        {
            // Each step above 1 adds 10,000,000 to the record count. Example: 3 adds 20,000,000. A
            // value of 0 or 1 leaves the count unchanged.
            pData.lngRecCnt += (shtCmr - 1) * 10000000;
        }


        // Everything from the neighbour line onward is wrapped so that an exception becomes a
        // warning and a false result. The frame outline is still built afterwards from whatever
        // corner values were read.
        try //イレギュラー
        {

            intPos = 0;
            intLen = 8;

            if (ReadLine(false) == false)
                return false;

            // Eight identifiers of 8 columns each fill columns 0–63. An empty identifier passes
            // chkAlphaNumeric because it has no disallowed character.
            pData.strNid1 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
            bret &= chkAlphaNumeric(pData.strNid1, "隣接図郭識別番号1");
            intPos += intLen;
            intLen = 8;
            pData.strNid2 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
            bret &= chkAlphaNumeric(pData.strNid2, "隣接図郭識別番号2");
            intPos += intLen;
            intLen = 8;
            pData.strNid3 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
            bret &= chkAlphaNumeric(pData.strNid3, "隣接図郭識別番号3");
            intPos += intLen;
            intLen = 8;
            pData.strNid4 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
            bret &= chkAlphaNumeric(pData.strNid4, "隣接図郭識別番号4");
            intPos += intLen;
            intLen = 8;
            pData.strNid5 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
            bret &= chkAlphaNumeric(pData.strNid5, "隣接図郭識別番号5");
            intPos += intLen;
            intLen = 8;
            pData.strNid6 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
            bret &= chkAlphaNumeric(pData.strNid6, "隣接図郭識別番号6");
            intPos += intLen;
            intLen = 8;
            pData.strNid7 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
            bret &= chkAlphaNumeric(pData.strNid7, "隣接図郭識別番号7");
            intPos += intLen;
            intLen = 8;
            pData.strNid8 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
            bret &= chkAlphaNumeric(pData.strNid8, "隣接図郭識別番号8");

            // Each revision overwrites the same fields, so only the last block's values remain
            // afterwards. The eann suffix marks messages from blocks after the first with their
            // revision number.
            for (int Num = 0; Num <= pData.shtEditCnt; Num++)
            {
                string eann = (Num > 0) ? "(修正" + Num.ToString() + ")" : "";

                if (ReadLine(false) == false)
                    return false;

                intPos = 0;
                intLen = 4;
                pData.strCrYYMM = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
                bret &= chkNengetu(pData.strCrYYMM, "作成年月" + eann);
                intPos += intLen;
                intLen = 4;

                pData.strInYYMM = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
                bret &= chkNengetu(pData.strInYYMM, "現地調査年月" + eann);
                intPos += intLen;
                intLen = 1;
                bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.shtPhCrs, "撮影コース数" + eann
                    , level: EventLogEntryType.Warning);

                intPos += intLen;
                intLen = 1;
                bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.shtPhRec, "撮影レコード数" + eann
                    , level: EventLogEntryType.Warning);
                // Course and photo-record counts must both be zero or both be positive; a mismatch
                // warns and marks the record invalid.
                if (pData.shtPhCrs > 0 && pData.shtPhRec == 0)
                {
                    string msg = ("[撮影コース数](" + pData.shtPhCrs.ToString() + ") が存在しますが[撮影レコード数](0) が存在しません");
                    ProgressReport(TraceLevel.Warning, msg);
                    bret = false;
                }
                if (pData.shtPhCrs == 0 && pData.shtPhRec > 0)
                {
                    string msg = ("[撮影レコード数](" + pData.shtPhRec.ToString() + ") が存在しますが[撮影コース数](0) が存在しません");
                    ProgressReport(TraceLevel.Warning, msg);
                    bret = false;
                }

                intPos += intLen;
                intLen = 30;
                pData.strInpMc = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
                if (m_strInLang == "JIS")
                {
                    pData.strInpMc = UtilString.J2UC(pData.strInpMc);
                }

                intPos += intLen;
                intLen = 30;
                pData.strAppNo = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
                if (m_strInLang == "JIS")
                {
                    pData.strAppNo = UtilString.J2UC(pData.strAppNo);
                }

                intPos += intLen;
                intLen = 1;
                bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.shtSprfCd, "測地成果識別コード" + eann
                    , fnc: (v) => { return (0 <= v && v <= 3); }
                    , level: EventLogEntryType.Warning);

                intPos += intLen;
                intLen = 1;
                // This check and the next use the default Information level, so a failure is
                // reported as Info but still clears bret.
                bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.shtSepCd, "図郭識別コード" + eann
                    , fnc: (v) => { return (v == 0 || v == 1); }
                    );

                intPos += intLen;
                intLen = 1;
                bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.shtCnvCd, "変換手法識別コード" + eann
                    , fnc: (v) => { return (0 <= v && v <= 3) || v == 9; }
                    );

                if (ReadLine(false) == false)
                    return false;

                intPos = 0;
                intLen = 40;
                pData.strOgnz = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
                if (m_strInLang == "JIS")
                {
                    pData.strOgnz = UtilString.J2UC(pData.strOgnz);
                }

                // warn is reset to true in every revision block and turned false if any of the
                // eight fraction fields fails to parse. After the loop, only the last block
                // decides whether fractions are applied. An empty fraction passes and counts as 0.
                warn = true;

                intPos += intLen;
                // The organization name takes columns 0–39. After it come eight 4-column
                // fractions, at 40, 44, … 68, in the order lower-left, upper-right, upper-left and
                // lower-right, each as an X and Y pair.
                intLen = 5 - 1;
                bool er = parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblFrXFrac, "図郭座標端数左下X" + eann
                    , level: EventLogEntryType.Warning);
                bret &= er; warn &= er;

                intPos += intLen;
                intLen = 5 - 1;
                er = parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblFrYFrac, "図郭座標端数左下Y" + eann
                    , level: EventLogEntryType.Warning);
                bret &= er; warn &= er;

                intPos += intLen;
                intLen = 5 - 1;
                er = parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblOlXFrac, "図郭座標端数右上X" + eann
                    , level: EventLogEntryType.Warning);
                bret &= er; warn &= er;

                intPos += intLen;
                intLen = 5 - 1;
                er = parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblOlYFrac, "図郭座標端数右上Y" + eann
                    , level: EventLogEntryType.Warning);
                bret &= er; warn &= er;

                intPos += intLen;
                intLen = 5 - 1;
                er = parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblOlXsFrac, "図郭座標端数左上X" + eann
                    , level: EventLogEntryType.Warning);
                bret &= er; warn &= er;

                intPos += intLen;
                intLen = 5 - 1;
                er = parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblOlYsFrac, "図郭座標端数左上Y" + eann
                    , level: EventLogEntryType.Warning);
                bret &= er; warn &= er;

                intPos += intLen;
                intLen = 5 - 1;
                er = parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblFrXsFrac, "図郭座標端数右下X" + eann
                    , level: EventLogEntryType.Warning);
                bret &= er; warn &= er;

                intPos += intLen;
                intLen = 5 - 1;
                er = parseVal<double>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out dblFrYsFrac, "図郭座標端数右下Y" + eann
                    , level: EventLogEntryType.Warning);
                bret &= er; warn &= er;

                // Every photo line is consumed to keep the reader aligned, but only the first is
                // parsed. Any further lines are read and discarded.
                for (int i = 0; i < pData.shtPhRec; i++)
                {
                    if (ReadLine(false) == false)
                        return false;

                    if (i <= 0)
                    {
                        intPos = 0;
                        intLen = 4;
                        // Each photo set is 22 columns wide: course 0–3, year-month 4–7, scale
                        // 8–12, count 13, first number 14–17, last number 18–21. The second set
                        // starts at 22 and the third at 44.
                        pData.strPhCrs1 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
                        bret &= chkAlphaNumeric(pData.strPhCrs1, "撮影コース番号1" + eann);

                        intPos += intLen;
                        intLen = 4;
                        pData.strPhYM1 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
                        bret &= chkNengetu(pData.strPhYM1, "撮影年月1" + eann);

                        intPos += intLen;
                        intLen = 5;
                        bret &= parseVal<Int64>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim()
                            , out pData.lngPhScl1, "写真縮尺1" + eann);

                        intPos += intLen;
                        intLen = 1;
                        bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim()
                            , out pData.shtPhCnt1, "写真枚数1" + eann);

                        intPos += intLen;
                        intLen = 4;
                        bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim()
                            , out pData.shtPhStrt1, "写真始点番号1" + eann);

                        intPos += intLen;
                        intLen = 4;
                        bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim()
                            , out pData.shtPhEnd1, "写真終点番号1" + eann);

                        intPos += intLen;
                        intLen = 4;
                        pData.strPhCrs2 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
                        bret &= chkAlphaNumeric(pData.strPhCrs2, "撮影コース番号2" + eann);

                        intPos += intLen;
                        intLen = 4;
                        pData.strPhYM2 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
                        bret &= chkNengetu(pData.strPhYM2, "撮影年月2" + eann);

                        intPos += intLen;
                        intLen = 5;
                        bret &= parseVal<Int64>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim()
                            , out pData.lngPhScl2, "写真縮尺2" + eann);

                        intPos += intLen;
                        intLen = 1;
                        bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim()
                            , out pData.shtPhCnt2, "写真枚数2" + eann);

                        intPos += intLen;
                        intLen = 4;
                        bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim()
                            , out pData.shtPhStrt2, "写真始点番号2" + eann);

                        intPos += intLen;
                        intLen = 4;
                        bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim()
                            , out pData.shtPhEnd2, "写真終点番号2" + eann);

                        intPos += intLen;
                        intLen = 4;
                        pData.strPhCrs3 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
                        bret &= chkAlphaNumeric(pData.strPhCrs3, "撮影コース番号3" + eann);

                        intPos += intLen;
                        intLen = 4;
                        pData.strPhYM3 = UtilString.SubStringB(m_strLine, intPos, intLen).Trim();
                        bret &= chkNengetu(pData.strPhYM3, "撮影年月3" + eann);

                        intPos += intLen;
                        intLen = 5;
                        bret &= parseVal<Int64>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.lngPhScl3, "写真縮尺3" + eann);

                        intPos += intLen;
                        intLen = 1;
                        bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.shtPhCnt3, "写真枚数3" + eann);

                        intPos += intLen;
                        intLen = 4;
                        bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.shtPhStrt3, "写真始点番号3" + eann);

                        intPos += intLen;
                        intLen = 4;
                        bret &= parseVal<Int16>(UtilString.SubStringB(m_strLine, intPos, intLen).Trim(), out pData.shtPhEnd3, "写真終点番号3" + eann);
                    }
                }

            }

        }
        catch (Exception ex)
        {
            // Ends the remaining line reads early. The fractions are applied below only when warn
            // was left true.
            ProgressReport(TraceLevel.Warning, ex.Message);
            bret = false;
        }

        // 図郭原点スライド
        if (warn)
        {
            // The divisor depends on the map scale: 1000 at scale 1000 or below, 100 above it.
            // Example: scale 500, corner 12345, fraction 250 gives 12345.25. Scale 2500, fraction
            // 25 also adds 0.25. The corners themselves are not passed through ToM.
            if (pData.lngScale <= 1000)
            {
                dblFrX += (dblFrXFrac / 1000);
                dblFrY += (dblFrYFrac / 1000);

                dblOlX += (dblOlXFrac / 1000);
                dblOlY += (dblOlYFrac / 1000);

                dblOlXs += (dblOlXsFrac / 1000);
                dblOlYs += (dblOlYsFrac / 1000);

                dblFrXs += (dblFrXsFrac / 1000);
                dblFrYs += (dblFrYsFrac / 1000);
            }
            else
            {
                dblFrX += (dblFrXFrac / 100);
                dblFrY += (dblFrYFrac / 100);

                dblOlX += (dblOlXFrac / 100);
                dblOlY += (dblOlYFrac / 100);

                dblOlXs += (dblOlXsFrac / 100);
                dblOlYs += (dblOlYsFrac / 100);

                dblFrXs += (dblFrXsFrac / 100);
                dblFrYs += (dblFrYsFrac / 100);
            }
        }

        // This point is the origin that ReadDM_E, ReadFig and the G and T readers add their
        // ToM-scaled offsets to. Element records read before any frame record use whatever a fresh
        // or reset m_M holds.
        pData.pPnt.dblX = dblFrX;
        pData.pPnt.dblY = dblFrY;

        // The outline runs lower-left, lower-right, upper-right, upper-left and back to
        // lower-left, so it is closed with five points.
        pData.pPoly.AddPnt(dblFrX, dblFrY);
        pData.pPoly.AddPnt(dblFrXs, dblFrYs);
        pData.pPoly.AddPnt(dblOlX, dblOlY);
        pData.pPoly.AddPnt(dblOlXs, dblOlYs);
        pData.pPoly.AddPnt(dblFrX, dblFrY);

        return bret;
    }

    /// <summary>
    /// 数値の変換に失敗したらdefault(T)を返す
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="str"></param>
    /// <param name="fnc"></param>
    /// <returns></returns>
    private bool parseVal<T>(string str, out T outval, string fldname, EventLogEntryType level = EventLogEntryType.Information, bool nullable = true, Func<T, bool> fnc = null)
    {
        // An empty value with nullable true succeeds with default(T). Otherwise the string is
        // converted, and the predicate runs only if conversion worked. When only the predicate
        // fails, outval keeps the converted value; when conversion fails, it is default(T). At
        // Error level the message is reported and then thrown. At every other level it is reported
        // and false is returned.
        outval = default; // 変換に失敗したらdefault(T)
        // 必須でない場合（デフォルト）はパス
        if (nullable && string.IsNullOrEmpty(str))
            return true;

        // 数値の型変換
        bool ok = TryParse<T>(str, ref outval);
        // 行いたい検査
        if (!ok || (null != fnc && !fnc(outval)))
        {
            string ermsg = "[" + fldname + "] が不適切です:" + str;
            // Warning maps to TraceLevel.Warning. Information and any other EventLogEntryType map
            // to Info, which ProgressReport drops when IsVerbose is false, while Error is still
            // delivered.
            switch (level)
            {
                case EventLogEntryType.Error:
                    ProgressReport(TraceLevel.Error, ermsg);
                    throw new Exception(ermsg);
                case EventLogEntryType.Warning:
                    ProgressReport(TraceLevel.Warning, ermsg);
                    break;
                default:
                    ProgressReport(TraceLevel.Info, ermsg);
                    break;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Converts through the TypeDescriptor converter for T. Any exception from conversion,
    /// including one thrown for an unparsable string, is turned into false, and outval then keeps
    /// the value it had before the call.
    /// </summary>
    private bool TryParse<T>(string str, ref T outval)
    {
        try
        {
            var tc = TypeDescriptor.GetConverter(typeof(T));
            if (null == tc)
                return false;

            outval = (T)tc.ConvertFromString(str);
            return true;
        }
        catch
        {
            return false;
        }
    }

    private bool chkAlphaNumeric(string str, string fldname, bool warning = false)
    {
        // The pattern matches any character outside ASCII letters and digits. Interior spaces,
        // symbols and full-width characters are reported, while an empty string passes.
        if (System.Text.RegularExpressions.Regex.IsMatch(str, @"[^a-zA-Z0-9]"))
        {
            string msg = "[" + fldname + "] に英数字以外が含まれています:"
                + str;
            // The warning flag only picks the report level; the return value is false either way.
            if (warning)
                ProgressReport(TraceLevel.Warning, msg);
            else
                ProgressReport(TraceLevel.Info, msg);

            return false;
        }

        return true;
    }

    private bool chkNengetu(string nengetu, string fldname)
    {
        // An empty value is accepted, so missing dates never fail this check.
        if (string.IsNullOrEmpty(nengetu))
            return true;

        string yy = UtilString.SubStringB(nengetu, 0, 2);
        Int16 rtn = 0;
        // The first two characters are read as a year. It fails when unparsable, negative, or when
        // 2000 plus the value is later than the current clock year. The same input can therefore
        // pass or fail depending on the date the program runs.
        if (!Int16.TryParse(yy, out rtn) || (2000 + rtn) > DateTime.Now.Year || rtn < 0)
        {
            string msg = "[" + fldname + "] の年が不適切です:"
                + nengetu;
            ProgressReport(TraceLevel.Info, msg);
            return false;
        }
        string mm = UtilString.SubStringB(nengetu, 2, 2);
        rtn = 0;
        // Month values from 0 to 12 are accepted; 13 or a non-numeric month is reported at Info
        // level.
        if (!Int16.TryParse(mm, out rtn) || rtn > 12 || rtn < 0)
        {
            string msg = "[" + fldname + "] の月が不適切です:"
                + nengetu;
            ProgressReport(TraceLevel.Info, msg);
            return false;
        }

        return true;
    }

    private bool ReadData(ref DM_E1 pData)
    {
        try
        {
            // The local refers to pData through its base type DM_E, because a ref argument must
            // match the parameter type exactly. ReadDM_E fills the shared header fields, and
            // lngRecCnt and shtDataKbn are then read back through pData.
            DM_E base_fig = pData;
            if (ReadDM_E(ref base_fig) == false)
            {
                return false;
            }
            // A record count of zero warns and returns true without reading coordinate lines. The
            // polygon stays as Reset left it, and the next line read is the following record.
            if (pData.lngRecCnt == 0)
            {
                ProgressReport(TraceLevel.Warning, "実体のないデータです（レコード数=0）：" + m_strLine);
                return true;
            }
            // Appends shtDataCnt points to the record's polygon. A data code other than 2 or 3
            // makes ReadFig return false, and ReadData then gives -1.
            if (ReadFig(pData.shtDataKbn, pData.shtDataCnt, ref pData.pPoly) == false)
            {
                return false;
            }
        }
        catch
        {
            throw;
        }
        return true;
    }
    private bool ReadData(ref DM_E2 pData)
    {
        try
        {
            // Same flow as E1: shared header fields, a zero-record warning, then shtDataCnt
            // coordinates appended to pPoly.
            DM_E base_fig = pData;
            if (ReadDM_E(ref base_fig) == false)
            {
                return false;
            }
            if (pData.lngRecCnt == 0)
            {
                ProgressReport(TraceLevel.Warning, "実体のないデータです（レコード数=0）：" + m_strLine);
                return true;
            }
            if (ReadFig(pData.shtDataKbn, pData.shtDataCnt, ref pData.pPoly) == false)
            {
                return false;
            }

        }
        catch
        {
            throw;
        }
        return true;
    }
    private bool ReadData(ref DM_E3 pData)
    {
        try
        {
            // Same flow as E1, so E3 also ends with a polygon of shtDataCnt points.
            DM_E base_fig = pData;
            if (ReadDM_E(ref base_fig) == false)
            {
                return false;
            }
            if (pData.lngRecCnt == 0)
            {
                ProgressReport(TraceLevel.Warning, "実体のないデータです（レコード数=0）：" + m_strLine);
                return true;
            }
            if (ReadFig(pData.shtDataKbn, pData.shtDataCnt, ref pData.pPoly) == false)
            {
                return false;
            }

        }
        catch
        {
            throw;
        }
        return true;
    }
    private bool ReadData(ref DM_E4 pData)
    {
        try
        {
            // Same flow as E1. GetPoly and HasZ expose the result for this type as well.
            DM_E base_fig = pData;
            if (ReadDM_E(ref base_fig) == false)
            {
                return false;
            }
            if (pData.lngRecCnt == 0)
            {
                ProgressReport(TraceLevel.Warning, "実体のないデータです（レコード数=0）：" + m_strLine);
                return true;
            }
            if (ReadFig(pData.shtDataKbn, pData.shtDataCnt, ref pData.pPoly) == false)
            {
                return false;
            }

        }
        catch
        {
            throw;
        }
        return true;
    }
    /// <summary>
    /// Unlike the other element types, a zero record count returns quietly, without a warning.
    /// </summary>
    private bool ReadData(ref DM_E5 pData)
    {
        DM_E basefig;

        try
        {
            basefig = pData;
            if (ReadDM_E(ref basefig) == false)
            {
                return false;
            }
            if (pData.lngRecCnt == 0)
            {
                return true;
            }
            DMPoly poly = new();
            // Exactly one coordinate is read into a temporary polygon, whatever shtDataCnt says.
            if (ReadFig(pData.shtDataKbn, 1, ref poly) == false)
            {
                return false;
            }
            // The coordinate read here replaces the reference point ReadDM_E stored in pPnt. For
            // data code 2, the Z copied is whatever GetZ(0) holds for a point added without Z.
            pData.pPnt.dblX = poly.GetX(0);
            pData.pPnt.dblY = poly.GetY(0);
            pData.pPnt.dblZ = poly.GetZ(0);
        }
        catch
        {
            throw;
        }
        return true;
    }
    private bool ReadData(ref DM_E6 pData)
    {
        try
        {
            // E6 coordinates go into pPoly like E1. Its pPnt keeps the reference point from the
            // record line, and that is what GetPoint("E6") returns.
            DM_E base_fig = pData;
            if (ReadDM_E(ref base_fig) == false)
            {
                return false;
            }
            if (pData.lngRecCnt == 0)
            {
                ProgressReport(TraceLevel.Warning, "実体のないデータです（レコード数=0）：" + m_strLine);
                return true;
            }
            if (ReadFig(pData.shtDataKbn, pData.shtDataCnt, ref pData.pPoly) == false)
            {
                return false;
            }

        }
        catch
        {
            throw;
        }
        return true;
    }
    private bool ReadData(ref DM_E7 pData)
    {
        try
        {
            DM_E base_fig = pData;
            if (ReadDM_E(ref base_fig) == false)
            {
                return false;
            }
            if (pData.lngRecCnt == 0)
            {
                ProgressReport(TraceLevel.Warning, "実体のないデータです（レコード数=0）：" + m_strLine);
                return true;
            }

            // E7 has no coordinate lines. The next line carries the display attributes and the
            // start of the text.
            if (ReadLine(false) == false)
            {
                return false;
            }

            int intPst = 0;
            int intLen = 1;
            // Layout: direction at column 0, angle 1–7, size 8–12, spacing 13–17, LINESIZE 18–19,
            // and the text from column 20 to the end of the line. Size and spacing are divided by
            // 10, so "00035" becomes 3.5.
            pData.shtDirection = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 7;
            pData.dblAngle = UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 5;
            pData.dblSize = UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPst, intLen).Trim()) / 10;
            intPst += intLen;
            intLen = 5;
            pData.dblSpace = UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPst, intLen).Trim()) / 10;
            intPst += intLen;
            intLen = 2;
            pData.LINESIZE = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 64;
            pData.strText = m_strLine.Substring(intPst).Trim();

            // lngRecCnt counts the attribute line too, so lngRecCnt − 1 continuation lines follow.
            // They are appended whole and untrimmed, with no separator.
            for (int i = 1; i < pData.lngRecCnt; i++)
            {
                if (ReadLine(false) == false)
                {
                    return false;
                }
                pData.strText += m_strLine;
            }
            // JIS conversion of the text applies only when InLang is "JIS" and the record's
            // shtAntKbn is 1.
            if (m_strInLang == "JIS" && base_fig.shtAntKbn == 1)
            {
                pData.strText = UtilString.J2UC(pData.strText);
            }

        }
        catch
        {
            throw;
        }
        return true;
    }


    private bool ReadData(ref DM_E8 pData)
    {
        try
        {
            DM_E base_fig = pData;
            if (ReadDM_E(ref base_fig) == false)
            {
                return false;
            }
            if (pData.lngRecCnt == 0)
            {
                ProgressReport(TraceLevel.Warning, "実体のないデータです（レコード数=0）：" + m_strLine);
                return true;
            }

            // The attribute format is split into entries, each starting at an 'A' or 'I' with the
            // following characters appended to it. Example: "A10I5" gives "A10" and "I5".
            string strFmt = pData.strAtbFmt.Trim();
            string strCode = null;
            for (int i = 0; i < strFmt.Length; i++)
            {
                strCode = strFmt.Substring(i, 1);
                if (strCode == "A" || strCode == "I")
                {
                    pData.lstFmtStr.Add(strCode);
                }
                else
                {
                    pData.lstFmtStr[pData.lstFmtStr.Count - 1] += strCode;
                }
            }

            string strData = null;
            for (int i = 0; i < pData.shtDataCnt; i++)
            {
                if (ReadLine(false) == false)
                {
                    return false;
                }
                // shtDataCnt data lines are joined with no separator, so the widths below can run
                // across line boundaries.
                strData += m_strLine.Substring(0);
            }
            int intPst = 0;
            int intLst = 0;
            for (int i = 0; i < pData.lstFmtStr.Count; i++)
            {

                // Each entry's width is the number after its letter, and consecutive slices are
                // cut from the joined data. Example: "A10" then "I5" take characters 0–9 and
                // 10–14.
                intLst = UtilString.ToSht(pData.lstFmtStr[i].Substring(1));
                pData.lstDatStr.Add(strData.Substring(intPst, intLst));
                intPst += intLst;
            }

        }
        catch
        {
            throw;
        }
        return true;
    }
    private bool ReadData(ref DM_G pData)
    {
        try
        {
            // Grid records do not go through ReadDM_E, so nothing is copied from the headers.
            // Fields set only when positive keep their Reset values when the column is blank or
            // zero.
            DMHead basefig = m_HL;
            Int16 shtVal;
            string strVal;
            int intPst = 0;
            int intLen = 2;

            pData.strRecType = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            intPst += intLen;
            intLen = 2;
            shtVal = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            if (shtVal > 0)
            {
                pData.LAYER = shtVal;
            }
            intPst += intLen;
            intLen = 2;
            shtVal = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            if (shtVal > 0)
            {
                pData.CODE = shtVal;
            }

            intPst += intLen;
            intLen = 2;
            shtVal = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            if (shtVal > 0)
            {
                pData.shtAreaCd = shtVal;
            }

            intPst += intLen;
            intLen = 4;
            shtVal = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            if (shtVal > 0)
            {
                pData.shtInfoCd = shtVal;
            }

            intPst += intLen;
            intLen = 4;
            // Columns: element number 12–15, level 16–17, grid X count 18–21, grid Y count 22–25,
            // record count 26–29, cell sizes 30–36 and 37–43, origin 44–50 and 51–57, then three
            // dates at 58, 62 and 66.
            pData.lngElmNo = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 2;
            pData.shtLvl = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 4;
            pData.lngCntX = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 4;
            pData.lngCntY = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 4;
            pData.lngRecCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 7;
            // Cell sizes are stored as read, without ToM. Only the grid origin is scaled and
            // offset from the frame origin.
            pData.dblCellX = UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 7;
            pData.dblCellY = UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());

            intPst += intLen;
            intLen = 7;
            pData.pPnt.dblX = m_M.pPnt.dblX + ToM(UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPst, intLen).Trim()));
            intPst += intLen;
            intLen = 7;
            pData.pPnt.dblY = m_M.pPnt.dblY + ToM(UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPst, intLen).Trim()));
            intPst += intLen;
            intLen = 4;
            strVal = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            if (0 < strVal.Length)
            {
                pData.strInsYYMM = strVal;
            }
            intPst += intLen;
            intLen = 4;
            strVal = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            if (0 < strVal.Length)
            {
                pData.strUpdYYMM = strVal;
            }
            intPst += intLen;
            intLen = 4;
            strVal = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            if (0 < strVal.Length)
            {
                pData.strDelYYMM = strVal;
            }

            intPst = 0;
            intLen = 7;
            // The X index varies fastest. With lngCntX = 3 and lngCntY = 2, value i = 4 goes to
            // [1,1]. A zero count in either direction makes the array empty, so no value lines are
            // read. Grid values are stored as read, without ToM.
            pData.aryZ = new double[pData.lngCntX, pData.lngCntY];
            // Twelve 7-column values are read per line. The column advances after the read, so
            // every line's values start at column 0.
            for (int i = 0; i < pData.aryZ.Length; i++)
            {
                if (i % 12 == 0)
                {
                    intPst = 0;
                    if (ReadLine(false) == false)
                    {
                        return false;
                    }
                }
                pData.aryZ[i % pData.lngCntX, (int)(i / pData.lngCntX)] = UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
                intPst += intLen;
            }
        }
        catch
        {
            throw;
        }
        return true;
    }
    private bool ReadData(ref DM_T pData)
    {
        try
        {
            // Triangle records, like grid records, take nothing from the headers. Guarded fields
            // keep their Reset values when blank or zero.
            DMHead basefig = m_HL;
            Int16 shtVal;
            string strVal;
            int intPst = 0;
            int intLen = 2;

            pData.strRecType = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            intPst += intLen;
            intLen = 2;
            shtVal = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            if (shtVal > 0)
            {
                pData.LAYER = shtVal;
            }
            intPst += intLen;
            intLen = 2;
            shtVal = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            if (shtVal > 0)
            {
                pData.CODE = shtVal;
            }

            intPst += intLen;
            intLen = 2;
            shtVal = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            if (shtVal > 0)
            {
                pData.shtAreaCd = shtVal;
            }

            intPst += intLen;
            intLen = 4;
            shtVal = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            if (shtVal > 0)
            {
                pData.shtInfoCd = shtVal;
            }

            intPst += intLen;
            intLen = 4;
            // Columns: element number 12–15, level 16–17, figure code 18–19, triangle count 20–25,
            // record count 26–31, then dates at 32, 36 and 40.
            pData.lngElmNo = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 2;
            pData.shtLvl = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 2;
            pData.shtFigKbn = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 6;
            pData.lngTinCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 6;
            pData.lngRecCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 4;
            strVal = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            if (0 < strVal.Length)
            {
                pData.strInsYYMM = strVal;
            }
            intPst += intLen;
            intLen = 4;
            strVal = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            if (0 < strVal.Length)
            {
                pData.strUpdYYMM = strVal;
            }
            intPst += intLen;
            intLen = 4;
            strVal = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            if (0 < strVal.Length)
            {
                pData.strDelYYMM = strVal;
            }

            int intCnt = 0;
            double dblVal1 = 0, dblVal2 = 0, dblVal3 = 0;
            DMPoly poly = new();

            // Reads three vertices per triangle. A new line is read every four vertices, so a
            // line's vertices can belong to different triangles. Example: vertex 5 is the second
            // vertex on the second line and the third vertex of triangle 1.
            for (int i = 0; i < ((long)pData.lngTinCnt * 3); i++)
            {
                if (i % 3 == 0)
                {
                    // Each triangle gets its own polygon object, so list entries are independent.
                    poly = new();
                }

                if (i % 4 == 0)
                {
                    intCnt = 0;
                    if (ReadLine(false) == false)
                    {
                        return false;
                    }
                }
                // intLen still holds 4 from the last date field, so each value here is 4 columns
                // wide and each vertex takes 12. Vertex slot 1 therefore starts at column 12.
                intPst = intLen * intCnt * 3;
                dblVal1 = m_M.pPnt.dblX + ToM(UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPst, intLen).Trim()));
                intPst += intLen;
                dblVal2 = m_M.pPnt.dblY + ToM(UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPst, intLen).Trim()));
                intPst += intLen;
                // Z is scaled by ToM but not offset, while X and Y are added to the frame origin.
                dblVal3 = ToM(UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPst, intLen).Trim()));
                poly.AddPnt(dblVal1, dblVal2, dblVal3);

                // A polygon is added once, right after its third vertex, because the next
                // iteration starts a new one. lstPoly ends with lngTinCnt entries.
                if (poly.PCnt >= 3)
                {
                    pData.lstPoly.Add(poly);
                }
                intCnt += 1;
            }
        }
        catch
        {
            throw;
        }

        return true;
    }
    private bool ReadHead(ref DMHead pData)
    {
        try
        {
            // A non-header line returns false, which ReadData turns into -1.
            if (ReadDataType() != "H")
                return false;

            int intPst = 0;
            int intLen = 2;

            pData.strRecType = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            intPst += intLen;

            intLen = 2;
            // Unlike ReadDM_E, every field here is overwritten, zero or blank included. Layout:
            // type 0–1, layer 2–3, code 4–5, area 6–7, info 8–11, element number 12–15 and level
            // 16–17, the columns ReadData checks.
            pData.LAYER = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());

            intPst += intLen;
            intLen = 2;
            pData.CODE = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());

            intPst += intLen;
            intLen = 2;
            pData.shtAreaCd = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());

            intPst += intLen;
            intLen = 4;
            pData.shtInfoCd = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());

            intPst += intLen;
            intLen = 4;
            pData.lngElmNo = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 2;
            pData.shtLvl = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());

            intPst += intLen;
            intLen = 5;
            // Ten 5-column counts follow, from column 18 to column 67.
            pData.lngElmCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 5;
            pData.lngGrpCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 5;
            pData.lngPgnCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 5;
            pData.lngPlnCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 5;
            pData.lngCrcCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 5;
            pData.lngArcCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 5;
            pData.lngPntCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 5;
            pData.lngDrnCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 5;
            pData.lngAntCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 5;
            pData.lngAtbCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 1;
            // After the counts: column 68 holds one digit, the three dates take 69–72, 73–76 and
            // 77–80, and the final 2-column field sits at 81.
            pData.shtGrTnCnt = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 4;
            pData.strInsYYMM = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            intPst += intLen;
            intLen = 4;
            pData.strUpdYYMM = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            intPst += intLen;
            intLen = 4;
            pData.strDelYYMM = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            intPst += intLen;
            intLen = 2;
            pData.shtEvalKbn = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());

        }
        catch
        {
            throw;
        }
        return true;
    }
    private bool ReadDM_E(ref DM_E pData)
    {
        try
        {
            // m_HL is applied first, so element records start from the current level-1 header's
            // values. Their own non-zero columns below then take precedence.
            pData.Save(m_HL);

            // The level is taken from characters 16–17. Only level 3 merges the group header;
            // other levels use m_HL alone.
            if (UtilString.ToSht(m_strLine.Substring(16, 2).Trim()) == 3)
            {
                // A missing group header is only a warning, and the element keeps the level-1
                // header values.
                if (m_HG == null || string.IsNullOrEmpty(m_HG.strRecType))
                {
                    string msg = "[階層レベル]=3 の要素に対応する要素グループ ヘッダーが存在しません:" + m_strLine;
                    ProgressReport(TraceLevel.Warning, msg);
                }
                else
                {
                    pData.Merge(m_HG);
                }
            }

            Int16 shtVal;
            string strVal;
            int intPst = 0;
            int intLen = 2;
            pData.strRecType = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            intPst += intLen;

            intLen = 2;
            // Layer, code, area and info are set only when the record's value is positive, so a
            // blank or zero column keeps the value that came from the headers.
            shtVal = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            if (shtVal > 0)
            {
                pData.LAYER = shtVal;
            }
            intPst += intLen;
            intLen = 2;
            shtVal = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            if (shtVal > 0)
            {
                pData.CODE = shtVal;
            }

            intPst += intLen;
            intLen = 2;
            shtVal = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            if (shtVal > 0)
            {
                pData.shtAreaCd = shtVal;
            }

            intPst += intLen;
            intLen = 4;
            shtVal = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            if (shtVal > 0)
            {
                pData.shtInfoCd = shtVal;
            }

            intPst += intLen;
            intLen = 4;
            // Layout after the info field: element number 12–15, level 16–17, figure code 18–19,
            // data code 20, 21–22, 23, 24–25, LFLAG 26, point count 27–30, record count 31–34.
            pData.lngElmNo = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 2;
            pData.shtLvl = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 2;
            pData.shtFigKbn = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 1;
            pData.shtDataKbn = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 2;
            pData.shtPrcKbn = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 1;
            pData.shtAntKbn = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 2;
            pData.shtInvKbn = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 1;
            pData.LFLAG = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 4;
            pData.shtDataCnt = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 4;
            pData.lngRecCnt = UtilString.ToLng(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 7;
            // The reference point is the frame origin plus the ToM-scaled offset in columns 35–41
            // and 42–48.
            pData.pPnt.dblX = m_M.pPnt.dblX + ToM(UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPst, intLen).Trim()));
            intPst += intLen;
            intLen = 7;
            pData.pPnt.dblY = m_M.pPnt.dblY + ToM(UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPst, intLen).Trim()));
            intPst += intLen;
            intLen = 7;
            pData.strValue = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            // The 7-column value at columns 49–55 is also parsed as ELEV, but only for layer codes
            // 71 and 73.
            if (pData.LAYER == 71 || pData.LAYER == 73)
            {
                pData.ELEV = UtilString.ToDbl(pData.strValue);
            }
            intPst += intLen;
            intLen = 2;
            pData.shtAtbKbn = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            intPst += intLen;
            intLen = 7;
            pData.strAtbFmt = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            intPst += intLen;
            intLen = 4;
            // Dates at 65, 69 and 73 replace the header's dates only when non-empty. Six columns
            // after the last date are skipped, so the next field is read at column 83.
            strVal = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            if (0 < strVal.Length)
            {
                pData.strInsYYMM = strVal;
            }
            intPst += intLen;
            intLen = 4;
            strVal = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            if (0 < strVal.Length)
            {
                pData.strUpdYYMM = strVal;
            }
            intPst += intLen;
            intLen = 4;
            strVal = UtilString.SubStringB(m_strLine, intPst, intLen).Trim();
            if (0 < strVal.Length)
            {
                pData.strDelYYMM = strVal;
            }

            intPst += (intLen + 6);
            intLen = 1;
            //「CMR」は「真図番号」と言うらしい・・・よくわからないので、とりあえず要素番号の算出だけ採用。
            Int16 shtCmr = UtilString.ToSht(UtilString.SubStringB(m_strLine, intPst, intLen).Trim());
            // Each step above 1 adds 10000 to the element number. Example: 2 turns element 15 into
            // 10015.
            if (shtCmr > 1)
            {
                pData.lngElmNo += ((shtCmr - 1) * 10000);
            }

        }
        catch
        {
            throw;
        }
        return true;
    }
    /// <summary>
    /// Appends points to pPoly without clearing it. A data code other than 2 or 3 returns false
    /// before reading any line. A count of 0 reads nothing and returns true.
    /// </summary>
    private bool ReadFig(Int16 shtDataKbn, Int16 shtDataCnt, ref DMPoly pPoly)
    {
        double dblX = 0, dblY = 0, dblZ = 0;
        int intPOS = 0, intLEN = 0, intCNT = 0;

        try
        {
            if (shtDataKbn == 2)
            {
                for (int i = 0; i < shtDataCnt; i++)
                {
                    // Data code 2 holds six points per line, each 14 columns wide (X then Y).
                    // Example: point 7 is on the second line, at slot 1, starting at column 14.
                    if (i % 6 == 0)
                    {
                        intCNT = 0;
                        if (ReadLine(false) == false)
                        {
                            return false;
                        }
                    }
                    intPOS = 7 * intCNT * 2;
                    intLEN = 7;
                    dblX = m_M.pPnt.dblX + ToM(UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPOS, intLEN).Trim()));
                    intPOS += intLEN;
                    dblY = m_M.pPnt.dblY + ToM(UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPOS, intLEN).Trim()));
                    pPoly.AddPnt(dblX, dblY);
                    intCNT += 1;
                }
            }
            else if (shtDataKbn == 3)
            {
                for (int i = 0; i < shtDataCnt; i++)
                {
                    // Data code 3 holds four points per line, each 21 columns wide (X, Y, Z).
                    // Example: point 5 is on the second line, at column 21. Z is scaled but not
                    // offset.
                    if (i % 4 == 0)
                    {
                        intCNT = 0;
                        if (ReadLine(false) == false)
                        {
                            return false;
                        }
                    }
                    intPOS = 7 * intCNT * 3;
                    intLEN = 7;
                    dblX = m_M.pPnt.dblX + ToM(UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPOS, intLEN).Trim()));
                    intPOS += intLEN;
                    dblY = m_M.pPnt.dblY + ToM(UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPOS, intLEN).Trim()));
                    intPOS += intLEN;
                    dblZ = ToM(UtilString.ToDbl(UtilString.SubStringB(m_strLine, intPOS, intLEN).Trim()));
                    pPoly.AddPnt(dblX, dblY, dblZ);
                    intCNT += 1;
                }
            }
            else
            {
                return false;
            }
        }
        catch
        {
            throw;
        }
        return true;
    }
    #endregion

    /// <summary>
    /// 座標を変換する。
    /// </summary>
    /// <param name="dblVal"></param>
    /// <returns></returns>
    public double ToM(double dblVal)
    {
        // Uses the unit read from the last frame record. With unit 1, 12345 becomes 12.345, and
        // with unit 10, 12345 becomes 123.45. Unit 999, or any unit other than 1 and 10, returns
        // the value unchanged.
        if (m_M.shtUnit == 1)
        {
            dblVal /= 1000;
        }
        else if (m_M.shtUnit == 10)
        {
            dblVal /= 100;
        }
        return dblVal;

    }
    #endregion


    #region プログレスレポート
    /// <summary>
    /// プログレスレポートの簡易版
    /// </summary>
    /// <param name="level"></param>
    /// <param name="message"></param>
    /// <param name="percent"></param>
    /// <param name="stop"></param>
    private void ProgressReport(TraceLevel level, string message, int percent = -1, bool stop = false)
    {
        // With no sink nothing is delivered. With IsVerbose false only Error messages pass. The
        // tuple carries level, percent (−1 when not given), message and the stop flag, in that
        // order.
        if (_Progress != null)
        {
            if (IsVerbose || level == TraceLevel.Error)
            {
                _Progress.Report(new Tuple<TraceLevel, int, string, bool>(level, percent, message, stop));
            }
        }
    }
    #endregion
}
