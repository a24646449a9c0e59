using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Concrete tabs override CloseRequested; this base version does nothing.
    /// </summary>
    public class DetailsTabBaseUserControl: UserControl
    {
        /// <summary>
        /// Dependency property for CloseFlag
        /// </summary>
        public static readonly DependencyProperty CloseFlagProperty = DependencyProperty.Register(
          "CloseFlag", typeof(bool), typeof(DetailsTabBaseUserControl), new PropertyMetadata(false, OnCloseFlagChanged));

        public bool CloseFlag
        {
            get => (bool)GetValue(CloseFlagProperty);

            set => SetValue(CloseFlagProperty, value);
        }

        // Static callback for CloseFlag changes
        private static void OnCloseFlagChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs on every actual change, so resetting the flag to false also calls
            // CloseRequested; setting the value it already holds does not.
            if (d is DetailsTabBaseUserControl control)
                control.CloseRequested();
        }

        /// <summary>
        /// Close requested virtual method to be overridden and implemented by the concrete tab classes
        /// </summary>
        internal virtual void CloseRequested()
        {
        }
    }
}
