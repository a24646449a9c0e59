using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Input {

	/// <summary>
	/// The parameter a value control hands its command: the value, the previewed value and what the command is to do
	/// with them, typed. Values set through <see cref="IValueCommandParameter"/> are converted to the type; a value that
	/// doesn't convert leaves the default and its error in <see cref="ConversionException"/>.
	/// </summary>
	public class ValueCommandParameter<T> : IValueCommandParameter {

		/// <summary>Gets or sets what the command is to do.</summary>
		public ValueCommandParameterAction Action { get; set; }

		/// <summary>Gets or sets the error met converting a value.</summary>
		public Exception ConversionException { get; set; }

		/// <summary>Gets or sets whether the command has set <see cref="UpdatedValue"/> for the control to take.</summary>
		public bool Handled { get; set; }

		/// <summary>Gets or sets the value being previewed.</summary>
		public T PreviewValue { get; set; }

		/// <summary>Gets or sets the value.</summary>
		public T Value { get; set; }

		/// <summary>Gets or sets the value the command gives back.</summary>
		public T UpdatedValue { get; set; }

		object IValueCommandParameter.PreviewValue {
			get => this.PreviewValue;
			set => this.PreviewValue = this.ConvertValue(value);
		}

		object IValueCommandParameter.Value {
			get => this.Value;
			set => this.Value = this.ConvertValue(value);
		}

		object IValueCommandParameter.UpdatedValue {
			get => this.UpdatedValue;
			set => this.UpdatedValue = this.ConvertValue(value);
		}

		/// <summary>Converts a value to the parameter's type.</summary>
		protected virtual T ConvertValue(object value) {
			this.ConversionException = null;
			if (value is T typed)
				return typed;
			if (value == null)
				return default;
			try {
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
				if (converter.CanConvertFrom(value.GetType()))
					return (T)converter.ConvertFrom(null, CultureInfo.CurrentCulture, value);
				return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.CurrentCulture);
			}
			catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is NotSupportedException || ex is OverflowException || ex is ArgumentException) {
				this.ConversionException = ex;
				return default;
			}
		}
	}

	/// <summary>A value command parameter of any value.</summary>
	public class ObjectValueCommandParameter : ValueCommandParameter<object> { }

	/// <summary>A value command parameter of text.</summary>
	public class StringValueCommandParameter : ValueCommandParameter<string> { }

	/// <summary>A value command parameter of a number, <c>null</c> for none.</summary>
	public class DoubleValueCommandParameter : ValueCommandParameter<double?> { }

	/// <summary>A value command parameter of a font family.</summary>
	public class FontFamilyValueCommandParameter : ValueCommandParameter<FontFamily> { }
}
