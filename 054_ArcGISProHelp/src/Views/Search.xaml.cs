/*
 * Hosts the search box and results. On load it focuses the box with its text selected and makes
 * the results list the current view. Each search with non-empty text is added to the shared
 * history. Both the result count and the no-hits element then raise a live-region change so screen
 * readers announce the new state.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace ArcGIS.Pro.Help.Views
{
    /// <summary>
    /// Interaction logic for Search.xaml
    /// </summary>
    public partial class Search : UserControl
    {
        public Search()
        {
            InitializeComponent();
            Loaded += Search_Loaded;
        }

        void Search_Loaded(object sender, RoutedEventArgs e)
        {
            this.searchBox.Focus();
            this.searchBox.SelectAll();

            var host = this.FindName("itemsList") as ItemsControl;
            if (host != null)
                MainWindow.CurrentView = host;
        }

        void searchBox_Search(object sender, RoutedEventArgs e)
        {
            if(!string.IsNullOrEmpty(this.searchBox.Text))
                MainViewModel.Current.HistorySource.Add(this.searchBox.Text);

            // FromElement only returns an existing peer, so one is created when none exists; the
            // event is raised only when a peer was obtained.
            AutomationPeer temp = UIElementAutomationPeer.FromElement(SearchResultCount);
            if (temp == null)
            {
                temp = UIElementAutomationPeer.CreatePeerForElement(SearchResultCount);
            }
            if (temp != null)
            {
                temp.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
            }

            temp = UIElementAutomationPeer.FromElement(NoHits);
            if (temp == null)
            {
                temp = UIElementAutomationPeer.CreatePeerForElement(NoHits);
            }
            if (temp != null)
            {
                temp.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
            }
        }
    }
}
