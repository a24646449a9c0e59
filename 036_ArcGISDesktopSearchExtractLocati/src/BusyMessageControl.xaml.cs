/*
 * Defines a user control for a busy message with an optional cancel action. It exposes three
 * dependency properties so that bindings can supply the message text, the cancel-button text and
 * the command to run on cancel. The code-behind holds no logic beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Interaction logic for BusyMessageControl.xaml
    /// </summary>
    public partial class BusyMessageControl : UserControl
    {
        #region Dependency Properties
        /// <summary>
        /// Message text to show; it defaults to an empty string, so an unbound control shows no
        /// text.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
              "Label",
              typeof(string),
              typeof(BusyMessageControl),
              new PropertyMetadata(""));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// Caption for the cancel action; it defaults to an empty string.
        /// </summary>
        public static readonly DependencyProperty CancelLabelProperty = DependencyProperty.Register(
              "CancelLabel",
              typeof(string),
              typeof(BusyMessageControl),
              new PropertyMetadata(""));

        public string CancelLabel
        {
            get { return (string)GetValue(CancelLabelProperty); }
            set { SetValue(CancelLabelProperty, value); }
        }

        /// <summary>
        /// Command run when the user cancels; it defaults to null, so nothing runs until one is
        /// bound.
        /// </summary>
        public static readonly DependencyProperty CancelCommandProperty = DependencyProperty.Register(
              "CancelCommand",
              typeof(ICommand),
              typeof(BusyMessageControl),
              new PropertyMetadata(null));

        public ICommand CancelCommand
        {
            get { return (ICommand)GetValue(CancelCommandProperty); }
            set { SetValue(CancelCommandProperty, value); }
        }

        #endregion Dependency Properties

        public BusyMessageControl()
        {
            InitializeComponent();

        }
    }
}
