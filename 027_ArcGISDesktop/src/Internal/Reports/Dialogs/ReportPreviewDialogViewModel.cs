/*
 * Drives a report preview window. Initialize stores the report and calls GeneratePreviewPages,
 * which disposes any earlier VirtualClone, clones the current project on the queued task and runs
 * the report's preview-page generation against that clone in the background, passing this instance
 * as the export callback. The callbacks toggle the progressor and format position messages while
 * pages are produced. If the window is still open when generation returns, LoadPageList fills
 * PageList with one thumbnail item per preview page URI and selects the first page. Navigation
 * commands move SelectedPage and keep PreviewPageNumber in step with it. Closing the window
 * cancels export and thumbnail loading, clears the report's preview pages and disposes the clone.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Internal.Reports.Ribbon;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using ExportProgress = ArcGIS.Desktop.Internal.Reports.Ribbon.ExportProgress;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
	internal class ReportPreviewDialogViewModel : ViewModelBase, ArcGIS.Desktop.Internal.Mapping.IExportEventsCallback
	{
		#region Member Variables
		private ArcGIS.Desktop.Reports.Report _report;

		/// <summary>
		/// Clone whose RepositoryID GenerateThumbnail reads; it is disposed and replaced on each
		/// regeneration and disposed on close.
		/// </summary>
		private VirtualClone _virtualRepository;
		/// <summary>
		/// Checked before each thumbnail in LoadPageList. It is set by the cancel-thumbnails
		/// command and on close, and reset at the start of each load.
		/// </summary>
		private bool _cancelThumbnails;
		/// <summary>
		/// Lets GeneratePreviewPages dispose a clone that finishes after the window has closed,
		/// instead of storing it.
		/// </summary>
		private bool _windowClosed;

		private string _windowTitle;
		private ObservableCollection<ReportPreviewItem> _pageList = new ObservableCollection<ReportPreviewItem>();
		private ReportPreviewItem _selectedPage;
		private bool _showProgressor;
		private bool _showNoPagesMessage;
		private bool _isCancelEnabled;
		private int _pageCount;
		private bool _showThumbnailProgress;
		private int _thumbnailProgress;

		private string _statusMessage = ReportRes.ReportPreviewNoPagesMessage;

		#region Export state values
		/// <summary>
		/// A negative page number passed to UpdateProgressorStatus changes these two fields, which
		/// then decide how later positive page numbers are formatted.
		/// </summary>
		private ExportProgress _reportExportState = ExportProgress.Generating;
		private string _reportExportMessageFormat = ReportRes.ExportProgressFmt;
		#endregion

		#region Private commands
		private RelayCommand _reportExportCmd;
		private RelayCommand _reportOptionsCmd;
		private RelayCommand _refreshCmd;
		private bool _enableRefresh;
		private RelayCommand _previewPageCmd;
		private string _previewPageNumber;
		private RelayCommand _onWindowClosingCommand;
		private RelayCommand _cancelCmd;
		private RelayCommand _onCancelThumbnailsCommand;
		#endregion
		#endregion

		#region Constructor
		public ReportPreviewDialogViewModel()
		{
		}
		#endregion

		#region ViewModelBase Members
		public string WindowTitle
		{
			get { return _windowTitle; }
			set { SetProperty(ref _windowTitle, value, () => WindowTitle); }
		}

		public ObservableCollection<ReportPreviewItem> PageList
		{
			get { return _pageList; }
			set { SetProperty(ref _pageList, value, () => PageList); }
		}

		public ReportPreviewItem SelectedPage
		{
			get { return _selectedPage; }
			set
			{
				if (SetProperty(ref _selectedPage, value, () => SelectedPage))
				{
					// Keeps the page-number box in step with the selection. A null selection gives
					// IndexOf -1, so the box shows "0".
					PreviewPageNumber = (PageList.IndexOf(SelectedPage) + 1).ToString();
					NotifyPropertyChanged(() => EnableFirstPrev);
					NotifyPropertyChanged(() => EnableNextLast);
				}
			}
		}

		public bool ShowProgressor
		{
			get { return _showProgressor; }
			set { SetProperty(ref _showProgressor, value, () => ShowProgressor); }
		}

		/// <summary>
		/// Computed with no backing field, so code that changes ShowProgressor or PageCount raises
		/// this notification itself.
		/// </summary>
		public bool ShowPageDisplay
		{
			get { return !ShowProgressor && PageCount > 0; }
		}

		public bool ShowNoPagesMessage
		{
			get { return _showNoPagesMessage; }
			set { SetProperty(ref _showNoPagesMessage, value, () => ShowNoPagesMessage); }
		}

		public string StatusMessage
		{
			get { return _statusMessage; }
			set { SetProperty(ref _statusMessage, value, () => StatusMessage); }
		}

		public bool IsCancelEnabled
		{
			get { return _isCancelEnabled; }
			set { SetProperty(ref _isCancelEnabled, value, () => IsCancelEnabled); }
		}

		public int PageCount
		{
			get { return _pageCount; }
			set { SetProperty(ref _pageCount, value, () => PageCount); }
		}

		public bool ShowThumbnailProgress
		{
			get { return _showThumbnailProgress; }
			set { SetProperty(ref _showThumbnailProgress, value, () => ShowThumbnailProgress); }
		}

		public int ThumbnailProgress
		{
			get { return _thumbnailProgress; }
			set { SetProperty(ref _thumbnailProgress, value, () => ThumbnailProgress); }
		}

		public bool EnableFirstPrev
		{
			// IndexOf returns -1 when nothing is selected, so first/prev stay disabled until a
			// page is chosen.
			get { return PageList.IndexOf(SelectedPage) > 0; }
		}

		public bool EnableNextLast
		{
			// PageCount is set to the full preview length before thumbnails finish loading, so
			// next/last can be enabled while PageList is still short. OnPreviewPage clamps to
			// PageList.Count. Example: PageCount 5 with index 4 selected gives 4 < 4, which
			// disables next/last.
			get { return PageList.IndexOf(SelectedPage) < (PageCount - 1); }
		}

		#region Commands
		public ICommand ReportExportCmd
		{
			get
			{
				if (_reportExportCmd == null)
				{
					_reportExportCmd = new RelayCommand(() => { OnReportExport(); });
				}
				return _reportExportCmd;
			}
		}

		public async void OnReportExport()
		{
			await ReportCommands.OnExportReport();
		}

		public ICommand ReportOptionsCmd
		{
			get
			{
				if (_reportOptionsCmd == null)
				{
					_reportOptionsCmd = new RelayCommand(() => { OnReportOptions(); });
				}
				return _reportOptionsCmd;
			}
		}

		public void OnReportOptions()
		{
			LayoutsModule.InternalCoreModule.ShowOptionsSheet("esri_reports_reportPage");
		}

		public ICommand RefreshCmd
		{
			get
			{
				if (_refreshCmd == null)
				{
					_refreshCmd = new RelayCommand(() => { OnRefreshPreview(); });
				}
				return _refreshCmd;
			}
		}

		public async void OnRefreshPreview()
		{
			await GeneratePreviewPages();
		}

		public bool EnableRefresh
		{
			get { return _enableRefresh; }
			set { SetProperty(ref _enableRefresh, value, () => EnableRefresh); }
		}

		public ICommand PreviewPageCmd
		{
			get
			{
				if (_previewPageCmd == null)
				{
					// The command parameter comes from the view and is "first", "prev", "next",
					// "last", or empty for a jump to the typed number.
					_previewPageCmd = new RelayCommand(OnPreviewPage, () => true, true);
				}
				return _previewPageCmd;
			}
		}

		internal void OnPreviewPage(object param)
		{
			// With nothing loaded or nothing selected there is no index to move from.
			if (PageCount == 0 || PageList.Count == 0 || SelectedPage == null)
			{
				return;
			}

			var startPoint = param as string;
			if (string.IsNullOrEmpty(startPoint))
			{
				// A null or non-string parameter is treated as a jump to the number typed in
				// PreviewPageNumber.
				startPoint = "number";
			}

			int selectedIndex = PageList.IndexOf(SelectedPage);
			switch (startPoint)
			{
				case "first":
					selectedIndex = 0;
					break;
				case "prev":
					// Clamped at both ends, so "prev" on the first page and "next" on the last
					// page leave the selection where it is.
					selectedIndex = Math.Max(selectedIndex - 1, 0);
					break;
				case "next":
					selectedIndex = Math.Min(selectedIndex + 1, PageList.Count - 1);
					break;
				case "last":
					selectedIndex = PageList.Count - 1;
					break;
				case "number":
					int pageNumSelected = 1;
					// Example: with 4 pages loaded and "7" typed, the text is reset to the current
					// page's number and the selection does not change.
					if (!int.TryParse(PreviewPageNumber, out pageNumSelected) || pageNumSelected <= 0 ||
						pageNumSelected > PageList.Count)
					{
						PreviewPageNumber = (PageList.IndexOf(SelectedPage) + 1).ToString();
						return;
					}
					else
					{
						selectedIndex = pageNumSelected - 1;
					}
					break;
					
			}

			SelectedPage = PageList[selectedIndex];
			// The SelectedPage setter updates the number only when the selection changes. This
			// line also covers unchanged selections, turning "02" into "2", for example.
			PreviewPageNumber = (selectedIndex + 1).ToString(); //also update for prev,next,first,last
		}

		public string PreviewPageNumber
		{
			get { return _previewPageNumber; }
			set { SetProperty(ref _previewPageNumber, value, () => PreviewPageNumber); }
		}

		public ICommand OnWindowClosingCommand
		{
			get
			{
				if (_onWindowClosingCommand == null)
				{
					_onWindowClosingCommand = new RelayCommand(OnWindowClosing, () => true, true);
				}

				return _onWindowClosingCommand;
			}
		}

		/// <summary>
		/// Export is cancelled and the thumbnail loop stopped first. _windowClosed then makes a
		/// pending GeneratePreviewPages dispose its own clone, and the stored clone is disposed
		/// here.
		/// </summary>
		private void OnWindowClosing()
		{
			OnCancel();
			_cancelThumbnails = true;
			_windowClosed = true;

			//clean up any preview data
			_report.PreviewPages = null;

			if (_virtualRepository != null)
			{
				_virtualRepository.Dispose();
				_virtualRepository = null;
			}
		}

		public ICommand CancelCmd
		{
			get
			{
				if (_cancelCmd == null)
				{
					_cancelCmd = new RelayCommand(() => { OnCancel(); });
				}
				return _cancelCmd;
			}
		}

		/// <summary>
		/// async void, so callers do not wait for the cancellation. It runs on the queued task, and
		/// any exception is logged rather than rethrown.
		/// </summary>
		private async void OnCancel()
		{
			try
			{
				await QueuedTask.Run(() =>
				{
					ReportsModule.ReportService.CancelExportReport();
				});
			}
			catch (Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, @"ReportPreview.Cancel: " + ex.Message, false);
			}
		}

		public ICommand OnCancelThumbnailsCommand
		{
			get
			{
				if (_onCancelThumbnailsCommand == null)
				{
					_onCancelThumbnailsCommand = new RelayCommand(OnCancelThumbnails, () => true, true);
				}

				return _onCancelThumbnailsCommand;
			}
		}

		/// <summary>
		/// Stops LoadPageList at the next page boundary. Thumbnails already added stay in the list.
		/// </summary>
		private void OnCancelThumbnails()
		{
			_cancelThumbnails = true;
		}
		#endregion
		#endregion

		#region Report Preview Methods
		/// <summary>
		/// Sets up a preview based on the Report passed in.
		/// </summary>
		/// <param name="report">Report to preview.</param>
		public async Task Initialize(ArcGIS.Desktop.Reports.Report report)
		{
			// Returning here leaves _report unset.
			if (report == null || report.PreviewPages?.Length == 0)
			{
				return;
			}
			_report = report;
			_windowClosed = false;
			WindowTitle = _report.Name + " " + ReportRes.ReportPreviewWindowTitle;

			await GeneratePreviewPages();
		}

		private async Task GeneratePreviewPages()
		{
			// Resets state before regenerating. Refresh stays disabled until LoadPageList finishes
			// or an error re-enables it.
			_report.PreviewPages = null;
			PageCount = 0;
			ShowNoPagesMessage = false;
			EnableRefresh = false;
			NotifyPropertyChanged(() => ShowPageDisplay);

			try
			{
				if (_virtualRepository != null)
				{
					_virtualRepository.Dispose();
					_virtualRepository = null;
				}

				// With no open project this returns with no clone stored. The tail of the method
				// then shows the no-pages message because PageCount is 0.
				int? projectId = Project.Current?.GetID();
				if (!projectId.HasValue)
				{
					return;
				}

				VirtualClone virtualRepository = new VirtualClone();

				await QueuedTask.Run(() =>
				{
					// The time stamp is applied before the project is cloned, and both calls run
					// on the queued task.
					LayoutsModule.LayoutService.ApplyTimeStamp(projectId.Value, _report.URI, false);
					virtualRepository.CreateClone(projectId.Value);
				});

				// Declare the action to perform (this isn't actually executed yet).
				Action<int> preview = (repositoryID) =>
				{
					try
					{
						// Passing this routes progress events to the IExportEventsCallback members
						// below. A failure is reported through StatusMessage with PageCount 0
						// instead of being thrown.
						_report.GetReportPreviewPages(repositoryID, this);
					}
					catch (Exception e)
					{
						StatusMessage = e.Message;
						PageCount = 0;
					}
				};

				// Perform the action we declared earlier on the background thread and handle busy dialog and cancelled exceptions.
				await virtualRepository.ExecuteInBackgroundWithFallback(preview, OnCancel,
					ReportRes.ReportPreviewMsg,
					ReportRes.ReportPreviewGeneratingMsg, ReportRes.ReportPreviewCancelMsg);

				// OnWindowClosing only disposes the stored clone, so a clone finished after
				// closing is disposed here.
				if (_windowClosed)
				{
					virtualRepository.Dispose();
					return;
				}

				_virtualRepository = virtualRepository;
				// Not awaited. Its synchronous part, up to the first thumbnail await, already sets
				// PageCount, so the lines after the try block see the page count.
				LoadPageList();
			}
			catch (Exception ex)
			{
				// Errors are shown as the position message, and refresh is re-enabled so the user
				// can retry.
				_displayPositionMsg = ex.Message;
				NotifyPropertyChanged(() => DisplayPositionMsg);
				EnableRefresh = true;
			}

			ShowNoPagesMessage = (PageCount == 0);
			NotifyPropertyChanged(() => ShowPageDisplay);
			NotifyPropertyChanged(() => PageList);
		}

		private async void LoadPageList()
		{
			PageList.Clear();
			if (_report.PreviewPages == null)
			{
				EnableRefresh = true;
				return;
			}

			_cancelThumbnails = false;
			bool selectFirst = true;
			ShowThumbnailProgress = true;
			// Also numbers the labels, so the n-th item is labelled with PageLabel followed by n.
			ThumbnailProgress = 1;
			PageCount = _report.PreviewPages.Length;

			foreach (string pageURI in _report.PreviewPages)
			{
				if (_cancelThumbnails)
				{
					break;
				}

				var thumbnail = await GenerateThumbnail(pageURI);
				_pageList.Add(new ReportPreviewItem(thumbnail, pageURI,
					ReportRes.PageLabel + @" " + ThumbnailProgress.ToString()));
				// The first item is selected as soon as it arrives, so a page shows while the rest
				// are still loading.
				if (selectFirst)
				{
					SelectedPage = PageList.FirstOrDefault();
					PreviewPageNumber = (PageList.IndexOf(SelectedPage) + 1).ToString();
					selectFirst = false;
					NotifyPropertyChanged(() => ShowPageDisplay);
				}

				ThumbnailProgress++;
			}

			ShowThumbnailProgress = false;
			EnableRefresh = true;
		}

		private async Task<System.Windows.Media.ImageSource> GenerateThumbnail(string pageURI)
		{
			// A null thumbnail is returned without a usable repository, and LoadPageList still
			// adds the page with that null image.
			if (_virtualRepository == null || _virtualRepository.RepositoryID < 0)
			{
				return null;
			}
			int repositoryID = _virtualRepository.RepositoryID;

			System.Windows.Media.ImageSource thumbnail = null;
			try
			{
				thumbnail = await QueuedTask.Run(() =>
				{
					// Retrieve the cached thumbnail image
					byte[] imageData = ReportsModule.ReportService.GetPreviewPageThumbnailData(repositoryID, pageURI);
					if (imageData != null && imageData.Length == 0)
					{
						return null;
					}

					System.IO.MemoryStream ms = new System.IO.MemoryStream(imageData);
					System.Windows.Media.Imaging.BitmapDecoder decoder = System.Windows.Media.Imaging.BitmapDecoder.Create(ms, 
						System.Windows.Media.Imaging.BitmapCreateOptions.None, 
						System.Windows.Media.Imaging.BitmapCacheOption.None);
					// Only the first decoded frame is used. Decode errors reach the catch below
					// and also yield null.
					return decoder.Frames[0];
				}, Progressor.None);
			}
			catch
			{
				// Ignore any kind errors or missing thumbnails and just try the next one
			}
			return thumbnail;
		}

		private string _displayPositionMsg = "";

		public string DisplayPositionMsg => _displayPositionMsg;

		#endregion

		#region Export Event Callback Methods
		void IExportEventsCallback.OnExportStarted()
		{
			// The progressor hides the page display while generation runs.
			ShowProgressor = true;
			IsCancelEnabled = true;
			NotifyPropertyChanged(() => ShowPageDisplay);
		}

		void IExportEventsCallback.OnExportCompleted(int hrCompletion)
		{
			ShowProgressor = false;
			IsCancelEnabled = false;
			NotifyPropertyChanged(() => ShowPageDisplay);
		}

		/// <summary>
		/// Check if this is a map series export.
		/// </summary>
		/// <returns>Whether this is a map series export.</returns>
		bool IExportEventsCallback.IsMapSeriesExport()
		{
			// Preview generation is never treated as a map series export.
			return false;
		}

		void IExportEventsCallback.OnMapSeriesExport(string fileName, AdvancedExportParams advancedExportParams,
			AdvancedMapSeriesParams advancedMapSeriesParams)
		{
		}

		void IExportEventsCallback.OnAnimationExportFrame(double frameIndex)
		{
			//Nothing.
		}

		bool IExportEventsCallback.UpdateProgressorStatus(int pageNum, int numPages)
		{
			// A negative pageNum carries a progress-state code rather than a page number.
			if (pageNum < 0)
			{
				UpdateProcessingFormat(pageNum);
			}
			else
			{
				switch (_reportExportState)
				{
					case ExportProgress.AddingToRepo:
						// Example: with an adding format, pageNum 3 and numPages 10 fill both
						// placeholders. The generating format uses only the page number.
						_displayPositionMsg = string.Format(_reportExportMessageFormat, pageNum, numPages);
						break;
					case ExportProgress.Generating:
						_displayPositionMsg = string.Format(_reportExportMessageFormat, pageNum);
						break;
					default:
						_displayPositionMsg = "";
						break;
				}
			}
			NotifyPropertyChanged(() => DisplayPositionMsg);
			// Returning false lets generation continue.
			return false; // Returning true causes the GDB repository to cancel
		}

		/// <summary>
		/// Update the message format based on the export action state.
		/// </summary>
		private void UpdateProcessingFormat(int progressState)
		{
			if (progressState < 0)
			{
				try
				{
					// Negative codes that match no handled state fall to the default case and
					// clear the format, so later positions show empty text.
					_reportExportState = (ExportProgress) progressState;

					switch (_reportExportState)
					{
						case ExportProgress.AddingToRepo:
							_reportExportMessageFormat = ReportRes.ExportProgressAddingFmt;
							break;
						case ExportProgress.Generating:
							_reportExportMessageFormat = ReportRes.ExportProgressFmt;
							break;
						default:
							_reportExportMessageFormat = @"";
							break;
					}
				}
				catch
				{
					// Unknown state so don't change format but no harm since State isn't set.
				}
			}
		}
		#endregion
	}
}
