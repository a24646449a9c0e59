using System.Windows;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.UI
{
    /// <summary>
    /// Provides static methods that manage focus in a ribbon.
    /// </summary>
    /// <exclude/>
    /// <threadsafety static="false" instance="false"/>
    /// <preliminary/>
    internal static class RibbonFocusManager
    {
        /// <summary>
        /// Null until first read of AcquireHwndFocusInMenuMode, which then caches the platform
        /// default for the rest of the process.
        /// </summary>
        private static bool? acquireHwndFocusInMenuMode = null;
        /// <summary>
        /// Static, so one remembered element is shared by every ribbon in the process.
        /// </summary>
        private static IInputElement lastFocusedElement;

        /// <summary>
        /// Returns the parent focus scope of the owner focus scope.
        /// </summary>
        /// <param name="obj">The visual or content element.</param>
        /// <returns>
        /// The parent focus scope of the owner focus scope if the specified object has an owner;
        /// otherwise <see langword="null"/>.
        /// </returns>
        static private DependencyObject GetParentFocusScope(DependencyObject obj)
        {
            if (obj != null)
            {
                // Content elements that are not visuals have no visual parent, so the logical
                // parent is used instead; a visual with no visual parent also falls back to its
                // logical parent.
                var parent = (obj is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(obj) : null) ??
                             LogicalTreeHelper.GetParent(obj);
                // A root element has no parent at all, so the caller gets null and nothing is
                // cleared.
                if (parent != null)
                    return System.Windows.Input.FocusManager.GetFocusScope(parent);
            }
            return null;
        }

        /// <summary>
        /// Returns whether to acquire the hwnd focus in menu mode.
        /// </summary>
        /// <value>
        /// <see langword="true"/> to acquire the hwnd focus in menu mode; otherwise, <see langword="false"/>.
        /// </value>
        static public bool AcquireHwndFocusInMenuMode
        {
            get
            {
                // Read lazily so the platform default is taken on first use rather than at type
                // load; later changes to that default are not seen.
                if (!acquireHwndFocusInMenuMode.HasValue)
                    acquireHwndFocusInMenuMode = System.Windows.Interop.HwndSource.DefaultAcquireHwndFocusInMenuMode;
                return acquireHwndFocusInMenuMode.Value;
            }
        }

        /// <summary>
        /// Blurs the focus within a ribbon.
        /// </summary>
        static public void BlurFocus()
        {
            // When the window does not take hwnd focus in menu mode, keyboard focus goes back to
            // the element remembered before menu mode began.
            if (!AcquireHwndFocusInMenuMode)
            {
                // Copied and cleared before focusing, so the stored element is released even if
                // focusing it raises focus events that read the property again.
                var refocus = LastFocusedElement;
                LastFocusedElement = null;
                // If nothing was remembered, refocus is null and this clears keyboard focus, the
                // same as the other branch.
                System.Windows.Input.Keyboard.Focus(refocus);
            }
            else
                System.Windows.Input.Keyboard.Focus(null);
        }

        /// <summary>
        /// Clears the focus scope moving up the owner chain of the specified object.
        /// </summary>
        /// <param name="obj">The visual or content element.</param>
        static public void ClearFocusScope(DependencyObject obj)
        {
            // Starts from the scope that owns obj and clears focus one scope higher; clearing the
            // owner scope itself would leave the parent scope still pointing into it.
            var parentFocusScope = GetParentFocusScope(System.Windows.Input.FocusManager.GetFocusScope(obj));
            if (parentFocusScope != null)
                System.Windows.Input.FocusManager.SetFocusedElement(parentFocusScope, null);
        }

        /// <summary>
        /// Returns whether the element that has focus is on a secondary window related to the main ribbon window.
        /// </summary>
        /// <param name="ribbon">The ribbon.</param>
        /// <param name="element">The element to check.</param>
        /// <returns>
        /// <see langword="True"/> if the element is considered to be on a secondary window associated with the ribbon; otherwise <see langword="False"/>.
        /// </returns>
        static public bool IsOnSecondaryWindow(Ribbon ribbon, IInputElement element)
        {
            // A null ribbon, or a browser-hosted application, never counts as having a secondary
            // window.
            if ((ribbon != null) &&
                (!System.Windows.Interop.BrowserInteropHelper.IsBrowserHosted))
            {
                // Only UIElements are tested; content elements and null always give false.
                var elementUI = element as UIElement;
                // A UIElement sharing no visual ancestor with the ribbon lies in a separate visual
                // tree, such as another window or popup.
                if ((elementUI != null) &&
                    (ribbon.FindCommonVisualAncestor(elementUI) == null))
                    return true;
            }
            // Reached for a null ribbon, browser hosting, a non-UIElement, or an element that
            // shares a visual ancestor with the ribbon.
            return false;
        }

        /// <summary>
        /// Returns the focused element within a ribbon.
        /// </summary>
        /// <value>An <see cref="IInputElement"/>.</value>
        static public IInputElement LastFocusedElement
        {
            get
            {
                // Plain static storage with no validation; callers set it before entering menu
                // mode so BlurFocus can restore it.
                return lastFocusedElement;
            }
            set
            {
                lastFocusedElement = value;
            }
        }
    }
}
