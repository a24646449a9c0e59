using System;
using System.Windows.Media.Animation;

namespace QuaneniaSoftware.Windows.Controls.Views {
    /// <summary>
    /// Represents settings that will control the way a virtual panel arranges items using an animation.
    /// </summary>
    public class ArrangeAnimationSettings {
        /// <summary>
        /// Gets or sets the percentage of the time the rate of change is increasing.
        /// </summary>
        /// <value>
        /// The percentage of the time the rate of change is increasing.
        /// </value>
        public double AccelerationRatio { get; set; }

        /// <summary>
        /// Gets or sets the percentage of the time the rate of change is decreasing.
        /// </summary>
        /// <value>
        /// The percentage of the time the rate of change is decreasing.
        /// </value>
        public double DecelerationRatio { get; set; }

        /// <summary>
        /// Applies the current settings to the specified <see cref="DoubleAnimation"/> instance.
        /// </summary>
        public virtual void ApplySettings(DoubleAnimation animation) {
            if (animation == null) throw new ArgumentNullException("animation");
            // The cast picks the Timeline overload so the settings are applied in one place;
            // without it this call would resolve back to this method and recurse.
            this.ApplySettings((Timeline)animation);
        }

        /// <summary>
        /// Applies the current settings to the specified <see cref="Timeline"/> instance.
        /// </summary>
        public virtual void ApplySettings(Timeline timeline) {
            if (timeline == null) throw new ArgumentNullException("timeline");
            // WPF expects each ratio to be between 0 and 1 and their sum to be at most 1. For
            // example, 0.3 and 0.5 give 30% speeding up, 20% steady and 50% slowing down.
            timeline.AccelerationRatio = this.AccelerationRatio;
            timeline.DecelerationRatio = this.DecelerationRatio;
        }
    }
}
