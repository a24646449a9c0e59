using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Windows.Markup;

namespace QuaneniaSoftware.Products.Shared
{
	/// <summary>
	/// Provides a markup extension that returns a string resource by name.
	/// </summary>
	[MarkupExtensionReturnType(typeof(String))]
	[TypeConverter(typeof(SRExtensionConverter))]
	public class SRExtension : MarkupExtension
	{
		/// <summary>
		/// Stays null only when the parameterless constructor is used and Name is never set,
		/// because the other constructor and the setter both reject null; ProvideValue reports that
		/// case.
		/// </summary>
		private string name;

		/// <summary>
		/// Initializes a new instance of the <see cref="SRExtension"/> class.
		/// </summary>
		public SRExtension()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SRExtension"/> class.
		/// </summary>
		/// <param name="name">The name of the <see cref="SR"/> constant to use.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is <c>null</c>.</exception>
		public SRExtension(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			this.name = name;
		}

		/// <summary>
		/// Gets or sets the name of the <see cref="SR"/> constant to use.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
		[ConstructorArgument("name")]
		public string Name
		{
			get { return name; }

			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				name = value;
			}
		}

		/// <summary>
		/// When implemented in a derived class, returns an object that is provided as the value of the target property for this markup extension.
		/// </summary>
		/// <param name="serviceProvider">A service provider helper that can provide services for the markup extension.</param>
		/// <returns>The object value to set on the property where the extension is applied.</returns>
		/// <exception cref="ArgumentException">
		/// No string resource name was specified. -or-
		/// The string resource name is not valid. See the <see cref="SRName"/> enumeration for valid names.
		/// </exception>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (name == null)
				throw new ArgumentException("No string resource name was specified.");

			try
			{
				// The parsed value is discarded; this call only checks that the name is a member
				// of SRName, and the lookup below still goes by the string.
				Enum.Parse(typeof(SRName), name);
			}
			catch (ArgumentException)
			{
				// Enum.Parse signals an unknown name with ArgumentException, which is replaced
				// here by a message that points at the SRName enumeration.
				throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, "The string resource name '{0}' is not valid.  Please see the 'SRName' enumeration for the valid names.", name));
			}

			return SR.GetString(name);
		}

		/// <summary>
		/// Provides support for converting an <see cref="SRExtension"/> from and to specific data types.
		/// </summary>
		internal class SRExtensionConverter : TypeConverter
		{
			/// <summary>
			/// Determines whether the <see cref="SRExtensionConverter"/> can convert an instance of a specified type to an <see cref="SRExtension"/>.
			/// </summary>
			/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides contextual information about the data type or notifies of changes to an object.</param>
			/// <param name="destinationType">The destination type to test for convertability.</param>
			/// <returns><c>true</c> if the converter can convert to the type specified by <paramref name="destinationType"/>; otherwise, <c>false</c>.</returns>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				// InstanceDescriptor support lets a serializer rebuild the extension through its
				// string constructor instead of through property setters.
				return (destinationType == typeof(InstanceDescriptor)) || base.CanConvertTo(context, destinationType);
			}

			/// <summary>
			/// Converts an <see cref="SRExtension"/> from the specified context, culture information, and value to a specific data type.
			/// </summary>
			/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides contextual information about the data type or notifies of changes to an object.</param>
			/// <param name="culture">The <see cref="CultureInfo"/> that specifies the source culture.</param>
			/// <param name="value">The object to convert.</param>
			/// <param name="destinationType">The desired data type to convert the object to.</param>
			/// <returns>An object of the specified type that represents the value of the object converted into a specific data type.</returns>
			/// <exception cref="ArgumentException">The extension must be of type 'SRExtension'.</exception>
			[SecuritySafeCritical]
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType != typeof(InstanceDescriptor))
					return base.ConvertTo(context, culture, value, destinationType);

				// Only SRExtension instances can be described, because the descriptor below reads
				// their Name.
				if (!(value is SRExtension extension))
				{
					throw new ArgumentException("The extension must be of type 'SRExtension'.");
				}

				// The descriptor targets the one-string constructor, matching
				// ConstructorArgument("name") on Name. If that signature changes, GetConstructor
				// returns null and the descriptor no longer points at a constructor.
				return new InstanceDescriptor(typeof(SRExtension).GetConstructor(new[] { typeof(string) }), new object[] { extension.Name });
			}
		}
	}
}
