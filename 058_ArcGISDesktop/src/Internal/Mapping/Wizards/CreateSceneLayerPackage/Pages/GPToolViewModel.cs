/*
 * A wizard page that builds the geoprocessing tool dialog for creating a scene layer package. When
 * the wizard content raises OnValidInput, the page clears the previous dialog and progress and
 * picks a caption and tool from the package type. It then creates the dialog with the input layer
 * and the output folder as tool arguments. The page counts as valid only once that dialog exists,
 * has loaded and is accepted by the dialog helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Wizards.CreateSceneLayerPackage.Pages
{
	internal class GPToolViewModel : CreateSLPKPageViewModelBase
	{
		public GPToolViewModel()
		{
		}

		protected override void OnInitialize()
		{
			WizardContent.OnValidInput += WizardContent_OnValidInput;
		}

		/// <summary>
		/// Removes the handler added in OnInitialize so the wizard content stops calling into a
		/// disposed page.
		/// </summary>
		protected override void Dispose()
		{
			WizardContent.OnValidInput -= WizardContent_OnValidInput;
			base.Dispose();
		}

		public override bool IsValid
		{
			get
			{
				// While a new dialog is being built, GpContent is null, so the page reports
				// invalid.
				return WizardContent.GpContent != null && WizardContent.GpContent.IsLoaded && WizardContent.GPToolDialogHelper.IsValid(WizardContent.GpContent);
			}
		}

		private async void WizardContent_OnValidInput(object sender, EventArgs e)
		{
			// Clearing these first keeps the page invalid until the new tool dialog is ready.
			WizardContent.GpContent = null;
			WizardContent.GpProgress = null;
			switch (WizardContent.SceneLayerPackageType)
			{
				case DesktopService.SceneLayerPackageType.Object3D:
					Caption = CreateSLPKWizardRes.Object3DSLPK;
					await Create_GPTool("management.Create3DObjectSceneLayerPackage");
					break;
				
				case DesktopService.SceneLayerPackageType.Point:
					Caption = CreateSLPKWizardRes.PointSLPK;
					await Create_GPTool("management.CreatePointSceneLayerPackage");
					break;

				case DesktopService.SceneLayerPackageType.PointCloud:
					Caption = CreateSLPKWizardRes.PointCloudSLPK;
					await Create_GPTool("management.CreatePointCloudSceneLayerPackage");
					break;

				case DesktopService.SceneLayerPackageType.IntegratedMesh:
					Caption = CreateSLPKWizardRes.IntegratedMeshSLPK;
					await Create_GPTool("management.CreateIntegratedMeshSceneLayerPackage");
					break;

				case DesktopService.SceneLayerPackageType.Building:
					Caption = CreateSLPKWizardRes.BuildingSLPK;
					await Create_GPTool("management.CreateBuildingSceneLayerPackage");
					break;

				// An unknown package type leaves GpContent null, so the page stays invalid.
				default:
					Caption = string.Empty;
					break;
			}
		}

		/// <summary>
		/// Tool arguments are built in order: the input layer (as a URI or a name), then the output
		/// folder.
		/// </summary>
		private async Task Create_GPTool(string toolPath)
		{
			var layerNameToUse = new List<string>();
			
			// Find the layer ... make sure it's in the current map since this can be called from the TOC when a
			// different map is active
			var layer = MappingModule.ActiveMapViewInternal?.Map?.GetLayersAsFlattenedList()
				.Where(x => x.Name == WizardContent.InputItem).FirstOrDefault();
			// The URI is passed only when a layer with the input name exists in the active map and
			// its URI equals LayerURL. If the wizard was opened for another map's layer, the
			// lookup fails or the URI differs, and the name is passed instead.
			if ((layer != null) && (layer.URI == WizardContent.LayerURL) && (WizardContent.InputItem == layer.Name))
				layerNameToUse.Add(WizardContent.LayerURL); // Use the layer URI
			else
				layerNameToUse.Add(WizardContent.InputItem); 
			layerNameToUse.Add(WizardContent.OutputFolderPath);

			var controlContent = await WizardContent.GPToolDialogHelper.CreateToolDialogControlAsync(toolPath, layerNameToUse.ToArray(), null);
			UserControl gpContent = controlContent as UserControl;
			// If the helper returns something other than a UserControl, GpContent stays null and
			// the page stays invalid.
			if (gpContent != null)
			{
				WizardContent.GpContent = gpContent;
			}
		}
	}
}
