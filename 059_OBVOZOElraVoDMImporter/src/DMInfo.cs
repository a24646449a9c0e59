/*
 * Reads a DM file once to fill in its ID, version, producer code, text language and whether it has
 * height values. The DM reader walks the file line by line and dispatches on each record type. The
 * "M" record supplies the ID, version and producer code. Text in "M" and "E7" records decides the
 * language. Record types that report Z values set the height flag. When no text shows multibyte
 * characters, the language falls back on the version number.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace OBVOZO.ElraVo.DMImporter
{
    /// <summary>
    /// DM の情報クラス
    /// </summary>
    public class DMInfo
    {
        /// <summary>
        /// DM 言語、SJIS or JIS
        /// </summary>
        public string DataLang { get; set; }
        /// <summary>
        /// DM ID
        /// </summary>
        public string DataMID { get; set; }
        /// <summary>
        /// DM バージョン
        /// </summary>
        public short DataVer { get; set; }
        /// <summary>
        /// 作成機関コード
        /// </summary>
        public short DataSprf { get; set; }
        /// <summary>
        /// 高さあり
        /// </summary>
        public bool Has3d { get; set; }

        /// <summary>
        /// コンストラクタ、DM を読み、情報取得
        /// </summary>
        /// <param name="dmfile">DM ファイル</param>
        public DMInfo(string dmfile)
        {
            // The reader's input setting starts as "SJIS". The language that is found is reported
            // separately in DataLang.
            DM dm = new DM();
            dm.InLang = "SJIS";
            dm.OpenRead(dmfile);
            try
            {
                string rtype = "";
                bool isJIS = false;

                while (dm.ReadLine(true))
                {
                    // If the last "M" record's ReadData returned zero or less, the file is
                    // reopened. Lines are then skipped up to the first "H" or "E1"–"E7" record, so
                    // processing resumes there and not right after the "M" record.
                    if (isJIS)
                    {
                        isJIS = false;
                        dm.OpenRead(dmfile);
                        while (dm.ReadLine(true))
                        {
                            rtype = dm.ReadDataType(true);
                            if (Regex.IsMatch(rtype, "^E[1-7]") || rtype == "H") break;
                        }
                    }
                    rtype = dm.ReadDataType(false);

                    if (rtype == "M")
                    {
                        // A result of zero or less flags the reopen handled at the top of the
                        // loop. The ID, version and producer code are still copied from whatever
                        // the reader holds.
                        if (dm.ReadData(rtype) <= 0) isJIS = true;
                        DataMID = dm.m_M.strId;
                        DataVer = dm.m_M.shtVer;
                        DataSprf = dm.m_M.shtSprfCd;
                    }

                    // Consecutive "H" records are consumed in one pass. A ReadData result of zero
                    // or less ends the constructor at once, and the finally block still closes the
                    // reader. At end of input, rtype stays "H".
                    while (rtype == "H")//ヘッダ Page30 4.2.5 データ名フィールド
                    {
                        if (dm.ReadData(rtype) <= 0) return;
                        if (!dm.ReadLine(false)) break;
                        rtype = dm.ReadDataType(false);
                    }

                    // Because of the &&, ReadData runs here only for "E1" to "E7" records. A
                    // failed read ends the constructor just as it does for "H".
                    if (Regex.IsMatch(rtype, "^E[1-7]") && dm.ReadData(rtype) <= 0) return;

                    //JIS,SJIS 調整

                    if (rtype == "M")
                    {
                        // A field counts as SJIS text when isSJIS finds a multibyte character, and
                        // any one of the five fields is enough. Once DataLang is set to "SJIS",
                        // nothing later in the loop changes it.
                        if (isSJIS(dm.m_M.strName) || isSJIS(dm.m_M.strTitle) || isSJIS(dm.m_M.strInpMc) || isSJIS(dm.m_M.strAppNo) || isSJIS(dm.m_M.strOgnz))
                        {
                            DataLang = "SJIS";
                        }
                    }
                    else if (rtype == "E7")
                    {
                        if (isSJIS(dm.m_E7.strText))
                        {
                            DataLang = "SJIS";
                        }
                    }

                    // Has3d becomes true as soon as any record type reports HasZ, and it never
                    // goes back to false.
                    if (dm.HasZ(rtype))
                    {
                        Has3d = true;
                    }
                }

                // This fallback applies when no text field held multibyte characters: a version of
                // 1 or more gives "SJIS", and 0 or below gives "JIS". The early returns above skip
                // this step.
                if (string.IsNullOrEmpty(DataLang))
                {
                    DataLang = (dm.m_M.shtVer >= 1 ? "SJIS" : "JIS");
                }
            }
            catch (Exception etxp)
            {
                // When the read position is above zero, a new exception is thrown. Its message
                // carries the file, the line position, the current line text and the original
                // details. Otherwise the original exception is rethrown with its stack intact.
                if (dm.PosRead > 0)
                {
                    string smes = "エラー：" + dmfile + " (" + dm.PosRead.ToString() + "行)\n";
                    smes += "\"" + dm.CurrentRead + "\"" + Environment.NewLine + etxp.Message + Environment.NewLine + etxp.Source + Environment.NewLine + etxp.TargetSite + Environment.NewLine + etxp.StackTrace;
                    throw new Exception(smes);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                dm.CloseRead();
            }
        }

        /// <summary>
        /// Registering the code-pages provider makes Shift_JIS available on .NET Core and later. If
        /// the byte count differs from the character count, at least one character took two bytes.
        /// For example, "ABC" gives 3 bytes for 3 chars (false), while "地図" gives 4 bytes for 2
        /// (true).
        /// </summary>
        private bool isSJIS(string str)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return (Encoding.GetEncoding("Shift_JIS").GetByteCount(str) != str.Length);
        }
    }
}
