/*
 * Code-behind for a WPF user control that, once loaded, moves keyboard focus to the next element
 * in tab order and manages a combo box's accessible name: focus gives it an informational name
 * from resources, and a selection change clears that name and queues a live-region announcement.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass.Pages
{
    /// <summary>
    /// Interaction logic for FeatureTypeAndGeometryView.xaml
    /// </summary>
    internal partial class FeatureTypeAndGeometryView : UserControl
    {
        public FeatureTypeAndGeometryView()
        {
          InitializeComponent();

          this.Loaded += (sender, e) => MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        private void ComboBox_Focused(object sender, RoutedEventArgs e)
        {
          AutomationProperties.SetName((sender as ComboBox), LocalResources.CreateFeatureClassWizardRes.FeatureClassTypeInfoMessage);
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
          var featureTypesComboBox = sender as ComboBox;

          // Clearing the name stops the info message from being reported again once a choice has
          // been made.
          AutomationProperties.SetName(featureTypesComboBox, string.Empty);

          if (featureTypesComboBox?.SelectedItem != null)
          {
            // Queued at Input priority so the event is raised after this handler returns;
            // FromElement yields null when no peer exists, and then nothing is raised.
            Dispatcher.BeginInvoke(() =>
            {
              var featureTypesAutomationPeer = UIElementAutomationPeer.FromElement(featureTypesComboBox);
              featureTypesAutomationPeer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
            }, DispatcherPriority.Input);
          }
        }
    }
}
