using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents.Serialization;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace QuaneniaSoftware.Windows.Controls.Editors
{
	/// <summary>
	/// Represents a country combo box.
	/// </summary>
	public class CountryComboBox : ComboBox
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CountryComboBox"/> class.
		/// </summary>
		public CountryComboBox() : base()
		{
			// Without this the control keeps the plain ComboBox style key and does not pick up a
			// style defined for CountryComboBox.
			DefaultStyleKey = typeof(CountryComboBox);
			// These paths are property names given as strings; renaming Name or Alpha2Code breaks
			// the binding silently, with no compile error.
			DisplayMemberPath = "Name";
			// SelectedValue holds the two-letter code, such as "US", rather than the Country
			// object, which suits storing a code in a form field.
			SelectedValuePath = "Alpha2Code";
			
			// Assign the source
			ItemsSource = Country.Countries;
		}
	}
}
