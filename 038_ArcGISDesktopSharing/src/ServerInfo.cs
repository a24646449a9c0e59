/*
 * Holds what the sharing UI knows about one server: its role flags, URLs, server types, role,
 * version and folder list. The constructor copies the arguments and derives the pipelines flag
 * from the raw server JSON text. It picks a display label from the flags and marks the folders as
 * loaded only when a folder list was supplied. Only Folders raises change notification; the other
 * properties are plain auto-properties. A lock object is exposed for callers to synchronize on.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
    internal class ServerInfo: ViewModelBase
    {
        private ObservableCollection<FolderItem> _folders;
        public int Index { get; set; }
        public bool IsHosted { get; set; }
        public bool IsFederated { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsAdminGroup { get; set; }
        public bool IsAllowGPService { get; set; }
        public bool IsKnowledgeServer { get; set; }
        public bool IsFolderLoaded { get; set; }
        public bool IsServerChecked { get; set; }
        public bool IsServerAccessible { get; set; }
        public bool IsEndeavour { get; set; }
        public bool IsDataPipelinesServer { get; set; }
        public string AdminURL { get; set; }
        public string URL { get; set; }
        public string DisplayURL { get; set; }
        public string ServerTypes { get; set; }
        public string ServerRole { get; set; }
        public double ServerVersion { get; set; }
        public ObservableCollection<FolderItem> Folders { get { return _folders; } set { SetProperty(ref _folders, value, () => Folders); } }
        /// <summary>
        /// Callers reach this through Lock; nothing in this class locks on it.
        /// </summary>
        private object _locks = new object();
        public object Lock { get { return _locks; } }
        public ServerInfo(int index, bool isHosted, bool isFederated, bool isReadOnly,
            bool isAdminGroup, bool isAllowGPService, bool isKnowledgeServer, bool isEndeavour, bool isServerChecked, string adminURL, string url, string serverTypes,
            string serverRole, double serverVersion, ObservableCollection<FolderItem> folders, string serverJSON = "")
        {
            this.Index = index;
            this.IsHosted = isHosted;
            this.IsFederated = isFederated;
            this.IsAdminGroup = isAdminGroup;
            this.IsAllowGPService = isAllowGPService;
            this.IsKnowledgeServer = isKnowledgeServer;
            this.IsEndeavour = isEndeavour;
            this.IsServerChecked = isServerChecked;
            this.AdminURL = adminURL;
            this.URL = url;
            this.IsReadOnly = isReadOnly;
            this.ServerTypes = serverTypes;
            this.ServerRole = serverRole;
            this.ServerVersion = serverVersion;
            // A plain substring test on the JSON text; with the default empty string, the flag is
            // false.
            this.IsDataPipelinesServer = serverJSON.Contains("ARCGIS_DATA_PIPELINES_SERVER");
            // The first matching flag wins. A hosted server that is also read-only shows only the
            // hosting label, and a server with none of these flags shows its URL unchanged.
            if (IsHosted)
            {
                this.DisplayURL = string.Format(Properties.Resources.HostingServerFormat, this.URL);
            }
            else if (IsDataPipelinesServer)
            {
                this.DisplayURL = string.Format(Properties.Resources.PipelinesServerFormat, this.URL);
            }
            else if (IsReadOnly)
            {
                this.DisplayURL = string.Format(Properties.Resources.ReadOnlyFormat, this.URL);
            }
            else
            {
                this.DisplayURL = this.URL;
            }

            // A null list leaves IsFolderLoaded false and substitutes an empty collection, so
            // Folders is not null after construction.
            this.IsFolderLoaded = folders == null ? false : true;
            this.Folders = folders == null ? new ObservableCollection<FolderItem>() : folders;
            this.IsServerAccessible = true;
        }

    }
}
