using System;
using System.Windows.Markup;

namespace QuaneniaSoftware.Windows.Serialization
{
	/// <summary>Writes objects to XAML text and reads them back.</summary>
	public class XamlSerializer
	{
		/// <summary>Reads the object that the XAML text describes.</summary>
		public object LoadFromString(string xaml)
		{
			if (xaml == null)
				throw new ArgumentNullException(nameof(xaml));
			return XamlReader.Parse(xaml);
		}

		/// <summary>Writes the object as XAML text.</summary>
		public string SaveToString(object value)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));
			return XamlWriter.Save(value);
		}
	}
}
