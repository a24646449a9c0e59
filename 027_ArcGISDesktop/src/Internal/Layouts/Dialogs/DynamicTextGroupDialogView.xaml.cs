using ArcGIS.Desktop.Internal.Framework.Metro;
using System;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	/// <summary>
	/// Interaction logic for DynamicTextGroupDialogView.xaml
	/// </summary>
	internal partial class DynamicTextGroupDialogView : MetroWindow
	{
		public DynamicTextGroupDialogView( )
		{
			InitializeComponent( );

			ContentRendered += OnContentRendered;
		}

		private void OnContentRendered( object sender, EventArgs e )
		{
			// Once the content has been rendered, cap the window height at 600 pixels
			// and stop sizing to the content if the content made the window taller than that.
			Dispatcher.BeginInvoke( new Action( ( ) =>
			{
				// Windows 600 pixels or shorter keep sizing to their content.
				if ( 600 < ActualHeight )
				{
					// Switching to manual sizing first keeps content-based sizing from overriding
					// the fixed height.
					SizeToContent = SizeToContent.Manual;
					Height = 600;
				}
			} ) );
		}

		~DynamicTextGroupDialogView( )
		{
		}
	}
}
