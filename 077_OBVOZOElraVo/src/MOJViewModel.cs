/*
 * Backs a dockable pane that collects a list of input files and output settings, then runs an
 * MOJImporter.MOJImporter conversion over them. Commands built in the constructor add the current
 * InputFileName to GridRowDatas, remove or reorder the rows held in SelectedGridRowDatas, and
 * start or cancel the run. DoExecute copies the file list, output workspace, prefix and merge flag
 * into the shared converter and passes it a Progress callback. onProgressChanged then moves the
 * progress bar, appends coloured lines to Log, writes each message to a daily log file and
 * restores the buttons once the run reports that it has finished. Setting InputFileName fills in a
 * default workspace and prefix while those are still empty.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Input;
using System.Windows.Threading;

namespace OBVOZO.ElraVo
{
    public class MOJViewModel : DockPane
    {
        private ICommand _resetCommand;
        private ICommand _addGridRowDataCommand;
        private ICommand _deleteGridRowDataCommand;
        private ICommand _deleteAllGridRowDataCommand;
        private ICommand _upGridRowDataCommand;
        private ICommand _downGridRowDataCommand;
        private ICommand _exeCommand;
        private ICommand _cancelCommand;
        private bool _IsMerge = false;

        private int _ProgressValue = 0;
        private bool _CancelButtonVisibility = false;

        /// <summary>
        /// One converter instance serves every run; its IsCancel flag decides whether the cancel
        /// command can execute.
        /// </summary>
        private MOJImporter.MOJImporter _converter = new MOJImporter.MOJImporter();

        private string _inputFileName = "";
        private ObservableCollection<GridRowData> _GridRowDatas = new ObservableCollection<GridRowData>();
        private ObservableCollection<GridRowData> _SelectedGridRowDatas = new ObservableCollection<GridRowData>();
        private string _OutWorkspace = "";
        private string _OutPfx = "";
        private string _ProgressText = "0%";
        private bool _BackPageButtonEnable = true;
        private bool _ForwardPageButtonEnable = true;
        private bool _ExecuteButtonEnable = true;
        private bool _ExecuteButtonVisibility = true;
        /// <summary>
        /// Inline runs bound to a rich-text log view, so each message can carry its own colour.
        /// </summary>
        private ObservableCollection<System.Windows.Documents.Inline> _Log = new ObservableCollection<System.Windows.Documents.Inline>();

        private string _heading = "";

        /// <summary>
        /// Protected, so it cannot be created with new from outside the class hierarchy. The
        /// delete, up and down commands can run only while at least one row is selected; execute
        /// needs rows and an output workspace; cancel stays available until the converter's
        /// IsCancel flag is set.
        /// </summary>
        protected MOJViewModel() : base()
        {
            _resetCommand = new RelayCommand(() => Reset(), true);
            _addGridRowDataCommand = new RelayCommand(() => AddGridRowData(), true);
            _deleteGridRowDataCommand = new RelayCommand(() => DeleteGridRowData(), () => CanEditGridRowData(), true, true);
            _deleteAllGridRowDataCommand = new RelayCommand(() => DeleteAllGridRowData(), true);
            _upGridRowDataCommand = new RelayCommand(() => UpGridRowData(), () => CanEditGridRowData(), true, true);
            _downGridRowDataCommand = new RelayCommand(() => DownGridRowData(), () => CanEditGridRowData(), true, true);

            _exeCommand = new RelayCommand(() => DoExecute(), () => CanDoExecute(), true, true);
            _cancelCommand = new RelayCommand(() => DoCancel(), () => !_converter.IsCancel, true, true);
        }

        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand;
            }
        }
        /// <summary>
        /// Returns the pane to its empty state. Clearing InputFileName goes through its setter,
        /// which stops at the empty check, so no defaults are filled in again.
        /// </summary>
        private void Reset()
        {
            InputFileName = "";
            GridRowDatas.Clear();
            SelectedGridRowDatas.Clear();
            OutWorkspace = "";
            OutPfx = "";
            IsMerge = false;
            ProgressValue = 0;

            Log.Clear();
        }

        public ICommand AddGridRowDataCommand
        {
            get
            {
                return _addGridRowDataCommand;
            }
        }
        /// <summary>
        /// Adds the current input file as a new row unless a row already has exactly the same
        /// FileName, so the list holds no duplicates.
        /// </summary>
        private void AddGridRowData()
        {
            if (GridRowDatas.Where(v => v.FileName == InputFileName).Count() == 0)
            {
                GridRowDatas.Add(new GridRowData { FileName = InputFileName });
            }
        }

        public ICommand DeleteGridRowDataCommand
        {
            get
            {
                return _deleteGridRowDataCommand;
            }
        }
        /// <summary>
        /// Iterates over a snapshot of the selection, so the loop is unaffected if the selection
        /// changes while rows are removed.
        /// </summary>
        private void DeleteGridRowData()
        {
            foreach (GridRowData r in SelectedGridRowDatas.ToList())
            {
                GridRowDatas.Remove(r);
            }
        }
        public ICommand DeleteAllGridRowDataCommand
        {
            get
            {
                return _deleteAllGridRowDataCommand;
            }
        }
        private void DeleteAllGridRowData()
        {
            GridRowDatas.Clear();
            Reset();
        }

        public ICommand UpGridRowDataCommand
        {
            get
            {
                return _upGridRowDataCommand;
            }
        }
        /// <summary>
        /// Walks the selected rows from the top down and moves each one up a place only when the
        /// row above it is not selected as well. For rows A,B,C,D with B and C selected, B moves
        /// above A and then C moves above A, giving B,C,A,D. With A and B selected, A is already
        /// first and B is blocked by A, so nothing moves and the block keeps its shape. When curIdx
        /// is 0 the &amp;&amp; stops the check before GridRowDatas[-1] is read.
        /// </summary>
        private void UpGridRowData()
        {
            foreach (var item in SelectedGridRowDatas.OrderBy(x => GridRowDatas.IndexOf(x)))
            {
                var curIdx = GridRowDatas.IndexOf(item);
                var upIdx = curIdx - 1;
                if (curIdx > 0 && !SelectedGridRowDatas.Contains(GridRowDatas[upIdx]))
                {
                    GridRowDatas.Move(curIdx, upIdx);
                }
            }
        }
        public ICommand DownGridRowDataCommand
        {
            get
            {
                return _downGridRowDataCommand;
            }
        }
        /// <summary>
        /// Mirror of UpGridRowData. Rows are handled from the bottom up so that a lower selected
        /// row moves out of the way before the one above it is checked, and a selected row directly
        /// below blocks the move.
        /// </summary>
        private void DownGridRowData()
        {
            foreach (var item in SelectedGridRowDatas.OrderBy(x => GridRowDatas.IndexOf(x)).Reverse())
            {
                var curIdx = GridRowDatas.IndexOf(item);
                var downIdx = curIdx + 1;
                if (curIdx < GridRowDatas.Count - 1 && !SelectedGridRowDatas.Contains(GridRowDatas[downIdx]))
                {
                    GridRowDatas.Move(curIdx, downIdx);
                }
            }
        }
        private bool CanEditGridRowData()
        {
            return SelectedGridRowDatas.Count > 0;
        }

        public ICommand ExeCommand
        {
            get
            {
                return _exeCommand;
            }
        }
        /// <summary>
        /// Locks the page buttons and swaps Execute for Cancel before the run starts;
        /// onProgressChanged undoes this on completion. Progress&lt;T&gt; captures the current
        /// synchronization context when it is constructed here, so callbacks are posted back to the
        /// thread that started the run.
        /// </summary>
        private void DoExecute()
        {
            ForwardPageButtonEnable = false;
            BackPageButtonEnable = false;
            ExecuteButtonVisibility = false;
            CancelButtonVisibility = true;

            ProgressValue = 0;

            Log.Clear();

            // convert実行
            _converter.InputFiles = GridRowDatas.Select(x => x.FileName).ToList();
            _converter.OutWorkspace = OutWorkspace;
            _converter.OutPfx = OutPfx;
            _converter.IsMerge = IsMerge;
            Progress<Tuple<TraceLevel, int, string, bool>> complete = new Progress<Tuple<TraceLevel, int, string, bool>>(onProgressChanged);
            _converter.Execute(complete);
        }
        private bool CanDoExecute()
        {
            return GridRowDatas.Count > 0 && !string.IsNullOrEmpty(OutWorkspace);
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }
        /// <summary>
        /// Only raises the converter's flag for it to act on; the buttons are restored later, when
        /// a progress report arrives with Item4 set or Item2 at 100.
        /// </summary>
        private void DoCancel()
        {
            _converter.IsCancel = true;
            ProgressValue = 0;
        }

        /// <summary>
        /// Item1 is the message level, Item2 the percentage (negative means leave the bar as it
        /// is), Item3 the message text, and Item4 a flag that, like reaching 100, ends the run in
        /// the UI.
        /// </summary>
        private void onProgressChanged(Tuple<TraceLevel, int, string, bool> tuple)
        {
            if (tuple.Item2 == 100 || tuple.Item4)
            {
                // Back becomes enabled and Forward stays disabled after a run, so the user can go
                // back but not forward.
                ForwardPageButtonEnable = false;
                BackPageButtonEnable = true;
                ExecuteButtonVisibility = true;
                CancelButtonVisibility = false;
            }

            if (tuple.Item2 >= 0)
            {
                ProgressValue = tuple.Item2;
            }
            if (!string.IsNullOrEmpty(tuple.Item3))
            {
                // Messages at TraceLevel.Off are left out of the on-screen log but still reach the
                // log file below. Errors show in red, warnings in green, and everything else in
                // the default colour.
                if (tuple.Item1 != TraceLevel.Off)
                {
                    System.Windows.Documents.Run run = new System.Windows.Documents.Run(tuple.Item3 + Environment.NewLine);
                    if (tuple.Item1 == TraceLevel.Error)
                    {
                        run.Foreground = System.Windows.Media.Brushes.Red;
                    }
                    else if (tuple.Item1 == TraceLevel.Warning)
                    {
                        run.Foreground = System.Windows.Media.Brushes.Green;
                    }
                    Log.Add(run);
                }
                // A new Logging object is opened and disposed for each message.
                using (Logging l = new Logging("MOJImporter"))
                {
                    // A .sde connection file cannot hold a log beside it, so its log goes to the
                    // temp folder; otherwise the log sits in the folder that contains the
                    // workspace, e.g. C:\work\out.gdb logs to C:\work\moj_yyyyMMdd.log, one file
                    // per day.
                    string path = System.IO.Path.Combine(
                        System.IO.Path.GetExtension(OutWorkspace).Equals(".sde", StringComparison.OrdinalIgnoreCase) ? System.IO.Path.GetTempPath() : System.IO.Path.GetDirectoryName(OutWorkspace),
                        "moj_" + System.DateTime.Now.ToString("yyyyMMdd") + ".log");
                    l.SetLogFile(path);
                    l.WriteLog(tuple.Item3, tuple.Item1 == TraceLevel.Error ? TraceEventType.Error : tuple.Item1 == TraceLevel.Warning ? TraceEventType.Warning : TraceEventType.Information);
                }
            }
        }

        public string InputFileName
        {
            get
            {
                return _inputFileName;
            }
            // The value is stored and change-notified first. After that it only fills in blanks:
            // the project's default geodatabase for OutWorkspace, and a prefix derived from the
            // file name for OutPfx. Values that were already set are never overwritten.
            set
            {
                SetProperty(ref _inputFileName, value, () => InputFileName);
                try
                {
                    if (string.IsNullOrEmpty(_inputFileName))
                    {
                        return;
                    }
                    if (string.IsNullOrEmpty(OutWorkspace))
                    {
                        OutWorkspace = Project.Current.DefaultGeodatabasePath;
                    }
                    if (string.IsNullOrEmpty(OutPfx))
                    {
                        // For C:\data\a b.xml the prefix becomes "moja b", and removing the half-
                        // and full-width spaces gives "mojab".
                        OutPfx = "moj" + System.IO.Path.GetFileNameWithoutExtension(_inputFileName);
                        OutPfx = OutPfx.Replace(" ", "").Replace("　", "");
                        // Each character for which UtilString.IsKigo is true is replaced with "_".
                        // Remove followed by Insert keeps the length unchanged, so the index i
                        // stays valid.
                        for (int i = 0; i < OutPfx.Length; i++)
                        {
                            if (UtilString.IsKigo(OutPfx, i))
                            {
                                OutPfx = OutPfx.Remove(i, 1).Insert(i, "_");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, for example while reading Project.Current, is shown to the user
                    // instead of escaping the setter.
                    MessageBox.Show(ex.Message, "エラー");
                }
            }
        }
        public ObservableCollection<GridRowData> GridRowDatas
        {
            get
            {
                return _GridRowDatas;
            }
            set
            {
                SetProperty(ref _GridRowDatas, value, () => GridRowDatas);
            }
        }
        public ObservableCollection<GridRowData> SelectedGridRowDatas
        {
            get
            {
                return _SelectedGridRowDatas;
            }
            set
            {
                SetProperty(ref _SelectedGridRowDatas, value, () => SelectedGridRowDatas);
            }
        }
        public string OutWorkspace
        {
            get
            {
                return _OutWorkspace;
            }
            set
            {
                SetProperty(ref _OutWorkspace, value, () => OutWorkspace);
            }
        }
        public string OutPfx
        {
            get
            {
                return _OutPfx;
            }
            set
            {
                SetProperty(ref _OutPfx, value, () => OutPfx);
            }
        }
        public bool IsMerge
        {
            get { return _IsMerge; }
            set
            {
                SetProperty(ref _IsMerge, value, () => IsMerge);
            }
        }

        public int ProgressValue
        {
            get
            {
                return _ProgressValue;
            }
            // Negative values are ignored, which lets a caller send -1 to mean no change.
            // ProgressText is rebuilt on every accepted set, e.g. 42 gives "42%".
            set
            {
                if (value < 0)
                {
                    return;
                }
                SetProperty(ref _ProgressValue, value, () => ProgressValue);
                ProgressText = _ProgressValue.ToString() + "%";
            }
        }
        public string ProgressText
        {
            get
            {
                return _ProgressText;
            }
            set
            {
                SetProperty(ref _ProgressText, value, () => ProgressText);
            }
        }

        public bool BackPageButtonEnable
        {
            get
            {
                return _BackPageButtonEnable;
            }
            set
            {
                SetProperty(ref _BackPageButtonEnable, value, () => BackPageButtonEnable);
            }
        }
        public bool ForwardPageButtonEnable
        {
            get
            {
                return _ForwardPageButtonEnable;
            }
            set
            {
                SetProperty(ref _ForwardPageButtonEnable, value, () => ForwardPageButtonEnable);
            }
        }
        public bool ExecuteButtonEnable
        {
            get
            {
                return _ExecuteButtonEnable;
            }
            set
            {
                SetProperty(ref _ExecuteButtonEnable, value, () => ExecuteButtonEnable);
            }
        }
        public bool ExecuteButtonVisibility
        {
            get
            {
                return _ExecuteButtonVisibility;
            }
            set
            {
                SetProperty(ref _ExecuteButtonVisibility, value, () => ExecuteButtonVisibility);
            }
        }
        public bool CancelButtonVisibility
        {
            get
            {
                return _CancelButtonVisibility;
            }
            set
            {
                SetProperty(ref _CancelButtonVisibility, value, () => CancelButtonVisibility);
            }
        }
        public ObservableCollection<System.Windows.Documents.Inline> Log
        {
            get
            {
                return _Log;
            }
            set
            {
                SetProperty(ref _Log, value, () => Log);
            }
        }

        public string Heading
        {
            get { return _heading; }
            set
            {
                SetProperty(ref _heading, value, () => Heading);
            }
        }
    }

    /// <summary>
    /// Marked for DataContractSerializer, with FileName as its only serialized member.
    /// </summary>
    [DataContract]
    public class GridRowData
    {
        [DataMember]
        public string FileName { get; set; }
    }
}
