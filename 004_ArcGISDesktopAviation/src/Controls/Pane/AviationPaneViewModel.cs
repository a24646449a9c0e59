/*
 * Base view model for panes bound to one source workspace, given either as a path or as a
 * geodatabase project item. CreatePane resolves a data connection and returns an open pane whose
 * workspace connection is equivalent to it; otherwise it asks the framework to create a new pane
 * from the constructor arguments. On initialization the pane binds to the source map's URI, then
 * resolves its connection and stores the workspace connection, its XML form and whether it is a
 * file geodatabase.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Aviation.Utilities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Aviation.Controls.Pane
{
	abstract class AviationPaneViewModel : TOCActiveMapViewProviderPane
	{
		#region Fields

		private Map _SourceMap = null;
		private GDBProjectItem _SourceItem = null;
		private bool _IsFileGDBWorkspace = false;
		internal System.Collections.Generic.Dictionary<string, string> _ConnectionPropertiesDictionary = new System.Collections.Generic.Dictionary<string, string>();
		internal string _WorkspacePath = string.Empty;
		internal string _DatasetFound = string.Empty;

		#endregion

		#region Properties

		/// <summary>
		/// Always null, so the pane supplies no CIM view state of its own.
		/// </summary>
		public override CIMView ViewState { get { return null; } }

		//Gets the data connection for the source workspace in the pane
		internal CIMDataConnection _cimDataConnection { get; private set; }
		internal CIMWorkspaceConnection CIMWorkspaceConnection { get; private set; }
		internal string CIMWorkspaceConnectionString { get; private set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Every argument is optional. A null workspace becomes an empty string, so the later
		/// whitespace check skips the path lookup; a null datasetName stays null.
		/// </summary>
		public AviationPaneViewModel(Map sourceMap = null, string sourceWorkspace = null, GDBProjectItem sourceItem = null, string datasetName = null)
			: base(null)
		{
			_SourceMap = sourceMap ?? null;
			_WorkspacePath = sourceWorkspace ?? string.Empty;
			_SourceItem = sourceItem ?? null;
            _DatasetFound = datasetName ?? null;
        }

		#endregion

		#region Methods

		protected override async Task InitializeAsync()
		{
			try
			{
				await base.InitializeAsync();

				// An empty URI is passed when there is no source map.
				await SetMapURI(_SourceMap?.URI ?? string.Empty);
                await LoadConnectionInformation(_WorkspacePath, _SourceItem);
				// The caption is set after loading because a project item replaces _WorkspacePath
				// with the item's path.
				Caption = _WorkspacePath;    
            }
            catch (Exception ex)
			{
				// Any failure during initialization is shown to the user and the pane is then
				// closed.
				ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
				Close();
			}
		}

		/// <summary>
		/// Returns default(T), which is null for a class, when T does not derive from
		/// AviationPaneViewModel.
		/// </summary>
		internal static async Task<T> CreatePane<T>(string paneID, Map srcMap = null, string workspacePath = null, GDBProjectItem item = null, string datasetName = null) where T : class
		{
			if (typeof(T).IsSubclassOf(typeof(AviationPaneViewModel)))
			{
				CIMDataConnection connection = null; 
				if (item != null)
					connection = await Utils.GetCIMDataConnection(item);
				// When both an item and a path are given, the path's connection is the one used,
				// because it is resolved second. LoadConnectionInformation uses the opposite
				// order, so the item wins there.
				if (!string.IsNullOrWhiteSpace(workspacePath))
					connection = await Utils.GetDataSourceDataConnection(workspacePath);


				var pane = CheckIfPaneExists<T>(paneID, connection);

				if (pane != null)
				{
					return pane as T;
				}
				// The object array goes to Panes.Create with the pane ID. datasetName is added as
				// a fourth element only when it is non-null.
				if (datasetName != null)
				{
                    return FrameworkApplication.Panes.Create(paneID, new object[] { srcMap, workspacePath, item, datasetName }) as T;
                }

                return FrameworkApplication.Panes.Create(paneID, new object[] { srcMap, workspacePath, item }) as T;

			}
			else
				return default(T);
		}

		/// <summary>
		/// Walks the open panes with this ID and returns the first whose stored workspace
		/// connection is equivalent to the one built from connection, or null when none matches.
		/// </summary>
		static AviationPaneViewModel CheckIfPaneExists<T>(string paneID, CIMDataConnection connection)
		{
			var panes = FrameworkApplication.Panes.Find(paneID);
			int numberOfPanes = panes.Count;
			if (numberOfPanes > 0)
			{
				for (int i = 0; i < numberOfPanes; i++)
				{
					var p = panes[i];
					var workspaceConnection = Utils.CreateWorkspaceConnection(connection);
					var activePaneWorkspaceConnection = (p as AviationPaneViewModel).CIMWorkspaceConnection;
					if (Utils.EquivalentCIMWorkspaceConnections(workspaceConnection, activePaneWorkspaceConnection))
					{
						return p as AviationPaneViewModel;
					}
				}
			}

			return null;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// A project item overrides the path: it replaces _WorkspacePath, and its connection
		/// replaces the one resolved from the path. With neither, nothing is stored and the
		/// connection properties stay null.
		/// </summary>
		private async Task LoadConnectionInformation(string path, GDBProjectItem workspaceGDBItem)
		{
			CIMDataConnection connection = null;
			if (!string.IsNullOrWhiteSpace(path))
				connection = await Utils.GetDataSourceDataConnection(path);
			if (workspaceGDBItem != null)
			{
				_WorkspacePath = workspaceGDBItem.Path;
				connection = await Utils.GetCIMDataConnection(workspaceGDBItem);
			}

			if (connection != null)
			{
				_cimDataConnection = connection;
				LoadConnectionInformation(connection);
			}
		}

		/// <summary>
		/// When no workspace connection can be built, the file geodatabase flag and the connection
		/// string keep their earlier values.
		/// </summary>
		private void LoadConnectionInformation(CIMDataConnection cimDataconnection)
		{
			CIMWorkspaceConnection = Utils.CreateWorkspaceConnection(cimDataconnection);
			if (CIMWorkspaceConnection != null)
			{
				//Check for file gdb workspace factory
				if (CIMWorkspaceConnection.WorkspaceFactory == ArcGIS.Core.CIM.WorkspaceFactory.FileGDB)
					_IsFileGDBWorkspace = true;

				// The connection is also kept as XML text, a plain string form of the same CIM
				// object.
				CIMWorkspaceConnectionString = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(CIMWorkspaceConnection);
			}
		}

		#endregion
	}
}
