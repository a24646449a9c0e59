using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class LocalizedEnumTypeConverter : System.ComponentModel.EnumConverter
	{
		public LocalizedEnumTypeConverter(Type type)
			: base(type)
		{
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value != null)
				{
					// The field is looked up by the ToString text, so only values that name a
					// single declared member can find a caption.
					var fi = value.GetType().GetField(value.ToString());
					if (fi != null)
					{
						var attributes = (LocalizedCaptionAttribute[])fi.GetCustomAttributes(typeof(LocalizedCaptionAttribute), false);

						// An empty or missing caption falls back to the enum member name. A value
						// that matches no field, such as combined flags, returns an empty string.
						return ((attributes.Length > 0) && (!String.IsNullOrEmpty(attributes[0].Caption))) ? attributes[0].Caption : value.ToString();
					}
				}
				return string.Empty;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
