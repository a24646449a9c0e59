/*
 * Contract for returning an array of synonyms for a single given word.
 */
namespace ArcGIS.Desktop.Framework
{
	internal interface SynonymEngine
	{
		string[] getSynonyms(string word);
	}
}
