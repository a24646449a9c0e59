/*
 * Wraps a TraceSource that lets every level through. Create it with a source name, add a file with
 * SetLogFile, write timestamped entries with WriteLog, then call Dispose, after which the instance
 * can no longer write.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace OBVOZO.ElraVo
{
    /// <summary>
    /// ログ書き込みを行うクラス(ログの出力レベルはすべてを表示)
    /// </summary>
    public class Logging : IDisposable
    {
        public TraceSource appTrace;

        public Logging(string strTrace)
        {
            // ログの出力レベル
            appTrace = new TraceSource(strTrace, SourceLevels.All);
        }

        public void Dispose()
        {
            // リソースの破棄
            appTrace.Flush();
            appTrace.Close();
            appTrace.Listeners.Clear();
            appTrace = null;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each call adds another listener, so after two calls every entry is written to both
        /// files.
        /// </summary>
        public void SetLogFile(string strLogFile)
        {
            // ログファイル名をセット
            TextWriterTraceListener myTextListener = new TextWriterTraceListener(strLogFile, "LogFile");
            appTrace.Listeners.Add(myTextListener);
        }

        public void WriteLog(string message, TraceEventType type = TraceEventType.Information)
        {
            // ログ書き込み
            DateTime dtnow = DateTime.Now;
            string strNow = dtnow.ToString("yyyy/MM/dd HH:mm:ss");
            // Entries take the form "yyyy/MM/dd HH:mm:ss : message" in local time, with event id
            // 0. Flushing after each write puts every entry in the file at once.
            appTrace.TraceEvent(type, 0, strNow + " : " + message);
            appTrace.Flush();
        }

    }
}
