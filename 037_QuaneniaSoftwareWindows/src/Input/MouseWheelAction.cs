namespace QuaneniaSoftware.Windows.Input {
	
	/// <summary>
	/// Specifies the action the mouse wheel should perform.
	/// </summary>
	public enum MouseWheelAction {

		/// <summary>No mouse wheel action.</summary>
		None = 0,

		/// <summary>The positive mouse wheel delta.</summary>
		PositiveDelta = 1,

		/// <summary>The negative mouse wheel delta.</summary>
		NegativeDelta = 2,
		
		/// <summary>Any mouse wheel delta.</summary>
		AnyDelta = 3
	}
}
