using System.Collections.ObjectModel;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>The variants of a bar host, applied in order of priority when its items don't fit.</summary>
	public class VariantCollection : Collection<IVariant> {
	}
}
