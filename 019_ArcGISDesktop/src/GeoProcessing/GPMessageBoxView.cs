using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// The window of a model element's messages (its DataContext is a GPMessageBoxViewModel): its
	/// title and the messages' texts, owned by the window of the element that opened it.
	/// </summary>
	internal class GPMessageBoxView : Window
	{
		public GPMessageBoxView(DependencyObject ownerElement)
		{
			Owner = ownerElement != null ? Window.GetWindow(ownerElement) : null;
			WindowStartupLocation = Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
			SizeToContent = SizeToContent.WidthAndHeight;
			SetBinding(TitleProperty, new Binding(nameof(GPMessageBoxViewModel.WindowTitle)));
			var list = new ItemsControl() { DisplayMemberPath = "Text" };
			list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(GPMessageBoxViewModel.messages)));
			Content = list;
		}
	}
}
