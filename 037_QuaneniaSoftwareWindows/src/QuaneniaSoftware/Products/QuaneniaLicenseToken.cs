using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace QuaneniaSoftware.Products {
	/// <summary>
	/// Represents a licensing token.
	/// </summary>
	[ System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Quanenia") ]
	[ LicenseProvider(typeof(QuaneniaLicenseProvider)) ]
	[ EditorBrowsable(EditorBrowsableState.Never) ]
	public sealed class QuaneniaLicenseToken {
	}
}
