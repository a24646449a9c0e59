namespace QuaneniaSoftware.Windows.Themes {

	/// <summary>
	/// Stores the names of bundled themes.
	/// </summary>
	public static class ThemeNames {

		/// <summary>
		/// The default theme is MetroLight.
		/// </summary>
		internal const string Default = MetroLight;

		/// <summary>
		/// Specifies the Black theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "MemberHidesStaticFromOuterClass")]
		public const string Black = "Black";

		/// <summary>
		/// Specifies the Dark theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "MemberHidesStaticFromOuterClass")]
		public const string Dark = "Dark";

		/// <summary>
		/// Specifies the Light theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "MemberHidesStaticFromOuterClass")]
		public const string Light = "Light";

		/// <summary>
		/// Specifies the White theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "MemberHidesStaticFromOuterClass")]
		public const string White = "White";

		/// <summary>
		/// Specifies the MetroBlack theme.
		/// </summary>
		public const string MetroBlack = "MetroBlack";

		/// <summary>
		/// Specifies the MetroDark theme.
		/// </summary>
		public const string MetroDark = "MetroDark";

		/// <summary>
		/// Specifies the MetroLight theme.
		/// </summary>
		public const string MetroLight = "MetroLight";

		/// <summary>
		/// Specifies the MetroWhite theme.
		/// </summary>
		public const string MetroWhite = "MetroWhite";

		/// <summary>
		/// Specifies the Office ColorfulBlue theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeColorfulBlue = "OfficeColorfulBlue";

		/// <summary>
		/// Specifies the Office ColorfulGreen theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeColorfulGreen = "OfficeColorfulGreen";

		/// <summary>
		/// Specifies the Office ColorfulIndigo theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeColorfulIndigo = "OfficeColorfulIndigo";

		/// <summary>
		/// Specifies the Office ColorfulOrange theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeColorfulOrange = "OfficeColorfulOrange";

		/// <summary>
		/// Specifies the Office ColorfulPink theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeColorfulPink = "OfficeColorfulPink";

		/// <summary>
		/// Specifies the Office ColorfulPurple theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeColorfulPurple = "OfficeColorfulPurple";

		/// <summary>
		/// Specifies the Office ColorfulRed theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeColorfulRed = "OfficeColorfulRed";

		/// <summary>
		/// Specifies the Office ColorfulTeal theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeColorfulTeal = "OfficeColorfulTeal";

		/// <summary>
		/// Specifies the Office ColorfulYellow theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeColorfulYellow = "OfficeColorfulYellow";

		/// <summary>
		/// Specifies the Office WhiteBlue theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeWhiteBlue = "OfficeWhiteBlue";

		/// <summary>
		/// Specifies the Office WhiteGreen theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeWhiteGreen = "OfficeWhiteGreen";

		/// <summary>
		/// Specifies the Office WhiteIndigo theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeWhiteIndigo = "OfficeWhiteIndigo";

		/// <summary>
		/// Specifies the Office WhiteOrange theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeWhiteOrange = "OfficeWhiteOrange";

		/// <summary>
		/// Specifies the Office WhitePink theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeWhitePink = "OfficeWhitePink";

		/// <summary>
		/// Specifies the Office WhitePurple theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeWhitePurple = "OfficeWhitePurple";

		/// <summary>
		/// Specifies the Office WhiteRed theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeWhiteRed = "OfficeWhiteRed";

		/// <summary>
		/// Specifies the Office WhiteTeal theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeWhiteTeal = "OfficeWhiteTeal";

		/// <summary>
		/// Specifies the Office WhiteYellow theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string OfficeWhiteYellow = "OfficeWhiteYellow";

		/// <summary>
		/// Specifies the Aero NormalColor theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string AeroNormalColor = "AeroNormalColor";

		/// <summary>
		/// Specifies the Custom theme.
		/// </summary>
		public const string Custom = "Custom";

		/// <summary>
		/// Specifies the HighContrast theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string HighContrast = "HighContrast";

		/// <summary>
		/// Specifies the Office2010Black theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string Office2010Black = "Office2010Black";

		/// <summary>
		/// Specifies the Office2010Blue theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string Office2010Blue = "Office2010Blue";

		/// <summary>
		/// Specifies the Office2010Silver theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
		public const string Office2010Silver = "Office2010Silver";
	}
}
