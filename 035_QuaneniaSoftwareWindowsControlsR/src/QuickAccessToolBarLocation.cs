namespace QuaneniaSoftware.Windows.Controls.Ribbon {

	/// <summary>
	/// Specifies the location of the quick access toolbar.
	/// </summary>
	public enum QuickAccessToolBarLocation { 
		
		/// <summary>
		/// The quick access toolbar is hidden.
		/// </summary>
		None, 

		/// <summary>
		/// The quick access toolbar is located above the ribbon.
		/// </summary>
		Above, 

		/// <summary>
		/// The quick access toolbar is located below the ribbon.
		/// </summary>
		Below
	}
}
