using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media.Animation;

namespace QuaneniaSoftware.Windows.Controls.Views
{
    /// <summary>
    /// Converts from and to an instance of a <see cref="Point"/> structure.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AnimationPointConverter : TypeConverter
    {
        /// <summary>
        /// Gets the separator to use between each numeric value.
        /// </summary>
        /// <param name="provider">The <see cref="IFormatProvider" />.</param>
        /// <returns>
        /// The character to use as separator.  The default character is a comma (",").
        /// </returns>
        private static char GetNumericListSeparator(IFormatProvider provider) {
			NumberFormatInfo numberFormat = NumberFormatInfo.GetInstance(provider);

			// Commas are chosen first, but if they are used as decimal separators then semi-colons will be used
			if ((numberFormat.NumberDecimalSeparator.Length > 0) && (numberFormat.NumberDecimalSeparator[0] == ',')) return ';';
			
			return ',';
		}
        
		/// <summary>
		/// Determines whether the converter instance can convert from a specified value.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext" /> that specifies the context for type conversion.</param>
		/// <param name="sourceType">The type from which to convert.</param>
		/// <returns>
		/// <see langword="true" /> if this converter can perform the conversion; otherwise, <see langword="false" />.
		/// </returns>
		public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			if (sourceType == typeof(String)) return true;
			return base.CanConvertFrom(context, sourceType);
		}
		
		/// <summary>
		/// Determines whether the converter instance can convert to a specified type.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext" /> that specifies the context for type conversion.</param>
		/// <param name="destinationType">The type to which to convert.</param>
		/// <returns>
		/// <see langword="true" /> if this converter can perform the conversion; otherwise, <see langword="false" />.
		/// </returns>
		public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			if (destinationType == typeof(String)) return true;
			return base.CanConvertTo(context, destinationType);
		}
		
		/// <summary>
		/// Converts from the specified value.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that specifies the context for type conversion.</param>
		/// <param name="culture">The <see cref="CultureInfo"/> to use for conversion.</param>
		/// <param name="value">The value to convert.</param>
		/// <returns>An instance of <see cref="Point"/>.</returns>
		public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value) {
			String text = value as String;

			if (!String.IsNullOrEmpty(text)) {
				// Parse as Point
				Double x = Double.PositiveInfinity;
                Double y = Double.PositiveInfinity;
				// Only the first two parts are read, so "1,2,3" gives the same point as "1,2".
				String[] splitText = text.Split(new Char[] { GetNumericListSeparator(culture) });
				if ((splitText != null) && (splitText.Length > 0)) {
					if (splitText.Length == 1) {
						Boolean found = false;
						text = splitText[0];
						// One value goes to both axes, and only the shared names and numbers are
						// tried for it.
						foreach (Mapping mapping in mappings) {
							if (String.Compare(text, mapping.Text, StringComparison.OrdinalIgnoreCase) == 0) {
								x = y = mapping.Value;
								found = true;
								break;
							}
						}
						if (!found) {
							Double parsedValue;
							if (Double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, culture, out parsedValue)) x = y = parsedValue;
						}
					}
					else {
						Boolean found = false;
						
						// X
						text = splitText[0];

						// Try standard mappings
						foreach (Mapping mapping in mappings) {
							if (String.Compare(text, mapping.Text, StringComparison.OrdinalIgnoreCase) == 0) {
								x = mapping.Value;
								found = true;
								break;
							}
						}

						// Try X mappings
						if (!found) {
							foreach (Mapping mapping in mappingsX) {
								if (String.Compare(text, mapping.Text, StringComparison.OrdinalIgnoreCase) == 0) {
									x = mapping.Value;
									found = true;
									break;
								}
							}
							
							if (!found) {
								Double parsedValue;
								if (Double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, culture, out parsedValue)) x = parsedValue;
							}
						}
						
						// Y
						text = splitText[1];
						found = false;

						// Try standard mappings
						foreach (Mapping mapping in mappings) {
							if (String.Compare(text, mapping.Text, StringComparison.OrdinalIgnoreCase) == 0) {
								y = mapping.Value;
								found = true;
								break;
							}
						}

						// Try Y mappings
						if (!found) {
							foreach (Mapping mapping in mappingsY) {
								if (String.Compare(text, mapping.Text, StringComparison.OrdinalIgnoreCase) == 0) {
									y = mapping.Value;
									found = true;
									break;
								}
							}

							if (!found) {
								Double parsedValue;
								if (Double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, culture, out parsedValue)) y = parsedValue;
							}
						}
					}
				}

				return new Point(x, y);
			}

			// Null, empty and non-string values go to the base converter.
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Converts to the specified value.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that specifies the context for type conversion.</param>
		/// <param name="culture">The <see cref="CultureInfo"/> to use for conversion.</param>
		/// <param name="value">The value to convert.</param>
		/// <param name="destinationType">The type to which to convert.</param>
		/// <returns>A string containing the X|Y values.</returns>
		public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType) {
			if ((value is Point) && (destinationType == typeof(String))) {
				Point point = (Point)value;

				String strX = null;

				// Scan the mappings first
				foreach (Mapping mapping in mappings) {
					// NaN never equals anything, not even NaN, so a NaN coordinate skips every
					// mapping and is written by ToString.
					if (point.X == mapping.Value) {
						strX = mapping.Text;
						break;
					}
				}
				
				// Zero has no shared name, so it falls through to the axis table and is written as
				// "Center".
				if (strX == null) {
					foreach (Mapping mapping in mappingsX) {
						if (point.X == mapping.Value) {
							strX = mapping.Text;
							break;
						}
					}

					if (strX == null) {
						strX = point.X.ToString(culture);
					}
				}
				
				String strY = null;

				// Scan the mappings first
				foreach (Mapping mapping in mappings) {
					if (point.Y == mapping.Value) {
						strY = mapping.Text;
						break;
					}
				}

				if (strY == null) {
					foreach (Mapping mapping in mappingsY) {
						if (point.Y == mapping.Value) {
							strY = mapping.Text;
							break;
						}
					}

					if (strY == null) {
						strY = point.Y.ToString(culture);
					}
				}

				// With the invariant culture, Point(-1.5, 0) becomes "FarLeft,Center" and
				// Point(0.25, 1) becomes "0.25,Bottom".
				return String.Format(culture, "{0}{1}{2}", strX, GetNumericListSeparator(culture), strY);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		
		#region Inner Types
		
		/// <summary>
		/// Pairs a name with the coordinate it stands for. Several names may share one value, and
		/// one name may appear twice.
		/// </summary>
		private struct Mapping {
		    public String Text;
            public Double Value;
        }
		
		/// <summary>
		/// Names that apply to either axis. The first entry that matches wins in both directions,
		/// so the order sets which name is written for a value.
		/// </summary>
		private static readonly Mapping[] mappings = new Mapping[] { 
            new Mapping() { Text = "None", Value = Double.NaN }, 
            new Mapping() { Text = "Fixed", Value = Double.NaN }, 
            new Mapping() { Text = "NaN", Value = Double.NaN }, 
            new Mapping() { Text = "Random", Value = Double.PositiveInfinity }, 
            new Mapping() { Text = "PositiveInfinity", Value = Double.PositiveInfinity }, 
            new Mapping() { Text = "+Infinity", Value = Double.PositiveInfinity }, 
            new Mapping() { Text = "Random", Value = Double.NegativeInfinity }, 
            new Mapping() { Text = "NegativeInfinity", Value = Double.NegativeInfinity }, 
            new Mapping() { Text = "-Infinity", Value = Double.NegativeInfinity }
		};

		/// <summary>
		/// Names that are only recognised for the first (X) part.
		/// </summary>
		private static readonly Mapping[] mappingsX = new Mapping[] { 
            new Mapping() { Text = "FarLeft", Value = -1.5 }, 
            new Mapping() { Text = "Left", Value = -1.0 }, 
            new Mapping() { Text = "Center", Value = 0.0 }, 
            new Mapping() { Text = "Right", Value = 1.0 }, 
            new Mapping() { Text = "FarRight", Value = 1.5 }
		};

		/// <summary>
		/// Names that are only recognised for the second (Y) part. "Center" repeats the X value of
		/// zero.
		/// </summary>
		private static readonly Mapping[] mappingsY = new Mapping[] { 
            new Mapping() { Text = "FarTop", Value = -1.5 }, 
            new Mapping() { Text = "Top", Value = -1.0 }, 
            new Mapping() { Text = "Center", Value = 0.0 }, 
            new Mapping() { Text = "Bottom", Value = 1.0 }, 
            new Mapping() { Text = "FarBottom", Value = 1.5 }
        };
			
		#endregion
	}
}
