namespace HTMLext.Base; // Словарь

/// <summary>
/// Resource cache keyed by name; Save writes the entries to a directory.
/// </summary>
public interface ISourceBytes // кэш ресурсов: можно передать данные, можно запросить 
{
	void Add(string name, byte[] data);
	byte[] GetBytes(string name);
	void Save(string dir);
}
