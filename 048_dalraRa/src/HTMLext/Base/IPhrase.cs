namespace HTMLext.Base; // Слово, просто байтики

/// <summary>
/// Byte content built from chunks or a file.
/// </summary>
public interface IPhrase
{
	bool Form(string fileName);
	IPhrase AddChunk(byte[] chunk);

	byte[] GetData();
}
