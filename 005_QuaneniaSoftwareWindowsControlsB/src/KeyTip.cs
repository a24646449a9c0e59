using System;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Bars
{
    /// <summary>
    /// Represents the accessibility key-tip which appears in the bars interface at key positions.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class KeyTip : Control
    {

        #region CornerRadius Property

        /// <summary>
        /// Identifies the CornerRadius property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = ThemeProperties.CornerRadiusProperty.AddOwner(typeof(KeyTip), new FrameworkPropertyMetadata(new CornerRadius()));

        /// <summary>
        /// Gets or sets the corner radius.
        /// </summary>
        /// <value>The corner radius.</value>
        public CornerRadius CornerRadius
        {
            get
            {
                // The property is shared with ThemeProperties through AddOwner, so theme styles
                // and this accessor act on the same value. Its default is zero on every corner.
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }

        #endregion

        #region Text Property

        /// <summary>
        /// Identifies the Text property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(KeyTip), new FrameworkPropertyMetadata(String.Empty));

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        [LocalizabilityAttribute(LocalizationCategory.Label)]
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        #endregion

        #region Constructor
        
        /// <summary>
        /// Initializes a new instance of the <see cref="KeyTip"/> class.
        /// </summary>
        public KeyTip()
        {
            // Points the style lookup at this type so the theme's KeyTip style supplies the
            // template. Without it, the style keyed to the base Control type would apply instead.
            DefaultStyleKey = typeof(KeyTip);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a string that represents the current control.
        /// </summary>
        /// <returns>A string that represents the current control.</returns>
        public override string ToString()
        {
            // GetType reports the runtime type, so subclasses show their own name. A null Text
            // shows as empty, giving "...KeyTip[Text='']".
            return this.GetType().FullName + "[Text='" + Text + "']";
        }

        #endregion

    }
}
