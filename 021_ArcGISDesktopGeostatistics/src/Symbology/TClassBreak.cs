/*
 * Represents one class break of a symbology legend as a bindable view model: a label, an upper
 * bound and a symbol image, plus empty and selected flags. Each setter goes through SetProperty so
 * bound views are notified. Two breaks are equal when their labels match ignoring case and their
 * upper bounds compare equal; the image and the flags do not count.
 */
using System;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Geostatistics.Symbology
{
    internal class TClassBreak : ViewModelBase, IEquatable<TClassBreak>
    {
        protected ImageSource _symbolImage;
        protected bool _empty = false;
        protected bool _selected = false;
        protected double _upperBound = double.NaN;
        protected string _label = "";

        public TClassBreak(string label, double upperBound, ImageSource symbolImage)
        {
            this.Label = label;
            this.UpperBound = upperBound;
            this.SymbolImage = symbolImage;
        }

        public string Label
        {
            get { return _label; }
            set
            {
                SetProperty(ref _label, value, () => Label);
            }
        }

        public double UpperBound
        {
            get { return _upperBound; }
            set
            {
                SetProperty(ref _upperBound, value, () => UpperBound);
            }
        }

        public ImageSource SymbolImage
        {
            get { return _symbolImage; }
            set {
                SetProperty(ref _symbolImage, value, () => SymbolImage);
            }
        }

        /// <summary>
        /// Uses the same rule as Equals(object). double.CompareTo treats two NaN bounds as equal,
        /// so two breaks with no bound set and the same label match.
        /// </summary>
        bool IEquatable<TClassBreak>.Equals(TClassBreak? other)
        {
            if (other == null)
                return false;
            if (string.Compare(this.Label, other.Label, true) != 0)
                return false;
            if (this.UpperBound.CompareTo(other.UpperBound) != 0)
                return false;

            return true;
        }

        /// <summary>
        /// The copy shares the same ImageSource object and starts with IsEmpty and IsSelected
        /// false.
        /// </summary>
        public TClassBreak Copy()
        {
            return new TClassBreak(this.Label, this.UpperBound, this.SymbolImage);
        }

        public override int GetHashCode()
        {
            // The hash follows value equality: the label ignoring case, and the upper bound.
            int labelHash = _label == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(_label);
            // NaN and zero both hash to 0 because CompareTo treats all NaNs as equal and treats
            // 0.0 as equal to -0.0, which has a different bit pattern.
            int boundHash = (double.IsNaN(_upperBound) || _upperBound == 0) ? 0 : _upperBound.GetHashCode();
            return unchecked(labelHash * 31 + boundHash);
        }

        public override bool Equals(object? obj)
        {
            if (obj == null)
                return false;

            if (!(obj is TClassBreak ocb))
                return false;

            if (string.Compare(this.Label, ocb.Label, true) != 0)
                return false;

            if (this.UpperBound.CompareTo(ocb.UpperBound) != 0)
                return false;

            return true;
        }

        public bool IsEmpty
        {
            get { return _empty; }
            set { SetProperty(ref _empty, value, () => IsEmpty); }
        }

        public bool IsSelected
        {
            get { return _selected; }
            set { SetProperty(ref _selected, value, () => IsSelected); }
        }
    }
}
