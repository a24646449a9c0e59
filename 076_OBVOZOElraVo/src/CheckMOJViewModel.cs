/*
 * Backs a dock pane that collects a list of input files and an output folder, runs a MOJCheck over
 * them and reports the progress. The view edits the file list through commands. ExeCommand then
 * hands the file names, in grid order, and OutFolder to the converter together with a Progress
 * callback. Each progress report updates the percentage, the button states, the coloured on-screen
 * log and a daily log file. Cancel only sets the converter's IsCancel flag, while Reset empties
 * the inputs, the selection, the progress and the log.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using OBVOZO.ElraVo.MOJImporter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Linq;

namespace OBVOZO.ElraVo
{
    public class CheckMOJViewModel : DockPane
    {

        /// <summary>
        /// One converter instance lives as long as the view model; each run reconfigures it, and
        /// its IsCancel flag decides whether CancelCommand can run.
        /// </summary>
        private MOJCheck _converter = new MOJCheck();
        private string _inputFileName = "";
        private string _OutFolder = "";
        private ObservableCollection<GridRowData> _GridRowDatas = new ObservableCollection<GridRowData>();
        private ObservableCollection<GridRowData> _SelectedGridRowDatas = new ObservableCollection<GridRowData>();

        /// <summary>
        /// Delete, up and down can run only while rows are selected. Execute needs at least one row
        /// and an output folder, and cancel can run only while the converter's IsCancel is false.
        /// </summary>
        protected CheckMOJViewModel() : base()
        {

            _resetCommand = new RelayCommand(() => this.Reset(), true);
            _addGridRowDataCommand = new RelayCommand(() => this.AddGridRowData(), true);
            _deleteGridRowDataCommand = new RelayCommand(() => this.DeleteGridRowData(), () => this.CanEditGridRowData(), true, true);
            _deleteAllGridRowDataCommand = new RelayCommand(() => this.DeleteAllGridRowData(), true);
            _upGridRowDataCommand = new RelayCommand(() => this.UpGridRowData(), () => this.CanEditGridRowData(), true, true);
            _downGridRowDataCommand = new RelayCommand(() => this.DownGridRowData(), () => this.CanEditGridRowData(), true, true);

            this._exeCommand = new RelayCommand(() => this.DoExecute(), () => this.CanDoExecute(), true, true);
            this._cancelCommand = new RelayCommand(() => this.DoCancel(), () => !this._converter.IsCancel, true, true);
        }

        #region リセットボタン：Reset
        private ICommand _resetCommand;
        public ICommand ResetCommand
        {
            get { return this._resetCommand; }
        }
        /// <summary>
        /// Setting ProgressValue to 0 also resets ProgressText to 0%, and the empty OutFolder
        /// leaves ExeCommand unable to run until a folder is chosen again.
        /// </summary>
        private void Reset()
        {
            this.InputFileName = "";
            this.GridRowDatas.Clear();
            this.SelectedGridRowDatas.Clear();
            this.OutFolder = "";
            this.ProgressValue = 0;
            this.Log.Clear();
        }
        #endregion

        #region ファイル追加ボタン：AddGridRowData
        private ICommand _addGridRowDataCommand;
        public ICommand AddGridRowDataCommand
        {
            get { return this._addGridRowDataCommand; }
        }
        /// <summary>
        /// Callers set InputFileName first and then run this command. A name already in the grid,
        /// compared as an exact case-sensitive string, is not added again, and an empty name is
        /// added like any other if it is not already present.
        /// </summary>
        private void AddGridRowData()
        {
            if (this.GridRowDatas.Where(v => v.FileName == this.InputFileName).Count() == 0)
            {
                this.GridRowDatas.Add(new GridRowData() { FileName = this.InputFileName });
            }
        }
        #endregion

        #region ファイル削除ボタン：DeleteGridRowData
        private ICommand _deleteGridRowDataCommand;
        public ICommand DeleteGridRowDataCommand
        {
            get { return this._deleteGridRowDataCommand; }
        }
        private void DeleteGridRowData()
        {
            // The selection is copied first so that removing rows, which can change the bound
            // selection, does not alter the collection being enumerated.
            foreach (var item in this.SelectedGridRowDatas.ToList())
            {
                this.GridRowDatas.Remove(item);
            }
        }
        #endregion

        #region 全削除ボタン：DeleteAllGridRowData
        private ICommand _deleteAllGridRowDataCommand;
        public ICommand DeleteAllGridRowDataCommand
        {
            get { return this._deleteAllGridRowDataCommand; }
        }
        private void DeleteAllGridRowData()
        {
            this.GridRowDatas.Clear();
            this.Reset();
        }
        #endregion

        #region 上へボタン：UpGridRowData
        private ICommand _upGridRowDataCommand;
        public ICommand UpGridRowDataCommand
        {
            get { return this._upGridRowDataCommand; }
        }
        private void UpGridRowData()
        {
            // Selected rows are handled from the top down, and a row moves only when the row above
            // it is not selected. For rows A,B,C,D with B and D selected, B moves first (B,A,C,D),
            // then D moves (B,A,D,C). With A and B selected, neither moves, so a selected block at
            // the top stays where it is.
            foreach (GridRowData selectedItem in this.SelectedGridRowDatas.OrderBy(x => this.GridRowDatas.IndexOf(x)).ToList())
            {
                int index = this.GridRowDatas.IndexOf(selectedItem);
                int newIndex = index - 1;
                if (index > 0 && !this.SelectedGridRowDatas.Contains(this.GridRowDatas[newIndex]))
                {
                    this.GridRowDatas.Move(index, newIndex);
                }
            }
        }
        #endregion

        #region 下へボタン：DownGridRowData
        private ICommand _downGridRowDataCommand;
        public ICommand DownGridRowDataCommand
        {
            get { return this._downGridRowDataCommand; }
        }
        private void DownGridRowData()
        {
            // Mirrors UpGridRowData: the bottom-most selected row is handled first, so a selected
            // block moves down together, and a block already at the end stays in place.
            foreach (GridRowData selectedItem in this.SelectedGridRowDatas.OrderBy(x => this.GridRowDatas.IndexOf(x)).Reverse().ToList())
            {
                int index = this.GridRowDatas.IndexOf(selectedItem);
                int newIndex = index + 1;
                if (index < this.GridRowDatas.Count - 1 && !this.SelectedGridRowDatas.Contains(this.GridRowDatas[newIndex]))
                {
                    this.GridRowDatas.Move(index, newIndex);
                }
            }
        }
        #endregion

        #region グリッド編集可否チェック：CanEditGridRowData
        private Boolean CanEditGridRowData()
        {
            return (this.SelectedGridRowDatas.Count > 0);
        }
        #endregion

        #region OKボタン：Execute
        private ICommand _exeCommand;
        public ICommand ExeCommand
        {
            get { return this._exeCommand; }
        }
        /// <summary>
        /// Hides execute and shows cancel before starting; onProgressChanged restores them once a
        /// report carries 100 or its finished flag.
        /// </summary>
        private void DoExecute()
        {
            this.ForwardPageButtonEnable = false;
            this.BackPageButtonEnable = false;
            this.ExecuteButtonVisibility = false;
            this.CancelButtonVisibility = true;
            this.ProgressValue = 0;
            this.Log.Clear();

            // File names are passed in grid order, so the up and down commands decide the order of
            // the list the converter receives.
            this._converter.InputFiles = this.GridRowDatas.Select(x => x.FileName).ToList();
            this._converter.OutFolder = this.OutFolder;
            // Progress posts its callbacks to the synchronization context it was created on, so
            // onProgressChanged can update the bound properties and the Log collection.
            var progress = new Progress<Tuple<System.Diagnostics.TraceLevel, int, string, bool>>(onProgressChanged);

            this._converter.Execute(progress);
        }
        private bool CanDoExecute()
        {

            return this.GridRowDatas.Count > 0 && !string.IsNullOrEmpty(this.OutFolder);
        }
        #endregion

        #region キャンセルボタン：Cancel
        private ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            get { return this._cancelCommand; }
        }
        /// <summary>
        /// Only sets the flag and sets the progress back to zero; nothing here waits for the run to
        /// stop.
        /// </summary>
        private void DoCancel()
        {
            this._converter.IsCancel = true;
            this.ProgressValue = 0;
        }
        #endregion
        /// <summary>
        /// Item1 is the level, Item2 the percent (negative means no change), Item3 the message and
        /// Item4 a flag that ends the run like reaching 100 does.
        /// </summary>
        private void onProgressChanged(Tuple<TraceLevel,int, String, Boolean> tuple)
        {
            if (tuple.Item2 == 100 || tuple.Item4)
            {
                this.ForwardPageButtonEnable = false;
                this.BackPageButtonEnable = true;
                this.ExecuteButtonVisibility = true;
                this.CancelButtonVisibility = false;
            }

            if (tuple.Item2 >= 0)
            {
                this.ProgressValue = tuple.Item2;
            }

            if (!string.IsNullOrEmpty(tuple.Item3))
            {
                // TraceLevel.Off messages are kept out of the on-screen log but are still written
                // to the log file below. Errors are shown in red, warnings in green and other
                // levels in the default colour.
                if (tuple.Item1 != TraceLevel.Off)
                {
                    Run run = new Run(tuple.Item3 + System.Environment.NewLine);
                    if (tuple.Item1 == TraceLevel.Error)
                    {
                        run.Foreground = System.Windows.Media.Brushes.Red;
                    }else if (tuple.Item1 == TraceLevel.Warning)
                    {
                        run.Foreground = System.Windows.Media.Brushes.Green;
                    }
                    this.Log.Add(run);
                }

                // A new Logging is created for each message and disposed after a single write. The
                // file name carries the current date as yyyyMMdd, so messages from the same day go
                // to the same file.
                using (Logging logging = new Logging("CheckMOJ"))
                {
                    // A path ending in .sde is not a folder the log can sit next to, so the log
                    // goes to the temp folder; otherwise it goes to the parent of OutFolder, not
                    // inside it, or to OutFolder itself when it is a drive root. For example,
                    // C:\work\out puts the log in C:\work.
                    var history_path = System.IO.Path.GetExtension(this.OutFolder).Equals(".sde", StringComparison.OrdinalIgnoreCase) == true ? System.IO.Path.GetTempPath() : (System.IO.Path.GetDirectoryName(this.OutFolder) ?? this.OutFolder);
                    var log = System.IO.Path.Combine(history_path, "moj_check_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
                    logging.SetLogFile(log);
                    // Error and Warning keep their event type; every other level, Off included, is
                    // written as Information.
                    logging.WriteLog(tuple.Item3, tuple.Item1 == TraceLevel.Error ? System.Diagnostics.TraceEventType.Error : tuple.Item1 == TraceLevel.Warning ? System.Diagnostics.TraceEventType.Warning : System.Diagnostics.TraceEventType.Information);
                }
            }
        }

        #region 入力ファイル名：InputFileName
        public string InputFileName
        {
            get => _inputFileName;
            set => SetProperty(ref _inputFileName, value, () => InputFileName);
        }
        #endregion

        #region グリッドアイテム：GridRowDatas
        public ObservableCollection<GridRowData> GridRowDatas
        {
            get => _GridRowDatas;
            set => SetProperty(ref _GridRowDatas, value, () => GridRowDatas);
        }
        #endregion

        #region 選択グリッドアイテム：SelectedGridRowDatas
        public ObservableCollection<GridRowData> SelectedGridRowDatas
        {
            get => _SelectedGridRowDatas;
            set => SetProperty(ref _SelectedGridRowDatas, value, () => SelectedGridRowDatas);
        }
        #endregion

        #region 経路ファイル名：OutFolder
        public string OutFolder
        {
            get => _OutFolder;
            set => SetProperty(ref _OutFolder, value, () => OutFolder);
        }
        #endregion

        #region 進捗値：ProgressValue
        private int _ProgressValue;
        public int ProgressValue
        {
            get => _ProgressValue;
            set
            {
                // Negative values are ignored, so a report of -1 leaves the bar where it is; a
                // value of 42 sets the text to 42%.
                if (value < 0) return;

                SetProperty(ref _ProgressValue, value, () => ProgressValue);
                this.ProgressText = this._ProgressValue.ToString() + "%";
            }
        }
        #endregion

        #region 進捗値メッセージ：ProgressText
        private string _ProgressText = "0%";
        public string ProgressText
        {
            get => _ProgressText;
            set => SetProperty(ref _ProgressText, value, () => ProgressText);
        }
        #endregion

        #region 戻るボタン有効無効：BackPageButtonEnable
        private bool _BackPageButtonEnable = true;
        public bool BackPageButtonEnable
        {
            get => _BackPageButtonEnable;
            set => SetProperty(ref _BackPageButtonEnable, value, () => BackPageButtonEnable);
        }
        #endregion

        #region 進むボタン有効無効：ForwardPageButtonEnable
        private bool _ForwardPageButtonEnable = true;
        public bool ForwardPageButtonEnable
        {
            get => _ForwardPageButtonEnable;
            set => SetProperty(ref _ForwardPageButtonEnable, value, () => ForwardPageButtonEnable);
        }
        #endregion

        #region 実行ボタン有効無効：ExecuteButtonEnable
        private bool _ExecuteButtonEnable = true;
        public bool ExecuteButtonEnable
        {
            get => _ExecuteButtonEnable;
            set => SetProperty(ref _ExecuteButtonEnable, value, () => ExecuteButtonEnable);
        }
        #endregion

        #region 実行ボタン表示：ExecuteButtonVisibility
        private bool _ExecuteButtonVisibility = true;
        public bool ExecuteButtonVisibility
        {
            get => _ExecuteButtonVisibility;
            set => SetProperty(ref _ExecuteButtonVisibility, value, () => ExecuteButtonVisibility);
        }
        #endregion

        #region キャンセルボタン表示：CancelButtonVisibility
        /// <summary>
        /// Starts as false, so only the execute button shows until a run begins.
        /// </summary>
        private bool _CancelButtonVisibility;
        public bool CancelButtonVisibility
        {
            get => _CancelButtonVisibility;
            set => SetProperty(ref _CancelButtonVisibility, value, () => CancelButtonVisibility);
        }
        #endregion

        #region ログ出力：Log
        /// <summary>
        /// Holds the Run inlines that onProgressChanged appends, each ending in a newline; the
        /// collection is cleared at the start of each run and by Reset.
        /// </summary>
        private ObservableCollection<Inline> _Log = new();
        public ObservableCollection<Inline> Log
        {
            get => _Log;
            set => SetProperty(ref _Log, value, () => Log);
        }
        #endregion

        #region 見出し：Heading
        private string _heading = "";
        public string Heading
        {
            get => _heading;
            set => SetProperty(ref _heading, value, () => Heading);
        }
        #endregion
    }
    /// <summary>
    /// One row of the file grid, holding a path picked in the file dialog.
    /// </summary>
    [DataContract]
    public class GridRowData
    {
        [DataMember]
        public string FileName { get; set; }
    }
}
