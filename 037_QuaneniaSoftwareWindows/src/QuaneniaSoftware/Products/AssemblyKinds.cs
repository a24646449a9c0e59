namespace QuaneniaSoftware.Products
{
	/// <summary>Specifies the kind of license an assembly is sold under.</summary>
	public enum AssemblyLicenseType
	{
		/// <summary>A WPF control library license.</summary>
		Wpf,
	}

	/// <summary>Specifies the platform an assembly is built for.</summary>
	public enum AssemblyPlatform
	{
		/// <summary>Windows Presentation Foundation.</summary>
		Wpf,
	}
}
