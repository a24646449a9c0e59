using ArcGIS.Desktop.Core;
using System;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Configure Autocomplete box seeting.
	/// </summary>
	public class AutoCompleteComboBoxSetting
	{
		/// <summary>
		/// The default instance of AutoCompleteComboBoxSetting.
		/// </summary>
		public static AutoCompleteComboBoxSetting Default
		{
			get
			{
				return @default;
			}
			set
			{
				// Default may be replaced, for example by a subclass, but never by null, so
				// readers need no null check.
				if (value == null)
					throw new ArgumentNullException("value");
				@default = value;
			}
		}


		private static AutoCompleteComboBoxSetting @default = new AutoCompleteComboBoxSetting();

		/// <summary>
		/// Gets the search predication.
		/// </summary>
		/// <param name="query">The query string.</param>
		/// <param name="stringFromItem">The string representation of the item.</param>
		/// <returns></returns>
		public virtual Predicate<object> GetFilter(string query, Func<object, string> stringFromItem)
		{
			// A case-insensitive substring match: "lon" matches "London". An empty query matches
			// every item. A null query or a null item string throws when the filter runs.
			return item => stringFromItem(item).IndexOf(query, StringComparison.InvariantCultureIgnoreCase) >= 0;
		}
		/// <summary>
		/// Maximum suggestion count.
		/// </summary>
		public virtual int MaxSuggestionCount
		{
			get
			{
				return 100;
			}
		}
		/// <summary>
		/// Gets the value which determines how long after typing this control will wait before openingthe drop down.
		/// </summary>
		public virtual TimeSpan Delay
		{
			get
			{
				return TimeSpan.FromMilliseconds(300);
			}
		}
	}

}
