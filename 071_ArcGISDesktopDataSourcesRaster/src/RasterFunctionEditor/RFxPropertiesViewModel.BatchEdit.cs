/*
 * In batch editor mode, builds observable descriptors for the function's name, description, output
 * pixel type and each editable argument, passes them to Sections for batch update, commits, then
 * snapshots the container so that undo and redo start from the merged state.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data.Raster;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
	internal partial class RFxPropertiesViewModel : ViewModelBase, IRFxArgumentsEditor,
		IRasterFunctionUIContentsProvider
	{
		private async Task PopulatePropsAndArgsListForBatchEditAsync()
		{
			// Outside batch editor mode nothing is built, committed or snapshotted.
			if (!IsBatchEditorMode)
				return;

			try
			{
				// Each descriptor starts with IsModified false unless told otherwise, so no field
				// counts as edited when the lists are first built.
				dynamic MakeIfc(string name, string caption = null, bool modified = false)
				{
					dynamic ifc = new ObservableDynamicObject();
					ifc.Name = name;
					ifc.Caption = caption;
					ifc.IsModified = modified;
					return ifc;
				}

				var propsList = new List<object>();
				propsList.Add(MakeIfc("RFx_Name", RasterResources.RFxName));
				propsList.Add(MakeIfc("RFx_Description", RasterResources.RFxDesc));
				propsList.Add(MakeIfc("RFx_OutputPixelType", RasterResources.RFxOutputPixelType));

				// Argument descriptors use the argument name as their key and its display name as
				// their caption.
				var argsList = new List<object>();
				// With no editable arguments, the argument list stays empty but is still passed
				// on.
				if (_definition.HasEditableArguments())
				{
					foreach (var name in _definition.GetEditableArgumentNames())
						argsList.Add(MakeIfc(name, _definition.GetArgumentInfo(name).DisplayName));
				}

				dynamic dic = new ObservableDynamicObject();

				dic.RFxArgsList = argsList;
				dic.RFxPropsList = propsList;

				// Need to set the props and args to update
				Sections.PropsAndArgsToBatchUpdate = dic;

				// Must commit so it will be available later.
				await CommitAsync(false);

				// once the values to show are merged, snapshot again so undo/redo works correctly in batch editor
				await QueuedTask.Run(() => _container.CreateSnapshot());
			}
			catch
			{
			}
		}
	}
}
