using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Maritime
{
	internal class EditLightSectorVM : BaseSelectToolViewModel
	{
		private RelayCommand _editLightSectorCommand;

		public EditLightSectorVM(XElement options, bool canChangeOptions)
			: base(options, canChangeOptions)
		{
			// Matches the plug-in ID checked in CanMoveLightSectors.
			ToolID = "esri_maritime_editLightSectorsTool";
		}

		/// <summary>
		/// Gets the edit light sector tool icon.
		/// </summary>
		public ImageSource EditLightSectorIcon
		{
			get
			{
				return ResourceIconHelper.GetResourceIcon("EditLightSectors16", false);
			}
		}

		/// <summary>
		/// Gets the command that switches the active edit light sector tool to move mode.
		/// </summary>
		public ICommand EditLightSectorCommand
		{
			get
			{
				// Created once on first read and reused, so every binding shares one command
				// instance.
				return _editLightSectorCommand ?? (_editLightSectorCommand = new RelayCommand(async () => await OnEditLightSectorCommandClicked(), CanMoveLightSectors, true, false));
			}
		}

		/// <summary>
		/// Returns whether the edit light sector tool is enabled.
		/// </summary>
		protected bool CanMoveLightSectors()
		{
			// Enablement follows the plug-in's state for this tool ID, not whether the tool is
			// currently active.
			return FrameworkApplication.GetPlugInWrapper("esri_maritime_editLightSectorsTool", true).Enabled;
		}

		/// <summary>
		/// Sets the active edit light sector tool to move mode.
		/// </summary>
		/// <returns>A completed task.</returns>
		protected Task OnEditLightSectorCommandClicked()
		{
			// Set the move mode on the active edit light sector tool
			if (FrameworkApplication.ActiveTool is EditLightSectorTool editLightSectorTool)
				editLightSectorTool.ToolMode = EditLightSectorTool.ActiveMode.MoveMode;

			// If another tool is active, nothing changes. The mode is set synchronously, so a
			// completed task is returned.
			return System.Threading.Tasks.Task.CompletedTask;

		}

		/// <summary>
		/// Activates the currently selected selection tool and sets the tool to operate in selection mode.
		/// </summary>
		/// <returns>A task representing the operation.</returns>
		protected override async Task OnSelectCommandClicked()
		{
			// starts the selection tool
			await base.OnSelectCommandClicked();

			// Set the selection mode on the active edit light sector tool after the selection tool has started
			if (FrameworkApplication.ActiveTool is EditLightSectorTool editLightSectorTool)
				editLightSectorTool.ToolMode = EditLightSectorTool.ActiveMode.SelectionMode;

		}

		/// <summary>
		/// Sets the selection tool to the existing chosen tool, or sets the default selection tool. 
		/// Sets the selection mode to selection.
		/// </summary>
		/// <param name="selectionToolId">The GUID of the current mapping tool.</param>
		/// <returns>True if the tool is set.</returns>
		protected override bool OnChooseSelectionTool(string selectionToolId)
		{
			// The mode is set after the base call, so it lands on whichever tool is active once
			// the selection tool is chosen.
			var optionSet = base.OnChooseSelectionTool(selectionToolId);

			// Set the selection mode on the active edit light sector tool after the selection tool has started
			if (FrameworkApplication.ActiveTool is EditLightSectorTool editLightSectorTool)
				editLightSectorTool.ToolMode = EditLightSectorTool.ActiveMode.SelectionMode;

			return optionSet;
		}
	}
}
