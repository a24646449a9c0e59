using System;
using System.Windows;
using QuaneniaSoftware.Windows.Controls.Views.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Views {
    /// <summary>
    /// Provides information about an arrangement animation state.
    /// </summary>
    public class ArrangeState {
        /// <summary>
        /// Offscreen flags follow the same current/previous pattern as the public values, so the
        /// previous flag is copied from the element's prior state.
        /// </summary>
        internal bool IsArrangedOffscreen { get; set; }
        internal bool PreviousIsArrangedOffscreen { get; set; }

        /// <summary>
        /// Gets or sets the angle at which the item will be arranged.
        /// </summary>
        /// <value>
        /// The angle at which the item will be arranged.
        /// </value>
        public double? Angle { get; set; }

        /// <summary>
        /// Gets or sets the point from which the arrangement animation should originate.
        /// </summary>
        /// <value>
        /// The point from which the arrangement animation should originate.
        /// </value>
        public Point? ArrangeFromPoint { get; set; }

        /// <summary>
        /// Gets or sets the rectangle at which the item will be arranged.
        /// </summary>
        /// <value>
        /// The rectangle at which the item will be arranged.
        /// </value>
        public Rect ArrangeRect { get; set; }

        /// <summary>
        /// Gets the arrangement status of the item.
        /// </summary>
        /// <value>
        /// The arrangement status of the item.
        /// </value>
        public ArrangeStatus ArrangeStatus { get; private set; }

        /// <summary>
        /// Gets or sets the opacity at which the item will be arranged.
        /// </summary>
        /// <value>
        /// The opacity at which the item will be arranged.
        /// </value>
        public double? Opacity { get; set; }

        /// <summary>
        /// Gets or sets the previous angle at which the item was arranged.
        /// </summary>
        /// <value>
        /// The previous angle at which the item was arranged.
        /// </value>
        public double? PreviousAngle { get; set; }

        /// <summary>
        /// Gets or sets the previous rectangle at which the item was arranged.
        /// </summary>
        /// <value>
        /// The previous rectangle at which the item was arranged.
        /// </value>
        public Rect PreviousArrangeRect { get; set; }

        /// <summary>
        /// Gets or sets the previous opacity at which the item was arranged.
        /// </summary>
        /// <value>
        /// The previous opacity at which the item was arranged.
        /// </value>
        public double? PreviousOpacity { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArrangeState"/> class.
        /// </summary>
        /// <param name="element">The arrange element associated with this state.</param>
        /// <param name="leaving">Whether the element is leaving the panel as its children are rearranged.</param>
        /// <param name="layoutChanged">Whether the layout changed.</param>
        public ArrangeState(UIElement element, bool leaving, bool layoutChanged) {
            // The element is needed to look up any state left from its last arrangement, which
            // decides whether it is entering.
            if (element == null) throw new ArgumentNullException("element");

            // Get the existing state
            var existingState = PanelBase.GetArrangeState(element);

            // If there was an existing state value...
            if (existingState != null) {
                // Leaving takes priority over the layoutChanged flag. The rectangle is copied
                // forward because no new one will be computed for an element on its way out.
                if (leaving) {
                    // The element is leaving the panel...
                    this.ArrangeStatus = ArrangeStatus.Leaving;

                    // A leaving element is not arranged again, so keep its last known arrange rectangle...
                    ArrangeRect = existingState.ArrangeRect;
                }
                else if ((this.ArrangeStatus == ArrangeStatus.Unknown) && (existingState.ArrangeStatus != ArrangeStatus.Leaving)) {
                    // The element remains in the panel...
                    this.ArrangeStatus = (layoutChanged ? ArrangeStatus.LayoutChanged : ArrangeStatus.Remaining);
                }

                // Previous values are copied whatever the new status is, so a remaining or leaving
                // element animates from where it was last placed. Angle and opacity stay null when
                // the prior state never set them.
                PreviousArrangeRect = existingState.ArrangeRect;
                PreviousAngle = existingState.Angle;
                PreviousOpacity = existingState.Opacity;
                this.PreviousIsArrangedOffscreen = existingState.IsArrangedOffscreen;
            } else {
                // The element is entering the panel...
                this.ArrangeStatus = ArrangeStatus.Entering;
            }

        }

    }
}
