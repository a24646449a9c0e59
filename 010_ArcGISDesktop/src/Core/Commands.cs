/*
 * Defines three commands. CreateFolderCmd is enabled only when the selected item is valid and is
 * either one of four folder-like type IDs or a desktop item that is not a virtual shell object.
 * Clicking it starts adding a subfolder. The other two buttons act only while the backstage is
 * closed: one activates the notification dock pane, the other opens the sign-on popup in the app's
 * window controls.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Portal;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Core
{
	internal class CreateFolderCmd : BaseCmd
	{
		protected internal override void OnUpdate()
		{
			bool enabled = false;
			// The null-conditional chain leaves selectedItem null when nothing is selected, which
			// keeps the command disabled.
			Item selectedItem = CoreModule.Current.GetSelectedItem(true, true)?.GraphItem?.CacheItem;
			if (selectedItem != null && !selectedItem.IsInvalid)
			{
				if (selectedItem.TypeID == "folder_general" || selectedItem.TypeID == "esri_browsePlaces_Online_UserContent" || selectedItem.TypeID == "cloudStorageConnection_acs" || selectedItem.TypeID == "acs_cloudStorageFolder")
				{
					enabled = true;
				}
				else if (selectedItem is ArcGIS.Desktop.Internal.Core.IDesktopItem && !((ArcGIS.Desktop.Internal.Core.IDesktopItem)selectedItem).IsVirtualShellObject)
				{
					enabled = true;
				}
			}
			base.Enabled = enabled;
		}

		protected internal override void OnClick()
		{
			// OnClick does not wait for the subfolder to be created.
			ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => ArcGIS.Desktop.Core.IO.Folder.AddNewSubFolderAsync());
		}
	}

	internal class NotificationButton : ArcGIS.Desktop.Framework.Contracts.Button
	{
		protected internal override void OnClick()
		{
			if (!ArcGIS.Desktop.Framework.FrameworkWindow.Current.IsBackStageOpen)
			{
				DockPane dockPane = ArcGIS.Desktop.Framework.FrameworkApplication.DockPaneManager.Find("esri_core_notificationDockPane");
				// Activation is skipped when Find returns no pane.
				dockPane?.Activate();
			}
		}
	}

	internal class SignInRootCmd : ArcGIS.Desktop.Framework.Contracts.Button
	{
		protected internal override void OnClick()
		{
			if (!ArcGIS.Desktop.Framework.FrameworkWindow.Current.IsBackStageOpen)
			{
				ProBasedApp app = Application.Current as ProBasedApp;
				if (app != null)
				{
					(app.OnUpdateWindowControls() as UserControl as SignOnRoot).SignOnRootBtn.IsPopupOpen = true;
				}
			}
		}
	}
}
