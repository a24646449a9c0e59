/*
 * Stores a dialog's message, caption label, buttons, image and default result in read-only
 * properties set once by the constructor. Each call to Show or ShowWithCheckBox then passes those
 * stored values to the framework MessageBox, so the same proxy can be shown repeatedly.
 */
using System.Windows;
using ArcGIS.Desktop.Intelligence.Interfaces;
using Dialog = ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Intelligence.Proxy
{
	/// <inheritdoc cref="IMessageBox"/>
	public class MessageBoxProxy : IMessageBox
	{
		public MessageBoxProxy(string message, string label, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult)
		{
			Message = message;
			Label = label;
			MessageBoxButton = button;
			MessageBoxImage = image;
			DefaultResult = defaultResult;
		}

		public string Message { get; }
		public string Label { get; }
		public MessageBoxButton MessageBoxButton { get; }
		public MessageBoxImage MessageBoxImage { get; }
		public MessageBoxResult DefaultResult { get; }

		/// <inheritdoc />
		public MessageBoxResult Show()
		{
			return Dialog.MessageBox.Show(Message, Label, MessageBoxButton, MessageBoxImage, DefaultResult);
		}

		/// <inheritdoc />
		public MessageBoxResult ShowWithCheckBox(ref bool noRemind, string checkBoxMessage)
		{
			// Because noRemind is passed by ref, the checkbox state left in the dialog is written
			// back to the caller's variable.
			var result = Dialog.MessageBox.Show(ref noRemind, checkBoxMessage, null, Message, Label, MessageBoxButton,
				MessageBoxImage, DefaultResult, "");
			return result;
		}
	}
}
