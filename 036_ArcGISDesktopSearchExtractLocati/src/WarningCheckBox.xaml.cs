/*
 * Code-behind for a user control that registers three dependency properties owned by
 * WarningCheckBox, so they can be set, styled or bound from markup. They hold a Style for an
 * image, arbitrary content for a check box, and a nullable checked state. Each CLR property only
 * wraps GetValue and SetValue, so the dependency property system holds the values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Interaction logic for WarningCheckBox.xaml
    /// </summary>
    internal partial class WarningCheckBox : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="ImageStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ImageStyleProperty = DependencyProperty.Register(name: nameof(ImageStyle), propertyType: typeof(Style), ownerType: typeof(WarningCheckBox));

        /// <summary>
        /// Identifies the <see cref="CheckBoxContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CheckBoxContentProperty = DependencyProperty.Register(name: nameof(CheckBoxContent), propertyType: typeof(object), ownerType: typeof(WarningCheckBox));

        /// <summary>
        /// Identifies the <see cref="IsChecked"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            name: nameof(IsChecked),
            propertyType: typeof(bool?),
            ownerType: typeof(WarningCheckBox),
            typeMetadata: new PropertyMetadata(false));
        #endregion Dependency Properties

        public WarningCheckBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No metadata is registered for this property, so it reads null until it is set.
        /// </summary>
        public Style ImageStyle
        {
            get { return (Style)GetValue(ImageStyleProperty); }
            set { SetValue(ImageStyleProperty, value); }
        }

        public object CheckBoxContent
        {
            get { return (object)GetValue(CheckBoxContentProperty); }
            set { SetValue(CheckBoxContentProperty, value); }
        }

        /// <summary>
        /// The type is nullable to allow the indeterminate state a three-state check box uses; the
        /// registered metadata makes it start as false, not null.
        /// </summary>
        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
    }
}
