using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
    /// <summary>
    /// Represents a drop down button.
    /// </summary>
    /// <threadsafety static="true" instance="false" />
    [ToolboxItem(false)]
    public class DropDownButton : ToggleButton
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the IsPointerOverParent dependency property.
        /// </summary>
        public static readonly DependencyProperty IsPointerOverParentProperty = DependencyProperty.Register(nameof(IsPointerOverParent), typeof(bool), typeof(DropDownButton), new PropertyMetadata(false));

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the type.
        /// </summary>
        public DropDownButton() {
            // Makes the theme style keyed on this type apply instead of the ToggleButton style.
            DefaultStyleKey = typeof(DropDownButton);
        }

        #endregion


        #region Public Properties
        /// <summary>
        /// Indicates whether the pointer is over the parent.
        /// </summary>
        public bool IsPointerOverParent {
            // Defaults to false. Nothing in this class sets it, so it changes only when something
            // outside the button assigns or binds it.
            get { return (bool)GetValue(IsPointerOverParentProperty); }
            set { SetValue(IsPointerOverParentProperty, value); }
        }

        #endregion


    }
}
