using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// An embeddable control (a command's hosted control, declared under esri_embeddableControls)
	/// that shows a host dialog: the dialog is made by the derived class's factory when the control
	/// opens, and shut down and released when it closes.
	/// </summary>
	internal abstract class HostDialogEmbeddableControlViewModel : EmbeddableControl
	{
		private HostDialog _dialog;

		protected HostDialogEmbeddableControlViewModel(XElement options, bool canChangeOptions) : base(options, canChangeOptions)
		{
		}

		/// <summary>Makes the dialog that the control shows.</summary>
		protected abstract Task<HostDialog> factory();

		/// <summary>The dialog shown, null while the control is closed.</summary>
		public HostDialog Dialog
		{
			get { return _dialog; }
			private set { SetProperty(ref _dialog, value); }
		}

		public override async Task OpenAsync()
		{
			if (Dialog == null)
				Dialog = await factory();
		}

		public override async Task CloseAsync()
		{
			HostDialog dialog = Dialog;
			if (dialog == null)
				return;
			Dialog = null;
			await dialog.ShutDown();
			dialog.Dispose();
		}

		public override void Dispose()
		{
			Dialog?.Dispose();
			Dialog = null;
		}
	}
}
