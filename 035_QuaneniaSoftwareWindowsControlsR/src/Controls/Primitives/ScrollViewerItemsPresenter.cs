/*
 * Moves keyboard focus between items with the arrow keys, for a presenter that can hold focus but
 * is never a Tab stop. OnKeyDown passes each key to the internal static ProcessKeyDown before the
 * base handler runs. ProcessKeyDown picks a direction from the key and moves focus from whatever
 * element currently has it.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	/// <summary>Represents an element that provides an item container which will react properly to off-screen keyboard navigation scenarios.</summary>
	[ToolboxItem(false)]
	public class ScrollViewerItemsPresenter : ItemsPresenter {
		
		/// <summary>
		/// Initializes type information.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static ScrollViewerItemsPresenter() {
			//
			// Make the UIElement focusable, but prevent its use as a tab destination with the TabStop property
			//
			KeyboardNavigation.IsTabStopProperty.OverrideMetadata(typeof(ScrollViewerItemsPresenter), new FrameworkPropertyMetadata(false));
			FocusableProperty.OverrideMetadata(typeof(ScrollViewerItemsPresenter), new FrameworkPropertyMetadata(true));
		}

        /// <summary>
        /// Does nothing if an earlier handler already marked the event handled. Direction starts at
        /// Next, which no arrow key maps to, so Next marks every other key and those keys pass
        /// through untouched.
        /// </summary>
        internal static void ProcessKeyDown(FrameworkElement presenter, KeyEventArgs e) {
            if (!e.Handled) {
                FocusNavigationDirection direction = FocusNavigationDirection.Next;
                switch (e.Key) {
                    case Key.Down:
                        direction = FocusNavigationDirection.Down;
                        break;
                    case Key.Left:
                        // Under right-to-left flow the Left key asks for Right and the Right key
                        // asks for Left.
                        direction = (presenter.FlowDirection == FlowDirection.LeftToRight ? FocusNavigationDirection.Left : FocusNavigationDirection.Right);
                        break;
                    case Key.Right:
                        direction = (presenter.FlowDirection == FlowDirection.LeftToRight ? FocusNavigationDirection.Right : FocusNavigationDirection.Left);
                        break;
                    case Key.Up:
                        direction = FocusNavigationDirection.Up;
                        break;
                }

                if (direction != FocusNavigationDirection.Next) {
                    // Prediction starts from the element holding keyboard focus; the presenter
                    // passed in only supplies the flow direction.
                    UIElement source = Keyboard.FocusedElement as UIElement;
                    if (source != null) {
                        IInputElement target = (source.PredictFocus(direction) as IInputElement);
                        // The event is marked handled only when a target exists, so a key with no
                        // predicted target stays unhandled.
                        if (target != null) {
                            e.Handled = true;
                            target.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>Invoked before the <see cref="E:System.Windows.UIElement.KeyDown" /> event occurs.</summary>
        /// <param name="e">The event data.</param>
        protected override void OnKeyDown(KeyEventArgs e) {
            // Runs first, so an arrow key that moved focus reaches the base handler already marked
            // handled.
            ProcessKeyDown(this, e);
            base.OnKeyDown(e);
		}
	}
}
