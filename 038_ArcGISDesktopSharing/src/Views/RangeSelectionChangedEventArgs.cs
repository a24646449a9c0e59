/*
 * Carries the new lower and upper bounds of a range selection as routed event data; both values
 * can be set directly or copied from a slider.
 */
using System.Windows;

namespace ArcGIS.Desktop.Sharing.Views
{
    public class RangeSelectionChangedEventArgs : RoutedEventArgs
    {
        #region Fields

        private double newMinimum;
        private double newMaximum;

        #endregion

        #region Properties

        public double NewMinimum
        {
            get { return newMinimum; }
            set { newMinimum = value; }
        }

        public double NewMaximum
        {
            get { return newMaximum; }
            set { newMaximum = value; }
        }

        #endregion

        #region Constructors
        internal RangeSelectionChangedEventArgs(double newMinimum, double newMaximum)
        {
            this.newMinimum = newMinimum;
            this.newMaximum = newMaximum;
        }

        /// <summary>
        /// Reads the slider's LowValue and HighValue once, so later slider moves do not change this
        /// instance.
        /// </summary>
        internal RangeSelectionChangedEventArgs(RangeSlider slider) : this(slider.LowValue, slider.HighValue)
        {
        }

        #endregion
    }
}
