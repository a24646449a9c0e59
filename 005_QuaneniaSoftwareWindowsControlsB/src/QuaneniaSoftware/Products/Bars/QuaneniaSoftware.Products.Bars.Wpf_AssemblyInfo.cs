using System.Windows.Media;

namespace QuaneniaSoftware.Products.Bars
{
	/// <summary>
	/// Represents the WPF QuaneniaSoftware.Products.Bars.Wpf.dll assembly.
	/// </summary>
	public sealed class AssemblyInfo : QuaneniaSoftware.Products.AssemblyInfo
	{
		private static AssemblyInfo instance;
		private static ImageSource largeMissingImageSource;
		private static ImageSource smallMissingImageSource;

		/// <summary>
		/// Initializes a new instance of the <see cref="AssemblyInfo"/> class.
		/// </summary>
		private AssemblyInfo() { }

		/// <summary>
		/// Gets the singleton instance.
		/// </summary>
		/// <value>The singleton instance.</value>
		public static AssemblyInfo Instance
		{
			get
			{
				if (AssemblyInfo.instance == null)
					AssemblyInfo.instance = new AssemblyInfo();
				return AssemblyInfo.instance;
			}
		}

		/// <summary>
		/// Gets the lazily-loaded image source that represents the default large missing image.
		/// </summary>
		/// <value>An <see cref="ImageSource"/>.</value>
		public static ImageSource LargeMissingImageSource
		{
			get => AssemblyInfo.largeMissingImageSource ?? (AssemblyInfo.largeMissingImageSource = AssemblyInfo.Instance.GetImageSource("LargeMissingImage.xaml"));
		}

		/// <summary>
		/// Gets the license type.
		/// </summary>
		/// <value>An <see cref="AssemblyLicenseType"/> value.</value>
		public override AssemblyLicenseType LicenseType { get => AssemblyLicenseType.Wpf; }

		/// <summary>
		/// Gets the platform.
		/// </summary>
		/// <value>An <see cref="AssemblyPlatform"/> value.</value>
		public override AssemblyPlatform Platform { get => AssemblyPlatform.Wpf; }

		/// <summary>
		/// Gets the product code.
		/// </summary>
		/// <value>The product code.</value>
		public sealed override string ProductCode { get => "BAR"; }

		/// <summary>
		/// Gets the product identifier.
		/// </summary>
		/// <value>The product identifier.</value>
		public sealed override int ProductId { get => 0x0002000; }

		/// <summary>
		/// Gets the lazily-loaded image source that represents the product logo.
		/// </summary>
		/// <value>An <see cref="ImageSource"/>.</value>
		public static ImageSource ProductLogoImageSource
		{
			get => AssemblyInfo.Instance.GetImageSource("BarsLogo.xaml");
		}

		/// <summary>
		/// Gets the lazily-loaded image source that represents the default small missing image.
		/// </summary>
		/// <value>An <see cref="ImageSource"/>.</value>
		public static ImageSource SmallMissingImageSource
		{
			get => AssemblyInfo.smallMissingImageSource ?? (AssemblyInfo.smallMissingImageSource = AssemblyInfo.Instance.GetImageSource("SmallMissingImage.xaml"));
		}
	}
}
