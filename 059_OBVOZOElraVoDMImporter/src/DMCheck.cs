/*
 * Scans a list of input files and writes up to two CSV reports into OutFolder: one sorting files
 * by the DataLang value of their DMInfo, one by whether DMInfo reports Has3d. Callers set the
 * properties and then call Execute. Execute keeps the progress sink in _Progress, so every message
 * goes out through ProgressReport as a (level, percent, message, stop) tuple. It validates
 * settings, picks report paths with ExistAndRenameFile, and fills both row lists in one pass. It
 * then writes the reports and ends with a completion, cancel or error message plus timing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace OBVOZO.ElraVo.DMImporter
{
  public class DMCheck
  {
    /// <summary>
    /// Set at the start of each Execute; while it is null, ProgressReport drops messages.
    /// </summary>
    private IProgress<Tuple<TraceLevel, int, string, bool>> _Progress;

    /// <summary>数値地図ファイル一覧</summary>
    public IList<string> InputFiles { get; set; }
    /// <summary>出力フォルダ</summary>
    public string OutFolder { get; set; }
    /// <summary>キャンセルフラグ</summary>
    public bool IsCancel { get; set; }
    /// <summary>日本測地系フラグ</summary>
    public bool IsJis { get; set; }
    /// <summary>3次元空間直角座標フラグ</summary>
    public bool Is3d { get; set; }

    /// <summary>
    /// チェック実行
    /// </summary>
    public void Execute(IProgress<Tuple<TraceLevel, int, string, bool>> progress)
    {
      this._Progress = progress;
      // Cleared here so a cancel requested before this run does not stop it.
      this.IsCancel = false;

      //パラメータの設定状況を表示する
      string targetFunc(PropertyInfo x)
      {
        return x.Name + "=" + x.GetValue(this, null)?.ToString();
      }
      this.ProgressReport(TraceLevel.Off, string.Join(Environment.NewLine, this.GetType().GetProperties().Select((Func<PropertyInfo, string>)targetFunc)), -1);

      //未設定のパラメータを検査する
      if (!this.IsJis && !this.Is3d)
      {
        // Both validation failures report with stop=true and return without writing anything or
        // reporting times.
        this.ProgressReport(TraceLevel.Error, "チェック項目が指定されていません", -1, true);
      }
      else if (!Directory.Exists(this.OutFolder))
      {
        this.ProgressReport(TraceLevel.Error, "出力フォルダが存在しません", -1, true);
      }
      else
      {
        //出力ファイル名
        string csvj = "";
        string csv3 = "";

        // A report path is chosen only for an enabled check, so csvj or csv3 stays empty exactly
        // when its row list stays empty.
        if (this.IsJis) csvj = this.ExistAndRenameFile(Path.Combine(this.OutFolder, Constants.FILENAME_CHK_JIS), 0);
        if (this.Is3d) csv3 = this.ExistAndRenameFile(Path.Combine(this.OutFolder, Constants.FILENAME_CHK_3D), 0);

        DateTime time_begin = DateTime.Now;
        this.ProgressReport(TraceLevel.Info, "開始時間:" + time_begin.ToString(), -1);

        try
        {
          List<string> lstJis = new List<string>(); //緯度経度座標系
          List<string> lstCsv = new List<string>(); //3次元空間直角座標系
          for (int i = 0; i < this.InputFiles.Count; i++)
          {
            string fname = this.InputFiles[i];
            if (File.Exists(fname))
            {
              // Cancel is only seen between existing files; rows gathered so far are still written
              // below.
              if (this.IsCancel) break;
              // Dividing by Count + 1 keeps the loop below 100; with 3 files it reports 25, 50 and
              // 75, and only the success message sends 100.
              this.ProgressReport(TraceLevel.Info, fname + " を処理しています", 100 * (i + 1) / (this.InputFiles.Count + 1));

              //当該数値地図ファイルの情報
              DMInfo c = new DMInfo(fname);

              if (this.IsJis)
              {
                // The header is added with the first existing file, so with no existing input no
                // report is written. ObjectID is the 1-based position in InputFiles, so missing
                // files leave gaps.
                if (lstJis.Count == 0) lstJis.Add("ObjectID,SJIS,JIS");
                // The path goes in the column for its language; any other DataLang adds no row.
                if (c.DataLang == "JIS")
                  lstJis.Add((i + 1) + ",," + "\"" + fname + "\"");
                else if (c.DataLang == "SJIS")
                  lstJis.Add((i + 1) + ",\"" + fname + "\"" + ",");
              }
              if (this.Is3d)
              {
                if (lstCsv.Count == 0) lstCsv.Add("ObjectID,CrdKbn_2D,CrdKbn_3D");
                if (c.Has3d)
                  lstCsv.Add((i + 1) + ",," + "\"" + fname + "\"");
                else
                  lstCsv.Add((i + 1) + ",\"" + fname + "\"" + ",");
              }
            }
          }

          if (lstJis.Count > 0) File.WriteAllLines(csvj, lstJis.ToArray(), Encoding.GetEncoding("UTF-8"));
          if (lstCsv.Count > 0) File.WriteAllLines(csv3, lstCsv.ToArray(), Encoding.GetEncoding("UTF-8"));

          if (this.IsCancel)
            this.ProgressReport(TraceLevel.Warning, "キャンセルしました", 0, true);
          else
            this.ProgressReport(TraceLevel.Info, "完了しました", 100);

        }
        catch (InvalidOperationException operationException)
        {
          this.ProgressReport(TraceLevel.Error, operationException.Message, -1, true);
        }
        catch (Exception ex)
        {
          this.ProgressReport(TraceLevel.Error, ex.Message + Environment.NewLine + ex.Source + Environment.NewLine + ex.TargetSite?.ToString() + Environment.NewLine + ex.StackTrace, -1, true);
        }
        finally
        {
          // Runs on success, cancel and error alike, so IsCancel reads true once Execute returns.
          this.IsCancel = true;
          DateTime time_end = DateTime.Now;
          TimeSpan elapsed = time_end - time_begin;
          this.ProgressReport(TraceLevel.Info, "終了時間:" + time_end.ToString() + " （経過時間:" + elapsed.ToString(@"hh\:mm\:ss") + "）", -1);
        }
      }
    }

    /// <summary>
    /// Returns fname if it is free, otherwise the first free name with "_1", "_2" and so on before
    /// the extension, up to index 999. Padding sets the minimum digits, so padding 3 gives "_001".
    /// If every name is taken, fname itself is returned.
    /// </summary>
    private string ExistAndRenameFile(string fname, int padding = 0)
    {
      //ファイルの存在チェック
      for (int i = 0; i < 1000; i++)
      {
        //連番を桁数指定でフォーマットする
        string pname = i == 0 ? fname : Path.Combine(Path.GetDirectoryName(fname), Path.GetFileNameWithoutExtension(fname) + "_" + i.ToString("D" + padding.ToString()) + Path.GetExtension(fname));
        if (!File.Exists(pname)) return pname;
      }
      return fname;
    }
    private void ProgressReport(TraceLevel level, string message, int percent = -1, bool stop = false)
    {
      if (this._Progress != null) this._Progress.Report(Tuple.Create(level, percent, message, stop));
    }
  }
}
