using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Drone2Map;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    /// <summary>
    /// A page of contents that a host (a wizard, a dock pane) shows: its settings, its state in the
    /// host (initialized, current, dirty), its notification bar and the geoprocessing tools it
    /// runs through the host.
    /// </summary>
    internal abstract partial class ContentsProviderBase : PropertyChangedBase, IContentsProvider
    {
        #region Fields
        private NotificationInfo _notificationInfo = new NotificationInfo(false);
        private Layer _operationalLayer;
        private bool _isDirty;
        private bool _isCurrent;
        private bool _isInitialized;
        private bool _canScroll = true;
        private bool _supportsRemoteProcessing;
        private string _helpContextID = string.Empty;
        #endregion

        #region Constructors
        protected ContentsProviderBase(IContentsProviderHost host, string uid, string title)
        {
            Host = host;
            UID = uid;
            Title = title;
            // Two pages of the same kind can be open at once; each instance has an ID of its own.
            InstanceUID = $"{uid}_{Guid.NewGuid():N}";
            InstanceTitle = title;
            Settings = new ObservableDynamicObject();
        }
        #endregion

        #region Properties
        /// <summary>The page's values, bound by its view; pages add their members freely.</summary>
        public dynamic Settings { get; protected set; }

        public string UID { get; }
        public string InstanceUID { get; }
        public string Title { get; }
        public string InstanceTitle { get; protected set; }

        public CommandInfo AddPreviewCommand { get; protected set; }
        public CommandInfo RunProcessingCommand { get; protected set; }
        public CommandInfo DefineOutputWebItemPropsCommand { get; protected set; }
        public ICommand TogglePreviewTransparencyCommand { get; protected set; }
        public Action BackButtonHandler { get; protected set; }

        public IContentsProviderHost Host { get; }

        public Layer OperationalLayer
        {
            get => _operationalLayer;
            set => SetProperty(ref _operationalLayer, value, () => OperationalLayer);
        }

        public GPToolExecuteHandler GPToolsHandler { get; private set; }

        public NotificationInfo NotificationInfo
        {
            get => _notificationInfo;
            protected set => SetProperty(ref _notificationInfo, value, () => NotificationInfo);
        }

        public bool IsDirty
        {
            get => _isDirty;
            protected set => SetProperty(ref _isDirty, value, () => IsDirty);
        }

        public bool IsCurrent
        {
            get => _isCurrent;
            private set => SetProperty(ref _isCurrent, value, () => IsCurrent);
        }

        public bool IsInitialized
        {
            get => _isInitialized;
            private set => SetProperty(ref _isInitialized, value, () => IsInitialized);
        }

        public bool CanScroll
        {
            get => _canScroll;
            protected set => SetProperty(ref _canScroll, value, () => CanScroll);
        }

        public bool SupportsRemoteProcessing
        {
            get => _supportsRemoteProcessing;
            protected set => SetProperty(ref _supportsRemoteProcessing, value, () => SupportsRemoteProcessing);
        }

        /// <summary>Progress shows while the page's tools run.</summary>
        public virtual bool ShowProgress => GPToolsHandler != null && (GPToolsHandler.IsQueued || GPToolsHandler.IsRunning);

        public virtual bool CanCancel => ShowProgress && !GPToolsHandler.IsCanceled;

        /// <summary>The help topic of the page; the host shows it while the page is current.</summary>
        public string HelpContextID
        {
            get => _helpContextID;
            protected set
            {
                if (SetProperty(ref _helpContextID, value ?? string.Empty, () => HelpContextID) && IsCurrent)
                    Host?.SetHelpContextID(_helpContextID);
            }
        }
        #endregion

        #region Life cycle
        public virtual Task InitializeAsync()
        {
            IsInitialized = true;
            return Task.CompletedTask;
        }

        public virtual Task UninitializeAsync()
        {
            if (GPToolsHandler != null)
            {
                GPToolsHandler.PropertyChanged -= OnGPToolsHandlerPropertyChanged;
                GPToolsHandler.Dispose();
                GPToolsHandler = null;
            }
            IsInitialized = false;
            return Task.CompletedTask;
        }

        public virtual Task<bool> OnBeforeUninitializeAsync() => Task.FromResult(true);

        public virtual void OnOutputTypeChanged(bool isOutputRemote) { }

        public virtual void Activate()
        {
            IsCurrent = true;
            Host?.SetHelpContextID(HelpContextID);
        }

        public virtual void Deactivate()
        {
            IsCurrent = false;
        }

        public void SetDirty(bool dirty = true) => IsDirty = dirty;

        public void SetOperationalLayer(Layer layer) => OperationalLayer = layer;
        #endregion

        #region Notifications
        /// <summary>
        /// Shows the message on the page's notification bar; with a time out (in milliseconds) the
        /// bar closes by itself unless another message has replaced this one.
        /// </summary>
        public virtual void ShowNotification(MessageType msgType, string msg, string errorInfo = "",
            int timeOut = -1, bool showHelp = false, string helpContextID = "")
        {
            NotificationInfo = DataSourcesRasterUtils.ShowNotification(NotificationInfo, msgType, msg, errorInfo);
            NotificationInfo.ShowHelp = showHelp;
            NotificationInfo.HelpContextID = helpContextID ?? string.Empty;
            if (timeOut > 0)
            {
                var shown = NotificationInfo.Message;
                Task.Delay(timeOut).ContinueWith(_ =>
                {
                    if (NotificationInfo.Message == shown)
                        HideNotification();
                }, TaskScheduler.Default);
            }
        }

        public void HideNotification()
        {
            if (NotificationInfo != null)
                NotificationInfo.IsVisible = false;
        }
        #endregion

        #region Commands
        /// <summary>Cancels the page's running tools.</summary>
        public virtual void OnCancel()
        {
            GPToolsHandler?.Cancel();
        }

        public virtual void OnKeyCommand(string commandID) { }
        #endregion

        #region Items
        /// <summary>The catalog item of a path or URI the page's settings name.</summary>
        protected static Task<ItemInfoValue?> GetItemInfoValueAsync(string path) => ItemInfoHelper.GetItemInfoValueAsync(path);
        #endregion

        #region Geoprocessing
        /// <summary>Called before the page's tools are handed to the host to run.</summary>
        protected virtual void OnBeforeExecuteGPTools() { }

        /// <summary>
        /// Runs the tools through the host, one run at a time per page. False when the tools are
        /// not valid, a run is still going or the run fails.
        /// </summary>
        protected async Task<bool> ExecuteGPToolsAsync(IEnumerable<GPToolInfo> tools, GPExecuteToolFlags flags,
            IEnumerable<KeyValuePair<string, string>> environments = null)
        {
            if (GPToolsHandler == null)
            {
                GPToolsHandler = new GPToolExecuteHandler(InstanceUID, null, null);
                GPToolsHandler.PropertyChanged += OnGPToolsHandlerPropertyChanged;
            }
            if (GPToolsHandler.IsQueued || GPToolsHandler.IsRunning)
                return false;
            if (!GPToolsHandler.AssignTools(tools, flags, environments, null))
                return false;

            OnBeforeExecuteGPTools();
            return await Host.ExecuteGPToolsAsync(GPToolsHandler);
        }

        private void OnGPToolsHandlerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(GPToolExecuteHandler.IsQueued) || e.PropertyName == nameof(GPToolExecuteHandler.IsRunning)
                || e.PropertyName == nameof(GPToolExecuteHandler.IsCanceled))
            {
                NotifyPropertyChanged(nameof(ShowProgress));
                NotifyPropertyChanged(nameof(CanCancel));
            }
        }
        #endregion
    }
}
