/*
 * Groups a scripting language, its return-statement code and a code block into one immutable
 * record compared by value.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

internal readonly record struct ScriptCodeInfo(ScriptingLanguageType languageType, string returnStatementCode,
	string codeBlock);
