/// <summary>
/// Possible map series arrangements (layout page arrangement within an area)
/// </summary>
internal enum ArrangementType
{
    /// <summary>
    /// Grid arrangement
    /// </summary>
	Grid,

    /// <summary>
    /// One item per page arrangement
    /// </summary>
	OnePerPage
}
