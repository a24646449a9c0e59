using System;
using System.Windows;

namespace QuaneniaSoftware.Windows.Themes 
{
	/// <summary>
	/// Represents a <see cref="ResourceDictionary"/> whose source cannot be loaded unless running in full trust.
	/// </summary>
	public class FullTrustResourceDictionary : ResourceDictionary 
	{
		/// <summary>
		/// Gets or sets the uniform resource identifier (URI) to load resources from.
		/// </summary>
		public new Uri Source
		{
			get 
			{
				return base.Source;
			}
			set 
			{
				// Outside full trust the assignment is silently dropped, so Source keeps its
				// previous value. This check only runs when Source is set through this type,
				// because the property hides the base member instead of overriding it.
				if (SecurityHelper.IsFullTrust)
					base.Source = value;
			}
		}
	}
}
