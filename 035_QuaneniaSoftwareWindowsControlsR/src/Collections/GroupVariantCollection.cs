using System.Collections.ObjectModel;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Collections {

	/// <summary>
	/// The variants of a group, in the order the group tries them as its width shrinks.
	/// </summary>
	public class GroupVariantCollection : Collection<GroupVariant> {
	}
}
