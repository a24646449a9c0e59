/*
 * Code-behind for a user control that exposes a selected secondary map member, a query title and a
 * collection of secondary map members as WPF dependency properties for XAML to bind to. The
 * constructor sets the inner combo box's data context to the control itself, so the combo's
 * bindings read these properties rather than the inherited view model. A click handler takes the
 * view model from the clicked element's data context. For dependent validation rules other than
 * event-on-event rules, it publishes a rules pane page change carrying the rule's selected
 * secondary layer.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using Button = System.Windows.Controls.Button;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
    /// <summary>
    /// Interaction logic for SecondarySourceLayerComboBox.xaml
    /// </summary>
    internal partial class SecondarySourceLayerComboBox : UserControl, INotifyPropertyChanged
    {
        #region VonSecondaryLayerProperty
        /// <summary>
        /// Registered under the name SelectedSecondaryMapMember, which the CLR wrapper below
        /// matches for XAML bindings. The metadata sets no default, so the value starts as null,
        /// and the click handler does nothing until a member is selected.
        /// </summary>
        public static readonly DependencyProperty SelectedSecondaryMapMemberItemProperty = DependencyProperty.Register("SelectedSecondaryMapMember", typeof(ReviewerMapMemberExtension), typeof(SecondarySourceLayerComboBox), new PropertyMetadata());
        public ReviewerMapMemberExtension SelectedSecondaryMapMember
        {
            get
            {
                return (ReviewerMapMemberExtension)GetValue(SelectedSecondaryMapMemberItemProperty);
            }
            set
            {
                this.SetValue(SelectedSecondaryMapMemberItemProperty, value);
            }
        }
        public static readonly DependencyProperty SecondaryLayerQueryTitleProperty = DependencyProperty.Register("SecondaryLayerQueryTitle", typeof(String), typeof(SecondarySourceLayerComboBox), new PropertyMetadata(""));
        public string SecondaryLayerQueryTitle
        {
            get
            {
                return (string)GetValue(SecondaryLayerQueryTitleProperty);
            }

            set
            {
                this.SetValue(SecondaryLayerQueryTitleProperty, value);
            }
        }
        /// <summary>
        /// The default collection is created once, when the property is registered, so every
        /// control that never assigns this property shares that single instance.
        /// </summary>
        public static readonly DependencyProperty SecondaryMapMemberCollectionProperty = DependencyProperty.Register("SecondaryMapMemberCollection", typeof(ObservableCollection<ReviewerMapMemberExtension>), typeof(SecondarySourceLayerComboBox), new PropertyMetadata(new ObservableCollection<ReviewerMapMemberExtension>()));

        public ObservableCollection<ReviewerMapMemberExtension> SecondaryMapMemberCollection
        {
            get
            {
                return (ObservableCollection<ReviewerMapMemberExtension>)GetValue(SecondaryMapMemberCollectionProperty);
            }
            set
            {
                this.SetValue(SecondaryMapMemberCollectionProperty, value);
            }
        }
        #endregion

        #region PrivateMethods
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given property name only when at least one handler is
        /// attached.
        /// </summary>
        protected void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region Constructor
        public SecondarySourceLayerComboBox()
        {
            InitializeComponent();
            // Only the combo gets this control as its data context. Other elements, including the
            // one whose click is handled below, keep the inherited data context that the handler
            // casts to a rule view model.
            SecondaryLayerSourceCombo.DataContext = this;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Does nothing unless a secondary map member is selected and the sender's data context is
        /// a dependent validation rule view model with a selected secondary layer. Event-on-event
        /// rule view models are filtered out first.
        /// </summary>
        private void openQueryControl_Click(object sender, RoutedEventArgs e)
        {
            // disable configHyperlink frmo transferring source layer ON Event rule event action 
            if (SelectedSecondaryMapMember != null)
            {
                EventOnEventRuleVM eventOnEventRule = null;
                eventOnEventRule = (sender as FrameworkElement)?.DataContext as EventOnEventRuleVM;

                if (eventOnEventRule != null)
                    return;

                BaseReviewerDependentValidationRuleVM ruleVM = null;
                ruleVM = (sender as FrameworkElement)?.DataContext as BaseReviewerDependentValidationRuleVM;

                if (ruleVM?.SelectedSecondaryLayer != null)
                {
                    // Publishes page index 1 with the rule view model's selected secondary layer,
                    // not with this control's SelectedSecondaryMapMember.
                    RulesPanePageIndexChangedEvent.Publish(new RulesPanePageIndexChangedEventArgs(1, ruleVM.SelectedSecondaryLayer));
                }
            }
        }
        #endregion
    }
}
