using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace QuaneniaSoftware.Products {
	/// <summary>
	/// Provides basic licensing checking.
	/// </summary>
	[ System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Quanenia") ]
	public sealed class QuaneniaLicenseProvider : LicenseProvider {

		/// <summary>
		/// Gets a license for the instance of the component.
		/// </summary>
		/// <param name="context">A <see cref="T:System.ComponentModel.LicenseContext"/> that specifies where you can use the licensed object.</param>
		/// <param name="type">A <see cref="T:System.Type"/> that represents the component requesting the license.</param>
		/// <param name="instance">An <see cref="T:System.Object"/> that is requesting the license. This may be <see langword="null"/> if no instance was provided.</param>
		/// <param name="allowExceptions"><see langword="true"/> if a <see cref="T:System.ComponentModel.LicenseException"/> should be thrown if replaying the license is not valid; otherwise, <see langword="false"/>.</param>
		/// <returns>A valid <see cref="T:System.ComponentModel.License"/>.</returns>
		public sealed override License GetLicense(LicenseContext context, Type type, Object instance, Boolean allowExceptions) {
			// Returns no License for any context, type or instance, and allowExceptions is
			// ignored. LicenseManager.Validate treats a null license as invalid and throws
			// LicenseException, while IsValid returns false.
			return null;
		}

	}

}
