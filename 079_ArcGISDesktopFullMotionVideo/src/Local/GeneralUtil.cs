namespace ArcGIS.Desktop.FullMotionVideo.Local
{
	/// <summary>
	/// Shared helpers of the part; only the members its callers use.
	/// </summary>
	internal static class GeneralUtil
	{
		/// <summary>
		/// A metadata value whose text is a number that is not finite (NaN, infinity: a field the
		/// stream marks out of range) has no valid value to show.
		/// </summary>
		internal static bool IsMISBMetadataValueInvalid(string value)
		{
			return double.TryParse(value, out double number) && !double.IsFinite(number);
		}
	}
}
