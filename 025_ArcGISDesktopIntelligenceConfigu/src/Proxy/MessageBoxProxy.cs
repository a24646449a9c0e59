/*
 * Captures a message box's text, caption label, buttons, icon and default answer at construction.
 * It shows that box through the ArcGIS framework MessageBox each time Show is called. Because
 * callers go through IMessageBox, the layer-removal handler can be given a substitute prompt
 * instead.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using System.Windows;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Intelligence.Configuration.Proxy
{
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

		public MessageBoxResult Show()
		{
			return MessageBox.Show(Message, Label, MessageBoxButton, MessageBoxImage, DefaultResult);
		}

		public MessageBoxResult ShowWithCheckBox(ref bool noRemind, string checkBoxMessage)
		{
			// No owner window is given, and the checkbox state comes back through the ref noRemind
			// argument.
			return MessageBox.Show(ref noRemind, checkBoxMessage, (Window)null, Message, Label, MessageBoxButton, MessageBoxImage, DefaultResult, "");
		}
	}
}
