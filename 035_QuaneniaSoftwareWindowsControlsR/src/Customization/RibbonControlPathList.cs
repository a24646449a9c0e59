/*
 * Holds several RibbonControlPath values and converts them to and from XAML text through
 * XamlSerializer.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using QuaneniaSoftware.Windows.Serialization;
namespace QuaneniaSoftware.Windows.Controls.Ribbon.Customization
{
	/// <summary>
	/// Represents a list of <see cref="RibbonControlPath" /> collections.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	public class RibbonControlPathList : List<RibbonControlPath>
	{
		internal void Deserialize(string xml)
		{
			// Clearing first means XML that does not load as a RibbonControlPathList leaves the
			// list empty rather than keeping old paths.
			this.Clear();
			RibbonControlPathList list = new XamlSerializer().LoadFromString(xml) as RibbonControlPathList;
			if (list != null)
				this.AddRange(list);
		}

		internal string Serialize()
		{
			return new XamlSerializer().SaveToString(this);
		}
	}
}
