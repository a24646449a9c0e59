/*
 * Code-behind for a resource dictionary whose key handler makes Enter move keyboard focus to the
 * next element, as Tab would.
 */
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
    internal partial class PlacementPanel : ResourceDictionary
    {
        #region Constructors

        public PlacementPanel()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods

        private void UIElement_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Takes the element that holds keyboard focus rather than the sender, and does
                // nothing when that element is not a UIElement.
                UIElement el = Keyboard.FocusedElement as UIElement;
                if (el != null)
                {
                    el.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }

        #endregion Methods
    }
}
