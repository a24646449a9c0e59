using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Windows.Markup;

namespace QuaneniaSoftware.Products.Ribbon {
	/// <summary>Represents a Windows Presentation Foundation (WPF) markup extension for retrieving a string resource.</summary>
	/// <example>
	///   <code language="XAML">
	/// &lt;TextBlock xmlns:r="clr-namespace:QuaneniaSoftware.Products.Ribbon;assembly=SomeAssembly" Text="{r:SR UICustomizeRibbonText}" ... /&gt;
	/// </code>
	/// </example>
	[MarkupExtensionReturnType(typeof(string))]
	[TypeConverter(typeof(SRExtensionConverter))]
	public class SRExtension: MarkupExtension {

		/// <summary>
		/// Stays null when the parameterless constructor is used and Name is never set.
		/// ProvideValue rejects that case, so the setter and the string constructor never store
		/// null.
		/// </summary>
		private string name;

		/// <summary>Initializes a new instance of the SRExtension class.</summary>
		public SRExtension() {
		}

		/// <summary>Initializes a new instance of the SRExtension class with the specified name.</summary>
		public SRExtension(string name) {
			if (name == null) throw new ArgumentNullException("name");
			this.name = name;
		}
        
        /// <summary>Gets or sets the name of the string resource whose value is obtained by this SRExtension.</summary>
		[ConstructorArgument("name")]
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				// Null is refused here as in the constructor, so a null name can only come from
				// never assigning Name.
				if (value == null) throw new ArgumentNullException("value");
				this.name = value;
			}
		}

		/// <summary>When implemented in a derived class, returns an object that is set as the value of the target property for this markup extension.</summary>
		/// <param name="serviceProvider">Object that can provide services for the markup extension.</param>
		/// <returns>The object value to set on the property where the extension is applied.</returns>
		public override object ProvideValue(IServiceProvider serviceProvider) {
			if (this.name == null) throw new ArgumentException("No string resource name was specified.");
			try {
				// Parsing only validates the name and the result is discarded. The match is
				// case-sensitive and must equal an SRName member. Empty or whitespace text also
				// throws ArgumentException here.
				Enum.Parse(typeof(SRName), this.name);
			}
			catch (ArgumentException) {
				// The original parse exception is not kept as the inner exception. Only this
				// message, naming the bad value, reaches the caller.
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "The string resource name '{0}' is not valid.  Please see the 'SRName' enumeration for the valid names.", this.name));
			}
			return SR.GetString(this.name);
		}

		/// <summary>Represents a marked-up extension type converter class.</summary>
		internal class SRExtensionConverter: TypeConverter {

			/// <summary>Returns a value indicating whether a conversion to a specified destination type can be made in the specified context.</summary>
			/// <overloads>Returns a value indicating whether a conversion to a specified destination type can be made in the specified context.</overloads>
			/// <param name="context">An object that can provide additional context information for the conversion, which contains related property values.</param>
			/// <param name="destinationType">The Type desired for the data in value.</param>
			/// <returns>true if this converter can perform the conversion, contextually; otherwise, false.</returns>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
				// InstanceDescriptor support lets a serializer recreate the extension from a
				// constructor call instead of property setters.
				return (destinationType == typeof(InstanceDescriptor) ? true : base.CanConvertTo(context, destinationType));
			}

			/// <summary>Converts the given value object to the destination type.</summary>
			/// <param name="context">An object that can provide additional context information for the conversion, which contains related property values.</param>
			/// <param name="culture">Presentation culture to use. Null values are valid; if null, current culture is assumed.</param>
			/// <param name="value">The target object to convert.</param>
			/// <param name="destinationType">The desired object type to convert to.</param>
			/// <returns>An object of type destinationType that represents the converted value.</returns>
			/// <exception cref="ArgumentException">The conversion cannot be performed.</exception>
			[SecuritySafeCritical]
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
				if (destinationType != typeof(InstanceDescriptor)) return base.ConvertTo(context, culture, value, destinationType);
				SRExtension extension = value as SRExtension;
				// The cast to Object makes this a plain reference test for a failed "as"
				// conversion.
				if ((Object)extension == null) throw new ArgumentException("The extension must be of type 'SRExtension'.");

				// This points at the single-string constructor with Name as its argument, matching
				// the ConstructorArgument("name") mapping, so the value round-trips as the
				// positional "{r:SR Name}" form.
				return new InstanceDescriptor(typeof(SRExtension).GetConstructor(new Type[] { typeof(string) }), new object[] { extension.Name });
			}

		}

	}
}
