namespace QuaneniaSoftware.Windows.Interop;

/// <summary>
/// Defines the standard DWMWA_* attribute values.
/// </summary>
/// <remarks>
/// For matching specs, example: IsDwmTransitionsDisabled is supported as a DWORD value
/// containing values of either TRUE or FALSE.  The DWORD value 1 corresponds to the
/// TRUE value, and the value 0 corresponds to a FALSE.
/// Reference: https://msdn.microsoft.com/en-us/library/windows/desktop/dwmapi/ne-dwmapi-dwmwindowattribute
/// </remarks>
internal static class DWMWA_VALUE
{
	/// <summary>
	/// Represents the FALSE value.
	/// </summary>
	public const uint FALSE = 0;

	/// <summary>
	/// Represents the TRUE value.
	/// </summary>
	public const uint TRUE = 1;

	/// <summary>
	/// Converts a boolean to a DWMWA uint value.
	/// </summary>
	/// <param name="value">The boolean value.</param>
	/// <returns>A uint value for a DWMWA_ attribute.</returns>
	public static uint FromBoolean(bool value) => value ? DWMWA_VALUE.TRUE : DWMWA_VALUE.FALSE;
}
