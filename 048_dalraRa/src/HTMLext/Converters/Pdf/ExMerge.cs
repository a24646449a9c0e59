namespace HTMLext.Converters.Pdf;

/// <summary>
/// A block of merged cells, from its first to its last row and column, both included.
/// </summary>
public class ExMerge
{
	public int rowBeg;
	public int rowEnd;
	public int colBeg;
	public int colEnd;

	public bool Includes(int row, int col)
	{
		return row >= rowBeg && row <= rowEnd && col >= colBeg && col <= colEnd;
	}
}
