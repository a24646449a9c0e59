/*
 * Hosts two child editors in content presenters. When the DesignerViewModel in DataContext raises
 * PropertyChanged for Control or ActionControl, the matching landing pad is filled. It gets the
 * view model's ready-made UserControl, or, if that is null, a control located for the relevant
 * view model and bound to it. Subscriptions follow DataContext changes, so only the current view
 * model drives the view.
 */
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;

using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    /// <summary>
    /// Interaction logic for DesignerView.xaml
    /// </summary>
    internal partial class DesignerView : UserControl
    {
        public DesignerView()
        {
            InitializeComponent();

            // The DataContext can be set after construction, so the view subscribes again whenever
            // it changes. The old view model is unsubscribed.
            DataContextChanged += DesignerView_DataContextChanged;

            if (this.ViewModel != null)
            {
                this.ViewModel.PropertyChanged += vm_PropertyChanged;
            }
        }

        private void DesignerView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldVm = e.OldValue as DesignerViewModel;
            if (oldVm != null)
                oldVm.PropertyChanged -= vm_PropertyChanged;

            if (this.ViewModel != null)
            {
                // Removing before adding leaves a single subscription when the constructor has
                // already subscribed to this same view model.
                this.ViewModel.PropertyChanged -= vm_PropertyChanged;
                this.ViewModel.PropertyChanged += vm_PropertyChanged;
            }
        }

        private DesignerViewModel ViewModel
        {
            get
            {
                return this.DataContext as DesignerViewModel;
            }
        }

        private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Control")
            {
                var vm = this.ViewModel.ItemVM as BaseDesignerItemViewModel;

                UserControl control = this.ViewModel.UserControl;
                if (control == null)
                {
                    // A located control gets the item view model as its DataContext; a control
                    // that the view model supplies keeps whatever DataContext it already has.
                    control = TaskUtil.Locate<UserControl>(vm);
                    if (control != null)
                        control.DataContext = vm;
                }

                // A null control clears the pad, so the previous editor disappears when none is
                // found.
                this.ControlLandingPad.Content = control;
            }
            else if (e.PropertyName == "ActionControl")
            {
                HostDialog vm = this.ViewModel.ActionControl;

                UserControl control = this.ViewModel.ActionUserControl;
                if (control == null)
                {
                    control = TaskUtil.Locate<UserControl>(vm);
                    if (control != null)
                        control.DataContext = vm;
                }

                // The action pad follows the same rules as the main pad, but it uses ActionControl
                // and ActionUserControl.
                this.ActionControlLandingPad.Content = control;
            }
        }
    }
}
