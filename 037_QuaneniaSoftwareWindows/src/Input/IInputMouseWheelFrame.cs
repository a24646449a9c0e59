namespace QuaneniaSoftware.Windows.Input
{
	/// <summary>One frame of mouse wheel input.</summary>
	public interface IInputMouseWheelFrame
	{
		/// <summary>Gets the wheel delta.</summary>
		int Delta { get; }

		/// <summary>Gets or sets whether the input was handled.</summary>
		bool Handled { get; set; }
	}
}
