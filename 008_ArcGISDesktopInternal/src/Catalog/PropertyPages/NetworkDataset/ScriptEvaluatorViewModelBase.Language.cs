namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public abstract partial class ScriptEvaluatorViewModelBase
	{
		/// <summary>
		/// The script's language under its serialized name.
		/// </summary>
		public string Language => ScriptEvaluatorBase.ScriptingLanguageTypeToSerializeName(LanguageType);
	}
}
