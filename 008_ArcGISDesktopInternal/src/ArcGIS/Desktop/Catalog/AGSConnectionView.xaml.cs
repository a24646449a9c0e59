using System;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Catalog
{
	/// <summary>
	/// Interaction logic for AGSConnectionView.xaml
	/// </summary>
	internal partial class AGSConnectionView : MetroWindow
	{
		public AGSConnectionView()
		{
			this.InitializeComponent();
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);

			//When the window is activated (by the Taskbar, ALT+TAB or the desktop), refocus on the first element.
			if (Keyboard.FocusedElement == null)
			{
				// Only when nothing holds keyboard focus, so a control the user already focused
				// keeps it.
				MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
			}
		}
	}
}
