namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	/// <summary>
	/// Represents an instance that varies its size according to the amount of available space.
	/// </summary>
	public interface IVariantControl {

		/// <summary>
		/// Gets or sets the context of the control.
		/// </summary>
		ControlContext Context { get; set; }

		/// <summary>
		/// Gets or sets the size of the variant.
		/// </summary>
		VariantSize VariantSize { get; set; }
	}
}
