/*
 * Enables and runs a command that opens the metadata editor for one selected item. OnUpdate looks
 * for the item among the catalog context-menu item, then the map's and the layout's selection, and
 * enables the button only if that item's type supports metadata. OnClick starts its search from
 * GeoDatabaseModule.GetItem instead. It shows a warning and stops if the item's metadata cannot be
 * edited, and otherwise passes the item to the metadata module without awaiting the result.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog
{
	public class EditMetadataButton : Button, IDisposable
	{
		#region IDisposable implementation

		public EditMetadataButton()
		{
		}

		~EditMetadataButton()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		private bool _disposed;

		[SuppressMessage("Microsoft.Usage", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Unavoidable catch due to _subscribers as listener delegates"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		private void Dispose(bool disposing)
		{
			// Dispose releases nothing; the flag only makes repeated calls return early.
			if (_disposed)
				return;

			_disposed = true;
		}

		#endregion


		protected override async void OnClick()
		{
			ArcGIS.Desktop.Core.Item selectedItem = GeoDatabaseModule.GetItem();
			if (selectedItem == null)
			{
				selectedItem = GeoDatabaseModule.MappingMetadata.GetSelectedItem();
			}
			if (selectedItem == null)
			{
				selectedItem = GeoDatabaseModule.LayoutMetadata.GetSelectedItem();
			}
			// If no source yields an item, the edit check is skipped and null still reaches
			// EditMetadataOnSelectedItem.
			if (selectedItem is not null)
			{
				if (!await Internal.Core.ItemInfoHelper.GetCanEditMetadataAsync(selectedItem.ItemInfoValue))
				{
					// Layer items get a message specific to layer source metadata.
					if (selectedItem.TypeID == "cim_layer")
					{
						DialogManager.ShowMessageBox(Resources.CannotEditLayerSourceMetadata, Resources.WarningCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					}
					else
					{
						DialogManager.ShowMessageBox(Resources.CannotEditMetadata, Resources.WarningCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					}
					return;
				}
			}
			IArcGISMetadata metadataModule = FrameworkApplication.FindModule("esri_metadata_module") as IArcGISMetadata;
			if (metadataModule is not null)
			{
				// fire and forget
				Util.NonAwaitCall(() => { return metadataModule.EditMetadataOnSelectedItem(selectedItem); });
			}
		}

		protected override void OnUpdate()
		{
			// && binds tighter than ||, so a count of 0 disables only when module metadata cannot
			// be viewed. A count of 2 always disables.
			if (DatabaseModule.CatalogSelectionCount > 1 || DatabaseModule.CatalogSelectionCount == 0 && !GeoDatabaseModule.CanViewModuleMetadata())
			{
				Enabled = false;
				return;
			}

			var selectedItem = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();
			if (selectedItem == null)
			{
				selectedItem = GeoDatabaseModule.MappingMetadata.GetSelectedItem();
				if (selectedItem is null)
				{
					selectedItem = GeoDatabaseModule.LayoutMetadata.GetSelectedItem();
				}
				// The read-only project check covers only items taken from the map or layout
				// selection, not the context-menu project item.
				if (selectedItem is not null && Project.Current.ReadOnly)
				{
					Enabled = false;
					return;
				}
			}

			if (selectedItem == null)
			{
				Enabled = false;
				return;
			}

			if (!ItemTraits.GetTraits(selectedItem.TypeID).Capabilities.SupportsMetadata)
			{
				Enabled = false;
				return;
			}

			Enabled = true;
		}
	}
}
