/*
 * Backs a slider control for a numeric geoprocessing parameter. It keeps a nullable slider value,
 * its range and its display formats in fields that the view reads through notifying properties.
 * assignType takes the range from the type XML domain and fixes whole-number formats for
 * non-double types. setValueRaw then re-reads the range from the value XML domain, sets the step
 * size, turns the incoming string into SliderValue and passes the string on to the base. Losing
 * focus writes the slider value back to Value as text.
 */
using System;
using System.Windows.Controls;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
    ///<summary>Interaction logic for gpSlider.xaml</summary>
    [ValueControlBase.gpControl("component/gpSlider.xaml")]
    internal class gpSlider : ValueControlBase
    {
        #region properties

        private bool _isSliderEnabled = true;
        private double _smallSliderChange = 1;
        /// <summary>
        /// Default format. assignType replaces it with "0" for non-double types, and
        /// setSliderFormats replaces it with "0.#" or "0.##" for doubles.
        /// </summary>
        private string _textboxFormat = "F0";

        public double? SliderValue
        {
            get
            {
                return _sliderValue;
            }
            set
            {
                _sliderValue = value;

                // A null value skips the format update, so the previous formats and tooltip stay
                // in place.
                if (_sliderValue.HasValue)
                    setSliderFormats(_sliderValue.Value);

                notify(() => SliderValue);
            }
        }

        public bool IsSliderEnabled
        {
            get
            {
                return _isSliderEnabled;
            }
            set
            {
                _isSliderEnabled = value;
                notify(() => IsSliderEnabled);
            }
        }

        public double RangeMin
        {
            get
            {
                return _rangeMin;
            }
        }

        public double RangeMax
        {
            get
            {
                return _rangeMax;
            }
        }

        public string RangeMinLabel
        {
            get
            {
                return _rangeMinLabel;
            }
        }

        public string RangeMaxLabel
        {
            get
            {
                return _rangeMaxLabel;
            }
        }

        public string TextBoxFormat
        {
            get
            {
                return _textboxFormat;
            }
        }

        public int AutoToolTipPrecision
        {
            get
            {
                return _autoToolTipPrecision;
            }
        }

        public string TooltipSliderValue
        {
            get
            {
                return _tooltipSliderValue;
            }
        }

        public double SmallSliderChange
        {
            get
            {
                return _smallSliderChange;
            }
        }

        #endregion

        private double _rangeMin;
        private double _rangeMax;
        private string _rangeMinLabel;
        private string _rangeMaxLabel;
        private string _tooltipSliderValue;
        private int _autoToolTipPrecision;
        private double? _sliderValue;
        /// <summary>
        /// Set in assignType. It selects the precision, the step size and the tooltip format used
        /// by the other methods.
        /// </summary>
        private bool _is_double;

        protected override void assignType(XElement typeXml)
        {
            base.assignType(typeXml);

            // Only "GPDouble" counts as fractional, and every other data type is shown as whole
            // numbers.
            _is_double = DataTypeName == "GPDouble";

            if (xml_list_helper.is_range_type(_typeXml.Element("domain")))
            {
                var minmax = xml_list_helper.getRange<double>(_typeXml.Element("domain"));
                _rangeMin = minmax[0];
                _rangeMax = minmax[1];
            }
            else
            {
                // Without a range domain the slider is disabled, and the bounds span the whole
                // double range so they limit nothing.
                IsSliderEnabled = false;
                _rangeMin = double.MinValue;
                _rangeMax = double.MaxValue;
            }

            setRangeLabels();

            // Integer types get no tooltip decimals and a plain "0" textbox format.
            if (!_is_double)
            {
                _autoToolTipPrecision = 0;
                _textboxFormat = "0";
            }
        }

        public override void setValueRaw(string val)
        {
            double dVal;

            // The value's domain can differ from the type's domain, so the range is re-read every
            // time a value is set.
            if (xml_list_helper.is_range_type(_valueXml.Element("domain")))
            {
                var minmax = xml_list_helper.getRange<double>(_valueXml.Element("domain"));
                IsSliderEnabled = true;

                // RangeMin and RangeMax are notified only when a bound actually changed.
                if (minmax[0] != _rangeMin || minmax[1] != _rangeMax)
                {
                    _rangeMin = minmax[0];
                    _rangeMax = minmax[1];
                    notify(() => RangeMin);
                    notify(() => RangeMax);
                }
            }
            else
            {
                IsSliderEnabled = false;
                _rangeMin = double.MinValue;
                _rangeMax = double.MaxValue;
                notify(() => RangeMin);
                notify(() => RangeMax);
            }

            // The step is 0.10 for doubles and 1 for every other type.
            _smallSliderChange = _is_double ? 0.10 : 1;
            notify(() => SmallSliderChange);
            setRangeLabels();

            // A number that parses is used as is. A required parameter with unparsable text falls
            // back to the lower bound, so a 0..100 range with an empty string gives 0. An optional
            // one becomes null.
            if (double.TryParse(val, out dVal))
            {
                SliderValue = dVal;
            }
            else if (!Optional)
            {
                SliderValue = _rangeMin;
            }
            else
            {
                SliderValue = null;
            }

            // The base receives the original string, not the fallback value chosen above.
            base.setValueRaw(val);

            notify(() => IsSliderEnabled);
        }

        private void setSliderFormats(double value)
        {
            if (_is_double)
            {
                // Precision comes from the decimal scale. Magnitudes that don't fit in decimal get
                // 0, which the clamp below raises to 1. For example, 3.14159 has scale 5 and is
                // clamped to 2, giving "0.##", while 5.0 has scale 0 and is raised to 1, giving
                // "0.#".
                int precision = Math.Abs(value) < (double)decimal.MaxValue ? countDecimals(Convert.ToDecimal(value)) : 0;

                if (precision > 2)
                    precision = 2;
                else if (precision < 1)
                    precision = 1;

                if (_autoToolTipPrecision != precision)
                {
                    _autoToolTipPrecision = precision;
                    notify(() => AutoToolTipPrecision);
                }

                string textBoxFormat = "0." + new string('#', precision);

                if (_textboxFormat != textBoxFormat)
                {
                    _textboxFormat = textBoxFormat;
                    notify(() => TextBoxFormat);
                }

                // The tooltip always shows two decimals for doubles, whatever precision was
                // computed above.
                _tooltipSliderValue = $"{_sliderValue:0.00}";
                notify(() => TooltipSliderValue);
            }
            else
            {
                _tooltipSliderValue = $"{_sliderValue:0}";
                notify(() => TooltipSliderValue);
            }
        }

        private void setRangeLabels()
        {
            // Labels show at most two decimals, so 2.5 appears as "2.5" and 10 as "10".
            _rangeMinLabel = $"{_rangeMin:0.##}";
            _rangeMaxLabel = $"{_rangeMax:0.##}";
            notify(() => RangeMinLabel);
            notify(() => RangeMaxLabel);
        }

        /// <summary>
        /// Returns the scale of the decimal, meaning the digits after the point as stored.
        /// setSliderFormats clamps this to the range 1 to 2.
        /// </summary>
        private static int countDecimals(decimal value)
        {
            // Get the bits of the decimal
            int[] bits = decimal.GetBits(value);

            // Bits[3] holds the scale factor (exponent) in bits 16 to 23
            int scale = (bits[3] >> 16) & 0x7F;
            return scale;
        }

        protected override void OnFocus(bool bActive)
        {
            base.OnFocus(bActive);

            // When focus leaves, the slider value is pushed into Value, and a null slider value
            // becomes an empty string.
            if (!bActive)
                Value = _sliderValue.HasValue ? _sliderValue.ToString() : "";
        }
    }
}
