using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	/// <summary>
	/// The hyperlink dialog: the text shown for a link and the address it opens. The picture from URL command asks for the address
	/// alone (ShowDisplayName false). OnOk and OnCancel set DialogResult.
	/// </summary>
	internal class HyperlinkDialogViewModel : ViewModelBase
	{
		private bool? _dialogResult;
		private string _displayText;
		private string _address;

		public string Title { get; set; } = Resources.Hyperlink;

		/// <summary>Whether the dialog shows the display text (else it asks for the address alone).</summary>
		public bool ShowDisplayName { get; set; } = true;

		public string DisplayText
		{
			get => _displayText;
			set => SetProperty(ref _displayText, value, () => DisplayText);
		}

		public string Address
		{
			get => _address;
			set => SetProperty(ref _address, value, () => Address);
		}

		public bool? DialogResult
		{
			get => _dialogResult;
			set => SetProperty(ref _dialogResult, value, () => DialogResult);
		}

		public void OnOk() => DialogResult = true;

		public void OnCancel() => DialogResult = false;
	}
}
