/*
 * Reads each input XML, takes the coordinate system element from its first ten descendants, and
 * groups one CSV row per file under that element's text. It then writes one CSV per distinct
 * coordinate system into a new folder named after the current day under OutFolder. Messages and
 * percentages go to the caller through IProgress tuples of level, percent, message and a stop
 * flag. A file without the coordinate system element ends the run before any output is written.
 * Another caller can set IsCancel to stop between files, and Execute itself sets it to true on
 * exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Diagnostics;

using System.Reflection;
using System.Text;

namespace OBVOZO.ElraVo.MOJImporter
{
    /// <summary>
    /// 不動産登記法14条地図XMLの座標系設定を確認する
    /// </summary>
    public class MOJCheck
    {
        /// <summary>
        /// Set by Execute; while it is null, ProgressReport drops every message.
        /// </summary>
        IProgress<Tuple<TraceLevel, int, string, bool>> _Progress = null;

        public IList<string> InputFiles { get; set; }
        public string OutFolder { get; set; }
        /// <summary>
        /// Read before each file and after the CSVs are written; Execute clears it at start and
        /// sets it in finally, so true also means the run has ended.
        /// </summary>
        public bool IsCancel { get; set; } = false;

        public void Execute(IProgress<Tuple<TraceLevel, int, string, bool>> progress)
        {
            this._Progress = progress;
            IsCancel = false;

            // Logs every public property as a name=value line at TraceLevel.Off; a list property
            // prints its type name, not its items.
            var fields = this.GetType().GetProperties()
                            .Select(x => x.Name + "=" + x.GetValue(this)?.ToString());
            ProgressReport(TraceLevel.Off, string.Join(Environment.NewLine, fields));

            DateTime StartTime = System.DateTime.Now;
            ProgressReport(TraceLevel.Info, "開始時間:" + StartTime.ToString());

            try
            {
                // Coordinate system text mapped to the CSV rows of the files that carry it.
                Dictionary<string, List<string>> dxf_colRead = new Dictionary<string, List<string>>();

                for (int i = 0; i < InputFiles.Count; i++)
                {
                    var path = InputFiles[i];
                    // Paths that do not exist are skipped without a message.
                    if (File.Exists(path))
                    {
                        if (IsCancel) break;
                        // Dividing by Count + 1 keeps the value below 100 until completion; with 3
                        // files it reports 25, 50 and 75.
                        ProgressReport(TraceLevel.Info, path + " を処理しています", 100 * (i + 1) / (InputFiles.Count + 1));

                        var xml = XElement.Load(path);
                        // The query is lazy, so each First call below enumerates the first ten
                        // descendants again in document order.
                        var childs = xml.Descendants().Take(10);
                        var version = childs.FirstOrDefault(x => x.Name.LocalName == "座標系");
                        if (version == null)
                        {
                            ProgressReport(TraceLevel.Error, "該当ファイルの形式が正しくありません", stop: true);
                            return;
                        }
                        string version_str = version.Value;
                        if (!dxf_colRead.ContainsKey(version_str))
                        {
                            dxf_colRead.Add(version_str, new List<string>());
                        }
                        List<string> csv = dxf_colRead[version_str];

                        string row = "\"" + Path.GetFileName(path) + "\"" + ",\"" + path + "\"";
                        // First throws InvalidOperationException when an element is missing from
                        // those ten, which the first catch reports with its message only.
                        row += "," + childs.First(x => x.Name.LocalName == "version").Value;
                        row += "," + childs.First(x => x.Name.LocalName == "地図名").Value;
                        row += "," + childs.First(x => x.Name.LocalName == "市区町村コード").Value;
                        row += "," + childs.First(x => x.Name.LocalName == "市区町村名").Value;
                        row += "," + version_str;
                        csv.Add(row);
                    }
                }

                if (!Directory.Exists(OutFolder))
                {
                    ProgressReport(TraceLevel.Error, "出力フォルダが存在しません", stop: true);
                    return;
                }

                var folder_path = ExistAndRenameFile(Path.Combine(OutFolder, "MOJ_" + DateTime.Now.ToString("yyyyMMdd")));
                // Full path with exactly one trailing separator, so the prefix test cannot match a
                // sibling folder whose name merely starts the same way.
                var folder_full = Path.TrimEndingDirectorySeparator(Path.GetFullPath(folder_path)) + Path.DirectorySeparatorChar;
                // Keys become file names, so a key whose resolved path leaves the output folder,
                // such as one holding "..\", aborts the run before the folder is created.
                foreach (var key in dxf_colRead.Keys)
                {
                    var csv_full = Path.GetFullPath(Path.Combine(folder_path, key) + ".csv");
                    if (!csv_full.StartsWith(folder_full, StringComparison.OrdinalIgnoreCase))
                    {
                        ProgressReport(TraceLevel.Error, "該当ファイルの形式が正しくありません", stop: true);
                        return;
                    }
                }
                Directory.CreateDirectory(folder_path);
                foreach (var pair in dxf_colRead)
                {
                    var csv = pair.Value;
                    // Every group has at least one row because a list is created only when a row
                    // is added; the header goes in first.
                    if (csv.Count > 0)
                    {
                        csv.Insert(0, "ファイル名,ファイルパス,version,地図名,市区町村コード,市区町村名,座標系");
                        // Encoding.UTF8 writes a byte order mark at the start of each file.
                        File.WriteAllLines(Path.Combine(folder_path, pair.Key) + ".csv", csv.ToArray(), Encoding.UTF8);
                    }
                }

                // Rows gathered before cancellation have already been written.
                if (IsCancel)
                {
                    ProgressReport(TraceLevel.Warning, "キャンセルしました", 0, stop: true);
                    return;
                }
                ProgressReport(TraceLevel.Info, "完了しました", 100);
            }
            catch (InvalidOperationException ex)
            {
                ProgressReport(TraceLevel.Error, ex.Message, stop: true);
                return;
            }
            catch (Exception ex)
            {
                ProgressReport(TraceLevel.Error, ex.Message + Environment.NewLine + ex.Source
                    + Environment.NewLine + ex.TargetSite + Environment.NewLine + ex.StackTrace, stop: true);
                return;
            }
            finally
            {
                // Runs on every return path, so the end time and elapsed time are always reported.
                IsCancel = true;
                DateTime EndTime = System.DateTime.Now;
                TimeSpan span = EndTime - StartTime;
                ProgressReport(TraceLevel.Info, "終了時間:" + EndTime.ToString()
                    + " （経過時間:" + span.ToString(@"hh\:mm\:ss") + "）");
            }

        }

        /// <summary>
        /// Tries the name itself, then _1 through _999, and returns the first that is neither a
        /// file nor a directory; padding sets minimum digits, so padding 3 gives _001. When all are
        /// taken it returns the original name.
        /// </summary>
        private string ExistAndRenameFile(string fname, int padding = 0)
        {
            for (int i = 0; i < 1000; i++)
            {
                string new_fname = (i == 0) ? fname : Path.Combine(
                    Path.GetDirectoryName(fname),
                    Path.GetFileNameWithoutExtension(fname) + "_" + i.ToString("D" + padding.ToString()) + Path.GetExtension(fname)
                );
                if (!File.Exists(new_fname) && !Directory.Exists(new_fname))
                    return new_fname;
            }
            return fname;
        }
        /// <summary>
        /// A percent of -1 means the message carries no percentage.
        /// </summary>
        private void ProgressReport(TraceLevel level, string message, int percent = -1, bool stop = false)
        {
            if (_Progress != null)
                _Progress.Report(Tuple.Create(level, percent, message, stop));
        }
    }
}
