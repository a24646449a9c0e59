/*
 * Describes a panel of content that a host shows and drives. It carries identity and titles,
 * commands for preview, processing and web-item output, an operational layer, notification display
 * and state flags. Lifecycle hooks cover initializing, activating, deactivating and tearing down.
 * Each provider exposes the IContentsProviderHost that owns it, and that host type is what shows
 * sub-providers and runs the GPToolExecuteHandler exposed here.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    internal interface IContentsProvider
    {
        string UID { get; }
        string InstanceUID { get; }
        string Title { get; }
        string InstanceTitle { get; }
        CommandInfo AddPreviewCommand { get; }
        CommandInfo RunProcessingCommand { get; }
        CommandInfo DefineOutputWebItemPropsCommand { get; }
        ICommand TogglePreviewTransparencyCommand { get; }
        System.Action BackButtonHandler { get; }

        // technically these should be passed in during initial contruction
        // /shrug or not, that particular ctor isn't in the interface.
        IContentsProviderHost Host { get; }

        Layer OperationalLayer { get; set; }

        GPToolExecuteHandler GPToolsHandler { get; }
        NotificationInfo NotificationInfo { get; } 
        bool IsDirty { get; }
        bool IsCurrent { get; }
        bool IsInitialized { get; }
        bool CanScroll { get; }
        bool SupportsRemoteProcessing { get; }
        bool ShowProgress { get; }
        bool CanCancel { get; }

        string HelpContextID { get; }

        Task InitializeAsync();
        Task UninitializeAsync();
        /// <summary>
        /// Returns a bool before teardown, separate from UninitializeAsync, so the caller has a
        /// result to check before it calls UninitializeAsync.
        /// </summary>
        Task<bool> OnBeforeUninitializeAsync();
        void OnOutputTypeChanged(bool isOutputRemote);
        void Activate();
        void Deactivate();
        /// <summary>
        /// The parameter defaults to true, so a call with no argument marks the provider dirty;
        /// pass false to clear it.
        /// </summary>
        void SetDirty(bool dirty = true);
        /// <summary>
        /// Offers a method for assigning the layer alongside the OperationalLayer setter.
        /// </summary>
        void SetOperationalLayer(Mapping.Layer layer);

        // would really prefer to pass in info, rather than pollute the interface
        // with this type of thing.
        void ShowNotification(MessageType msgType, string msg, string errorInfo = "",
            int timeOut = -1, bool showHelp = false, string helpContextID = "");
        void HideNotification();

        void OnCancel();
        /// <summary>
        /// The host interface declares an OnKeyCommand with the same signature, so a command ID can
        /// be handled at either level.
        /// </summary>
        void OnKeyCommand(string commandID);
    }
}
