using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using MindFusion.Diagramming.Wpf;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// The model pane opened on a model (or a new one) with the engine's model processor, its
	/// password check, and the element commands of the ribbon and context menus.
	/// </summary>
	internal partial class ModelBuilderPaneViewModel
	{
		/// <summary>
		/// A model pane on the model at the path; an empty path (or isNew) gives a new, unsaved model.
		/// The category is the toolbox category the model stands in (kept with the pane's view).
		/// </summary>
		internal static ModelBuilderPaneViewModel CreatePane(string modelPath, string category, bool isNew = true)
		{
			isNew = isNew && string.IsNullOrEmpty(modelPath);
			var cimView = new CIMGenericView { ViewType = _paneTypeId ?? "esri_geoprocessing_modelBuilderPane", ViewableObjectPath = modelPath ?? "", ViewXML = category ?? "" };
			var pane = FrameworkApplication.Panes.Create(cimView.ViewType, new object[] { cimView }) as ModelBuilderPaneViewModel;
			_ = pane?.OpenModelAsync(modelPath, isNew);
			return pane;
		}

		/// <summary>
		/// Makes the pane's model processor, opens the model through it and loads its diagram; the
		/// pane counts as loaded afterwards.
		/// </summary>
		private async Task OpenModelAsync(string modelPath, bool isNew)
		{
			_toolPathCurrent = string.IsNullOrEmpty(modelPath) ? null : modelPath;
			IsNewModel = isNew;
			if (!string.IsNullOrEmpty(modelPath))
				Caption = Path.GetFileName(modelPath.TrimEnd('\\', '/'));
			string xml = await QueuedTask.Run(() =>
			{
				_processor = GeoprocessingModule.getIGPService()?.NewModelToolProcessor();
				return isNew || _processor == null ? "" : _processor.Open(modelPath);
			});
			if (_disposed)
				return;
			_isDiagramLoading = true;
			try
			{
				await LoadDiagramAsync(xml, isNew, isNew ? "" : Path.GetDirectoryName(modelPath));
			}
			finally
			{
				_isDiagramLoading = false;
			}
			_isDiagramLoaded = true;
			_diagramLoaded.Set();
			_isPaneLoaded.Set();
		}

		/// <summary>
		/// Whether the model may be edited. A model protected by a password (its tool's general
		/// settings say so) shows the password control and stays disabled: no engine call here
		/// checks a password entered, so none unlocks it.
		/// </summary>
		private async Task<bool> CheckForPasswordAsync()
		{
			string path = GetPath();
			if (string.IsNullOrEmpty(path))
				return true;
			bool isProtected = await QueuedTask.Run(() =>
			{
				string info = GeoprocessingModule.getIGPService()?.ToolPropertyEditor(path)?.QueryGeneralInfo();
				return !string.IsNullOrEmpty(info) && XDocument.Parse(info).Root?.Element("hasPassword")?.Value == "true";
			});
			if (!isProtected)
				return true;
			_pw_vm?.Dispose();
			_pw_vm = new ToolPasswordViewModel();
			_isPasswordCtrlOn = true;
			return false;
		}

		/// <summary>The current element: the one last opened, else the one node selected.</summary>
		private MBNode CurrentElement()
		{
			if (!string.IsNullOrEmpty(_elementTag) && diagram.FindNode(_elementTag) is MBNode node)
				return node;
			var selected = diagram.Selection.Nodes.OfType<MBNode>().ToList();
			return selected.Count == 1 ? selected[0] : null;
		}

		/// <summary>Opens the current element: a process opens its tool, any other element its messages.</summary>
		internal async void OpenCurrentElement()
		{
			var node = CurrentElement();
			if (node == null)
				return;
			_elementTag = node.Tag as string;
			if (node.ElementType == MdElementTypeEnum.mdETProcess || node.ElementType == MdElementTypeEnum.mdETReadOnlyProcess)
				await EditProcessToolAsync();
			else
				await ElementMessagesAsync(_elementTag);
		}

		/// <summary>Opens the tool of the current process for editing (a model in its own pane, a script in its editor).</summary>
		internal Task OnEditToolPropertiesAsync()
		{
			var node = CurrentElement();
			if (node == null)
				return Task.CompletedTask;
			_elementTag = node.Tag as string;
			return EditProcessToolAsync();
		}

		/// <summary>
		/// The model's environments, on the environments page of its tool properties; what changed
		/// is written to the model and the model validated again.
		/// </summary>
		internal async Task ShowModelEnvironmentsAsync()
		{
			string path = GetPath();
			if (string.IsNullOrEmpty(path))
				return;
			const string pageId = "esri_geoprocessing_ToolEnvironmentsViewModel";
			var data = new ToolGeneralViewModel.property_data { props = ToolProperties.CreateFromFullPath(path), active_page_id = pageId };
			if (PropertySheet.ShowDialog("esri_geoprocessing_ToolProperties", Caption, pageId, data) != true || !data.data_changed)
				return;
			string message = await data.props.UpdateAsync();
			if (!string.IsNullOrEmpty(message))
				DialogManager.ShowMessageBox(message, Caption);
			else if (!_disposed)
				await ValidateModelAsync();
		}

		/// <summary>Shows the geoprocessing pane's tools, from which tools are added to the model.</summary>
		internal void ShowAddToolsToModel()
		{
			FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_toolBoxes")?.Activate();
		}

		/// <summary>A new variable of the data type asked for, where new elements go.</summary>
		internal void CreateModelVariable() => CreateVariableAt(ElementInsertPos);

		/// <summary>A new variable of the data type asked for, where the diagram was last right-clicked.</summary>
		internal void CreateVariableElement() => CreateVariableAt(_LastRightClickDiagramPos);

		private async void CreateVariableAt(Point pos)
		{
			var vm = new DataTypesViewModel(new DataType("GPString"));
			DialogManager.ShowDialog(vm);
			if (vm.DialogResult != true || _disposed)
				return;
			string dataTypeXml = vm.GetResultDataType()?.ToXML()?.ToString();
			if (string.IsNullOrEmpty(dataTypeXml))
				return;
			await OperationManager.DoAsync(new CreateVariableOperation(this, dataTypeXml, pos.X, pos.Y));
		}

		/// <summary>Renames the current element: the report opens on it with its name in edit.</summary>
		internal void RenameElement()
		{
			var node = CurrentElement();
			if (node == null)
				return;
			ShowModelReportView();
			if (_reportPane != null)
				_reportPane.RenamingElement = FindRow(_reportPane.Rows, node.Tag as string)?.NodeData;
		}

		private static RowItem FindRow(IEnumerable<RowItem> rows, string tag)
		{
			foreach (var row in rows)
			{
				if (row.NodeData?.Tag == tag)
					return row;
				var found = FindRow(row.Items.OfType<RowItem>(), tag);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
