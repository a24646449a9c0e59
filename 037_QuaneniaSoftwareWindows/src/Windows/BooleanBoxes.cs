namespace QuaneniaSoftware.Windows
{
	/// <summary>Boxed boolean values, shared so that property defaults and values don't box each time.</summary>
	public static class BooleanBoxes
	{
		/// <summary>The boxed <see langword="false"/>.</summary>
		public static readonly object FalseBox = false;

		/// <summary>The boxed <see langword="true"/>.</summary>
		public static readonly object TrueBox = true;

		/// <summary>Returns the shared box of the value.</summary>
		public static object Box(bool value) => value ? TrueBox : FalseBox;
	}
}
