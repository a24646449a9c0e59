using System;

namespace QuaneniaSoftware.Products
{
	/// <summary>
	/// A license granted by <see cref="QuaneniaLicenseProvider"/>. The provider grants none, so no
	/// instance is ever created; the type only describes what a license window shows.
	/// </summary>
	public sealed class QuaneniaLicense : System.ComponentModel.License
	{
		private QuaneniaLicense(string licensee, string licenseKey)
		{
			this.Licensee = licensee;
			this.licenseKey = licenseKey;
		}

		private readonly string licenseKey;

		/// <summary>Gets the name of the licensee.</summary>
		public string Licensee { get; }

		/// <inheritdoc/>
		public override string LicenseKey => this.licenseKey;

		/// <inheritdoc/>
		public override void Dispose() { }
	}
}
