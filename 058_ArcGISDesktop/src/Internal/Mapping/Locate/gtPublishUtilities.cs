/*
 * Backs a geocoding and publishing pane by checking a service name with the portal's REST endpoint
 * and searching the user's online content for an existing item. It also keeps a process-wide web
 * item name and a cached timestamp suffix in static fields. progress_type tracks one long-running
 * job through running and completed states, with a cancellation token and a cancel command it
 * swaps out once the job ends. gtItemViewModel owns one progress_type and a message log, and
 * AddMessage stops the job when an error, abort or end message arrives. refreshUI then re-raises
 * its derived display properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Effects;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate.Controls;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Core.GPServices;
using ArcGIS.Core.Data;
using Internal = ArcGIS.Desktop.Internal;
using Json = System.Text.Json;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Core.Data.UtilityNetwork;
using Newtonsoft.Json;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
    /// <summary>
    /// Maps the JSON "available" field for DataContractJsonSerializer; if the field is absent, the
    /// value stays false.
    /// </summary>
    [DataContract]
    public class AvailabilityItem // "available":true|false
    {
        [DataMember(Name = "available")]
        public bool available { get; set; }

    }

    public class gtPublishUtility
    {
        /// <summary>
        /// Shared by every instance and thread, so setting the name anywhere changes it for all
        /// callers of GetWebItemName.
        /// </summary>
        private static string _webItemName = string.Empty;
        /// <summary>
        /// Empty until the first GetTimeStamp call, then reused until a call passes firstCall as
        /// true.
        /// </summary>
        private static string _timestamp = string.Empty;
        private gtDockPaneViewModel _host = null;

        /// <summary>
        /// asks the portal whether the service name is available
        /// </summary>
        public static bool IsServiceNameAvailableREST(String itemName, String itemType, String portalURL)
        {
            // Any failure ends in false, so a false result cannot tell a taken name from a failed
            // request.
            bool isAvailable = false;
            // Any exception is swallowed here, including the one EndsWith throws on a null
            // portalURL, and the method then returns false.
            try
            {
                // Adds the slash so the relative "sharing/rest" path joins the portal URL
                // correctly.
                if (!portalURL.EndsWith("/"))
                {
                    portalURL = portalURL + "/";
                }

                // Escapes the name and type so spaces or ampersands in them cannot break the query
                // string.
                String sURL = portalURL
                            + "sharing/rest/portals/self/isServiceNameAvailable?name=" + Uri.EscapeDataString(itemName) + "&type=" + Uri.EscapeDataString(itemType) + "&f=json";
                EsriHttpClient httpClient = new EsriHttpClient();
                EsriHttpResponseMessage response = httpClient.Get(sURL);

                if (response == null)
                    return isAvailable;

                // Blocks the calling thread on .Result until the response body has been read.
                String szJSON = response.Content.ReadAsStringAsync().Result;
                DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(AvailabilityItem));
                MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(szJSON));
                AvailabilityItem availableItem = (AvailabilityItem)deserializer.ReadObject(ms);

                if (availableItem != null && availableItem.available)
                {
                    isAvailable = true;
                }
            }
            catch
            {
                // do nothing
            }

            return isAvailable;
        }

        public static async Task<bool> SearchPortalItemREST(String itemName, String itemType, String portalURL)
        {
            // Despite the method name, this lists the signed-in user's online content through the
            // item cache rather than sending a REST request.
            var sanityViewMode = Internal.Core.ItemCacheFactory.Current.CreateCachedProjectItem(new ItemInfoValue { typeID = "esri_browsePlaces_Online_UserContent" }, false);
            // The fetch runs on the QueuedTask thread, and any failure is ignored so that the
            // GetItems step below still runs.
            await QueuedTask.Run(() =>
            {
                try
                {
                    ((Internal.Core.IItemInternal)sanityViewMode).Fetch(Internal.Core.BrowseConcerns.All);
                }
                catch { }
            }, TaskCreationOptions.None);

            IEnumerable<Item> items = await QueuedTask.Run<IEnumerable<Item>>(() =>
            {
                try
                {
                    return ((Internal.Core.IItemInternal)sanityViewMode).GetItems(null);
                }
                catch { }

                return null;
            }, TaskCreationOptions.None);

            // A failed GetItems returns null, which is reported as "not found".
            if (items == null)
                return false;

            foreach (Item i in items)
            {
                // The name match ignores case, and the type only has to start with itemType, so a
                // longer type name that begins with it also matches.
                if (String.Compare(i.Name, itemName, true) == 0 && i.Type.StartsWith(itemType))
                    return true;
            }

            return false;
        }

        public static void SetWebItemName(String webItemName)
        {
            _webItemName = webItemName;
        }

        private static String GetTimeStampInternal()
        {
            // DateTime.Now is already local, so ToLocalTime leaves the value unchanged.
            DateTime now = DateTime.Now.ToLocalTime();
            // The suffix joins year, month and day with underscores, then minute and second with
            // no separator, no hour and no zero padding. Minute 5 and second 7 give "57", and so
            // does minute 57 at second 0 gives "570".
            return String.Format($"_{now.Year}_{now.Month}_{now.Day}_{now.Minute}{now.Second}", Array.Empty<object>());
        }

        /// <summary>
        /// Returns the cached suffix so that names built in one publish share one timestamp, and
        /// firstCall starts a new one.
        /// </summary>
        public static String GetTimeStamp(bool firstCall = false)
        {
            if (firstCall)
            {
                _timestamp = String.Empty;
                _timestamp = GetTimeStampInternal();
            }
            else if (String.IsNullOrEmpty(_timestamp))
            {
                _timestamp = GetTimeStampInternal();
            }

            return _timestamp;
        }

        public static String GetWebItemName()
        {
            return _webItemName;
        }

        public gtPublishUtility(gtDockPaneViewModel host)
        {
            _host = host;
        }
    }

    /// <summary>
    /// Represents the progress of a long-running async process and manages the cancellation
    /// of that process.
    /// </summary>
    public sealed class progress_type : ViewModelBase
    {
        /// <summary>
        /// Flags. A job stopped while running ends as eCompleted combined with eNeverRun, so
        /// several checks below test bits rather than equality.
        /// </summary>
        [System.Flags]
        internal enum status
        {
            ePending = 0x00000001,
            eRunning = 0x00000002,
            eCompleted = 0x00000004,
            eNeverRun = 0x00000010
        }

        private status _status = status.eNeverRun;
        private int _pos = -1;
        private string _text;
        private bool _isError = false;
        private bool _hasWarnings = false;

        /// <summary>
        /// Cancelled by the command that start() builds; Token hands it to the running work.
        /// </summary>
        internal System.Threading.CancellationTokenSource _cancel = new System.Threading.CancellationTokenSource();

        public bool IsRunning { get { return (_status & status.eRunning) == status.eRunning; } }

        /// <summary>
        /// True only when the status is exactly eRunning and no position has been set. start() sets
        /// -1, so a job shows as indeterminate until Pos is set to 0 or more.
        /// </summary>
        public bool IsInfinite { get { if (_status != status.eRunning) return false; return (_pos < 0); } }

        public bool IsError { get { return _isError; } }

        public bool HasWarnings { get { return _hasWarnings; } }

        public System.Windows.Input.ICommand OnCancel { get; private set; }
        public bool IsInterrupt
        {
            get
            {
                return _isInterrupt;
            }
            // Setting true stops the job as an error, and stop() then sets IsInterrupt back to
            // false. If the job had already completed, stop() returns early and the flag stays
            // true.
            internal set
            {
                SetProperty(ref _isInterrupt, value, () => IsInterrupt);

                if (_isInterrupt)
                    stop(true, false);

                // Swaps in the disabled dummy command, so a bound cancel button cannot fire twice.
                if (OnCancel != null)
                {
                    this.OnCancel = _dummy_cancel;
                    this.NotifyPropertyChanged("OnCancel");
                }
            }
        }

        public System.Threading.CancellationToken Token { get { return _cancel.Token; } }

        public void Dispose()
        {
            _cancel.Dispose();
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Its can-execute always returns false, so it disables any control bound to OnCancel once
        /// a job ends.
        /// </summary>
        private static System.Windows.Input.ICommand _dummy_cancel = new ArcGIS.Desktop.Framework.RelayCommand(() => { }, () => false, false, true);
        private bool _isInterrupt;

        public int Pos
        {
            get
            {
                // Reports 0 unless the status is exactly eRunning, so a finished job shows no
                // position.
                if (_status != status.eRunning)
                    return 0;
                return _pos;
            }
            set
            {
                this._pos = value;
                // _pos already holds the value, so Pos and IsInfinite are notified explicitly just
                // below.
                SetProperty(ref this._pos, value, () => Pos);
                this.NotifyPropertyChanged("Pos");
                this.NotifyPropertyChanged("IsInfinite");
            }
        }

        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                SetProperty(ref this._text, value, () => Text);
            }
        }

        public string StatusText
        {
            get
            {
                // The stopped-while-running status is not equal to eCompleted, so it falls to the
                // last two checks, which give the same "Failed" or "Completed" result.
                if ((_status & status.eRunning) == status.eRunning)
                    return "Running";
                if (_status == status.eCompleted)
                {
                    if (_isError)
                        return "Failed";

                    return "Completed";
                }
                if (_isError)
                    return "Failed";

                return "Completed";
            }
        }

        internal status getstatus()
        {
            return this._status;
        }

        internal void start()
        {
            // Cancels the token first, so the running work can see the request, and then sets
            // IsInterrupt, which stops the job as failed.
            ArcGIS.Desktop.Framework.RelayCommand cancel = new ArcGIS.Desktop.Framework.RelayCommand(() =>
            {
                try
                {
                    _cancel.Cancel();
                }
                catch
                {
                }

                IsInterrupt = true;
            }, () => true, true, false);

            start(cancel);
        }

        /// <summary>
        /// Resets the position to indeterminate and clears the text before any listener is
        /// notified, so bindings read a consistent running state.
        /// </summary>
        internal void start(System.Windows.Input.ICommand cancel_cmd)
        {
            this.OnCancel = cancel_cmd;
            _pos = -1;
            _status = status.eRunning;
            _text = String.Empty;

            this.NotifyPropertyChanged("OnCancel");
            this.NotifyPropertyChanged("StatusText");
            this.NotifyPropertyChanged("IsRunning");
            this.NotifyPropertyChanged("IsInfinite");
            this.NotifyPropertyChanged("Pos");
        }

        internal void stop(bool as_error, bool has_warnings)
        {
            // The early return fires for any status with eCompleted set, including the
            // eCompleted|eNeverRun given to a job stopped while running.
            if ((_status & status.eCompleted) == status.eCompleted)
                return;

            // Status text is dropped once a job stops.
            this._text = null;
            if ((_status & status.eRunning) == status.eRunning)
            {
                _status = status.eCompleted | status.eNeverRun;
            }
            else
            {
                _status = status.eCompleted;
            }
            _pos = -1;

            this.NotifyPropertyChanged("Text");
            this.NotifyPropertyChanged("IsRunning");
            this.NotifyPropertyChanged("IsInfinite");
            this.NotifyPropertyChanged("StatusText");
            this.NotifyPropertyChanged("Pos");

            // The error flag is set after the first notifications and announced near the end,
            // together with a second StatusText notification that picks it up.
            _isError = as_error;
            if (_hasWarnings != has_warnings)
            {
                this._hasWarnings = has_warnings;
                this.NotifyPropertyChanged("HasWarnings");
            }

            // Clears any interrupt left by a cancel, so a later start() begins clean.
            this.IsInterrupt = false;

            if (OnCancel != null)
            {
                this.OnCancel = _dummy_cancel;
                this.NotifyPropertyChanged("OnCancel");
            }

            this.NotifyPropertyChanged("IsError");
            this.NotifyPropertyChanged("StatusText");
        }
    }

    public class LogMessage
    {
        private LogMessageType _messageType;
        private String _text = String.Empty;
        private String _statusText = String.Empty;

        /// <summary>
        /// Each message is stamped with the local time it was created; the type starts as Empty
        /// until a caller sets it.
        /// </summary>
        public LogMessage()
        {
            this._messageType = LogMessageType.Empty;
            long ticks = DateTime.UtcNow.Ticks;
            this.TimeStamp = new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();
        }

        public DateTime TimeStamp { get; private set; }

        public String Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public LogMessageType MessageType
        {
            get { return _messageType; }
            set { _messageType = value; }
        }

        public String StatusText
        {
            get { return _statusText; }
            set { _statusText = value; }
        }
    }

    /// <summary>
    /// Holds the progress and the log messages of a geocoding item.
    /// </summary>
    public class gtItemViewModel : PropertyChangedBase
    {
        #region Private members

        gtDockPaneViewModel _host = null;
        progress_type _progress = null;
        /// <summary>
        /// Null and false both hide the log; ShowMessages reads null as false.
        /// </summary>
        internal bool? _showlog;
        /// <summary>
        /// Three states: null means cleared and makes IsEnabled false, while false keeps the item
        /// enabled but hides the progress.
        /// </summary>
        bool? _showProgress;
        ObservableCollection<LogMessage> _messages = new ObservableCollection<LogMessage>();

        #endregion Private members

        #region Constructors

        public gtItemViewModel(gtDockPaneViewModel host)
        {
            this.Progress = new progress_type();
            _host = host;
            Id = Guid.NewGuid();
        }

        #endregion Constructors

        internal bool IsTableUploadedToPortal()
        {
            bool tableUploaded = false;

            if (_host != null)
            {
                // False when there is no host or when the host is in any other geocode mode.
                tableUploaded = _host.GeocodeMode == gtDockPaneViewModel.GT_GeocodeType.portalGeocoding;
            }

            return tableUploaded;
        }

        internal void Reset()
        {
            // A new progress_type replaces the old one rather than being restarted, so a stopped
            // job's state and cancel token are not reused.
            this.Progress = new progress_type();
            _showProgress = false;
            unsetShowMessages();
            // A new Id marks the reset item as a different run from the previous one.
            this.Id = Guid.NewGuid();
            _messages.Clear();
            refreshUI();
        }

        internal Guid Id { get; set; }

        public gtItemViewModel Instance => this;

        public ObservableCollection<LogMessage> Messages => _messages;

        internal void AddMessage(LogMessage msg, bool statusOnly = false)
        {
            // A status-only message updates the progress text without adding an entry to the log.
            if (!statusOnly)
            {
                _messages.Add(msg);
            }

            Progress.Text = msg.StatusText;

            // Error and Abort stop the job as failed, and ProcessEnd stops it as a success. Any
            // other type leaves it running, and stop() ignores any call after the first.
            if (msg.MessageType == LogMessageType.Error || msg.MessageType == LogMessageType.Abort)
            {
                Progress.stop(true, false);
            }
            else if (msg.MessageType == LogMessageType.ProcessEnd)
            {
                Progress.stop(false, false);
            }

            // Messages is notified explicitly besides the collection's own change events.
            NotifyPropertyChanged(() => Messages);
            refreshUI();
        }

        public progress_type Progress
        {
            get
            {
                return this._progress;
            }
            set
            {
                SetProperty(ref _progress, value, () => Progress);
            }
        }

        /// <summary>
        /// Raises the derived properties, which have no backing fields, after any change to
        /// progress or visibility.
        /// </summary>
        internal void refreshUI()
        {
            NotifyPropertyChanged(() => ProgressOn);
            NotifyPropertyChanged(() => ShowCancelButton);
            NotifyPropertyChanged(() => CompletedText);
            NotifyPropertyChanged(() => ShowProgress);
            NotifyPropertyChanged(() => ShowMessages);
        }

        public bool ShowCancelButton
        {
            get
            {
                bool isAGSorTDSWorldLocator = false;

                if (_host != null)
                {
                    var inLocator = _host.GetParameter(gtDockPaneViewModel.GT_ParamType.inLocator) as gtInLocator;

                    // The cancel button is hidden only for a world locator used in portal
                    // geocoding mode; otherwise it shows while the job runs.
                    if (inLocator != null && (inLocator.IsAGOWorldLocator) && (_host.GeocodeMode == gtDockPaneViewModel.GT_GeocodeType.portalGeocoding))
                    {
                        isAGSorTDSWorldLocator = true;
                    }
                }

                bool _show = !isAGSorTDSWorldLocator;

                return _show && Progress.IsRunning;
            }
        }

        public bool ProgressOn
        {
            get
            {
                return Progress.IsRunning;
            }
        }

        internal void unsetShowMessages()
        {
            // Sets the log to hidden without calling refreshUI; Reset calls it afterwards.
            SetProperty(ref _showlog, false, () => ShowMessages);
        }

        public bool ShowMessages
        {
            get
            {
                if (!_showlog.HasValue)
                    return false;
                return (bool)_showlog;
            }
            set
            {
                SetProperty(ref _showlog, value, () => ShowMessages);
                refreshUI();
            }
        }

        public void clear()
        {
            // Sets null rather than false, which turns IsEnabled off as well as hiding the
            // progress.
            this._showProgress = new Nullable<bool>();
            refreshUI();
        }

        public bool IsEnabled
        {
            get
            {
                return _showProgress != null;
            }
        }

        public bool ShowProgress
        {
            get
            {
                if (!_showProgress.HasValue)
                    return false;
                return (bool)_showProgress;
            }
            set
            {
                SetProperty(ref _showProgress, value, () => ShowProgress);
                refreshUI();
            }
        }

        public string CompletedText
        {
            get
            {
                // Null while the job runs. After it ends, failure comes first, then warnings, then
                // success.
                if (Progress.IsRunning)
                    return null;
                if (!Progress.IsError)
                {
                    if (Progress.HasWarnings)
                        return ArcGIS.Desktop.Internal.Mapping.LocalResources.MapFindRes.GT_ProgressStatusWarnings;
                    else
                        return ArcGIS.Desktop.Internal.Mapping.LocalResources.MapFindRes.GT_ProgressStatusSuccess;
                }
                return ArcGIS.Desktop.Internal.Mapping.LocalResources.MapFindRes.GT_ProgressStatusFailed;
            }
        }

        public string Name
        {
            get;
            internal set;
        }
    }
}
