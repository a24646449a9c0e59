using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.Logging
{
    /// <summary>
    /// The log window of one session: it keeps the messages of the session's runs and shows them in
    /// the rich text box of its view (LogsView), with the run's progress and a cancel and a clear command.
    /// Its options are the session id, the log file to open on and whether that file's lines are shown.
    /// </summary>
    internal class LogsViewModel : Pane, ILogsViewer
    {
        internal const string PaneID = "esri_datasourcesraster_LogsViewModel";

        private readonly List<Tuple<GPMessageType, string>> _messages = new List<Tuple<GPMessageType, string>>();
        private readonly object _lock = new object();
        private RichTextBox _messageLog;
        private IFileLoggerSync _fileLogger;
        private Action _cancelHandler;
        private double _progress;
        private bool _isRunning;

        public LogsViewModel(Tuple<string, string, bool> options)
        {
            SessionID = options?.Item1 ?? string.Empty;
            Caption = SessionID;
            if (options != null && options.Item3 && !string.IsNullOrEmpty(options.Item2) && File.Exists(options.Item2))
            {
                foreach (var line in File.ReadAllLines(options.Item2))
                    _messages.Add(Tuple.Create(GPMessageType.Informative, line));
            }
            CancelCommand = new RelayCommand(() => _cancelHandler?.Invoke(), () => _isRunning && _cancelHandler != null);
            ClearLogsCommand = new RelayCommand(ClearLogs, () => !_isRunning);
        }

        public string SessionID { get; }

        public bool IsClosed { get; private set; }

        /// <summary>True once a view's text box shows the messages.</summary>
        internal bool IsInitialized => _messageLog != null;

        public double Progress
        {
            get => _progress;
            private set => SetProperty(ref _progress, value);
        }

        public bool IsRunning
        {
            get => _isRunning;
            private set => SetProperty(ref _isRunning, value);
        }

        public ICommand CancelCommand { get; }

        public ICommand ClearLogsCommand { get; }

        /// <summary>The messages so far, oldest first.</summary>
        internal IReadOnlyList<Tuple<GPMessageType, string>> Messages
        {
            get { lock (_lock) return _messages.ToList(); }
        }

        internal void Bind(RichTextBox messageLog)
        {
            _messageLog = messageLog;
            Refresh();
        }

        /// <summary>Shows all the messages anew in the bound text box.</summary>
        internal void Refresh()
        {
            var messageLog = _messageLog;
            if (messageLog == null)
                return;
            var messages = Messages;
            DataSourcesRasterUtils.RunOnUIThread(() =>
            {
                messageLog.Document.Blocks.Clear();
                foreach (var message in messages)
                    messageLog.Document.Blocks.Add(new Paragraph(new Run(message.Item2)));
                messageLog.ScrollToEnd();
            });
        }

        public void LogMessages(IGPMessage[] messages)
        {
            if (messages == null)
                return;
            foreach (var message in messages.Where(m => m != null))
                LogMessage(message.Type, message.Text);
        }

        public void LogMessage(GPMessageType msgType, string msgText)
        {
            lock (_lock)
                _messages.Add(Tuple.Create(msgType, msgText ?? string.Empty));
            var messageLog = _messageLog;
            if (messageLog == null)
                return;
            DataSourcesRasterUtils.RunOnUIThread(() =>
            {
                messageLog.Document.Blocks.Add(new Paragraph(new Run(msgText ?? string.Empty)));
                messageLog.ScrollToEnd();
            });
        }

        public void UpdateProgress(double progressVal) => Progress = progressVal;

        public void UpdateStatus(bool isRunning) => IsRunning = isRunning;

        /// <summary>The session's file logger, which marks where the window's logs were cleared.</summary>
        public void SetFileLogger(IFileLoggerSync fileLogger) => _fileLogger = fileLogger;

        public void SetCancelHandler(Action cancelHandler) => _cancelHandler = cancelHandler;

        private void ClearLogs()
        {
            lock (_lock)
                _messages.Clear();
            _fileLogger?.AddClearLogsMarker();
            Refresh();
        }

        protected override void OnClosed()
        {
            IsClosed = true;
            _messageLog = null;
            base.OnClosed();
        }
    }
}
