/*
 * Wraps a TraceSource that passes every event level and writes each message with a timestamp and
 * an immediate flush. Messages go to a file only after SetLogFile has added a listener, and calls
 * after Dispose fail because the source is set to null.
 */
using System;
using System.Diagnostics;

namespace OBVOZO.ElraVo
{
    /// <summary>
    /// ログ出力クラス
    /// </summary>
    public class Logging : IDisposable
    {
        /// <summary>
        /// ログ出力機能
        /// </summary>
        public TraceSource appTrace;

        /// <summary>
        /// ロギングクラスの初期化を行う
        /// </summary>
        /// <param name="strTrace"></param>
        public Logging(string strTrace)
        {
            // SourceLevels.All means the source itself filters nothing out, so the type given to
            // WriteLog only labels each entry.
            appTrace = new TraceSource(strTrace, SourceLevels.All);
        }

        /// <summary>
        /// 破棄処理を行う
        /// </summary>
        public void Dispose()
        {
            appTrace.Flush();
            appTrace.Close();
            appTrace.Listeners.Clear();

            appTrace = null;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// ログファイルの保存場所を設定する
        /// </summary>
        /// <param name="strLogFile">ログの出力先</param>
        public void SetLogFile(string strLogFile)
        {
            // Each call adds another listener, so calling twice writes every entry to both files.
            TextWriterTraceListener l = new System.Diagnostics.TextWriterTraceListener(strLogFile, "LogFile");

            appTrace.Listeners.Add(l);
        }

        /// <summary>
        /// ログを出力する
        /// </summary>
        /// <param name="message">出力するメッセージ</param>
        /// <param name="type">ログの種類</param>
        public void WriteLog(string message, TraceEventType type = TraceEventType.Information)
        {
            // 日付を指定のフォーマットで取得
            string dt = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

            // The local time is prefixed in yyyy/MM/dd HH:mm:ss form followed by " : ", and the
            // event id is always 0.
            appTrace.TraceEvent(type, 0
                , dt + " : " + message);
            // Flushing after each entry writes it out at once, so earlier lines survive if the
            // process ends abruptly.
            appTrace.Flush();
        }
    }
}
