/*
 * Shows recent projects in a list that switches between a details layout and a card layout. The
 * chosen layout is held in the CurrentListViewViewOption dependency property and saved as an int
 * in AlertingSettings. The constructor restores the saved layout, and menu items change it through
 * SwitchViewMenu. Every change of the property reaches OnPropertyChanged, which calls ChangeView
 * to swap the list's View for a template from resources.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
	/// <summary>
	/// Interaction logic for IntelRecentProjectsView.xaml
	/// </summary>
	internal partial class IntelRecentProjectsView : UserControl
	{
		public IntelRecentProjectsView()
		{
			InitializeComponent();

			// The restore goes through the setter, so the same value is written back to the
			// settings. If the saved value is None, which is the default, no change fires and the
			// layout from the XAML stays.
			CurrentListViewViewOption = (ListViewViewOption)ModuleICAP.Instance.AlertingSettings.ListViewViewOption;
		}

		public static readonly DependencyProperty CurrentListViewViewOptionProperty = 
			DependencyProperty.Register(
				name: "CurrentListViewViewOption",
				propertyType: typeof(ListViewViewOption),
				ownerType: typeof(IntelRecentProjectsView),
				typeMetadata: new PropertyMetadata(defaultValue: ListViewViewOption.None));

		public ListViewViewOption CurrentListViewViewOption
		{
			get
			{
				return (ListViewViewOption)GetValue(dp: CurrentListViewViewOptionProperty);
			}

			set
			{
				SetValue(dp: CurrentListViewViewOptionProperty, value: value);
				// Only assignments through this CLR property save the choice. A binding or a
				// direct SetValue changes the layout but not the saved setting.
				ModuleICAP.Instance.AlertingSettings.ListViewViewOption = (int)value;
			}
		}


        #region EventHandlers
        private void SwitchViewMenu(object sender, RoutedEventArgs args)
        {
            var callingElement = sender as FrameworkElement;
            if (callingElement != null)
            {
				// Menu items carry their option in Tag, and a sender without a ListViewViewOption
				// tag is ignored.
				if (callingElement.Tag is ListViewViewOption)
				{
					var listViewOption = (ListViewViewOption)callingElement.Tag;
					CurrentListViewViewOption = listViewOption;
				}
			}
		}
		
        private void ChangeView()
        {
			// Only ListView selects the details layout; every other value, including None, selects
			// the card layout.
			if(CurrentListViewViewOption == ListViewViewOption.ListView)
			{
				SetDetailsView();
			}
			else
			{
				SetCardView();
			}
		}

        private void SetCardView()
        {
			// FindResource searches upward from the list view and throws if the key is missing.
			// The as cast leaves View null if the resource is not a ViewBase.
			var viewBase = ListViewRecentProjects.FindResource("CardViewTemplate") as ViewBase;
			ListViewRecentProjects.View = viewBase;
		}

        private void SetDetailsView()
        {
			var viewBase = ListViewRecentProjects.FindResource("DetailsViewTemplate") as ViewBase;
			ListViewRecentProjects.View = viewBase;
		}
		
		private void OuterScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
			var scrollViewer = (ScrollViewer) sender;
			// Delta is positive when the wheel turns up, so subtracting it scrolls up: an offset
			// of 300 with a delta of 120 becomes 180. Marking the event handled keeps the inner
			// list from also scrolling.
			scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
			e.Handled = true;
		}
		#endregion

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

			// Every change of the option, whether from the setter or from a binding, re-applies
			// the layout.
			if (e.Property == CurrentListViewViewOptionProperty)
				ChangeView();
		}
	}
}
