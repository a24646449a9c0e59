/*
 * Adds a two-way bindable field-properties value to the view; each time the value changes, the
 * callback hands the new value to the view's own view model, whose InitializeAsync rebuilds the
 * checkable field list.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
    /// <summary>
    /// This view is a control that is used to select common fields from source tables
    /// </summary>
    internal partial class MultiSelectCommonFieldView : UserControl
    {
        /// <summary>
        /// Bindings write back to their source by default, and the default value is null.
        /// </summary>
        public static readonly DependencyProperty CommonFieldsPropProperty =
            DependencyProperty.Register("CommonFieldsProp",
                typeof(ArcGIS.Internal.Desktop.DataReviewer.Controls.FieldsProperties),
                typeof(MultiSelectCommonFieldView),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnPropertiesChanged)));

        internal ArcGIS.Internal.Desktop.DataReviewer.Controls.FieldsProperties CommonFieldsProp
        {
            get { return (ArcGIS.Internal.Desktop.DataReviewer.Controls.FieldsProperties)GetValue(CommonFieldsPropProperty); }
            set { SetValue(CommonFieldsPropProperty, value); }
        }

        private static void OnPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MultiSelectCommonFieldView view = d as MultiSelectCommonFieldView;
            // The constructor creates the view model before InitializeComponent, so a value set
            // from XAML is passed on too.
            if (view != null && view._commonFieldsViewModel != null)
            {
                // A null value makes InitializeAsync show an empty list and clear the selected
                // fields.
                view._commonFieldsViewModel.InitializeAsync(e.NewValue as ArcGIS.Internal.Desktop.DataReviewer.Controls.FieldsProperties);
            }
        }
    }
}
