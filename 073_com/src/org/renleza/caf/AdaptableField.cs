namespace org.renleza.caf
{
	/// <summary>
	/// Annotation that describes how a field is shown and edited: label, list of choices, prefix and
	/// postfix text, value range, digits, table columns, tooltip, file extensions and preference key.
	/// </summary>
	public interface AdaptableField
	{
		string name();
		string[] list();
		string prefix();
		string postfix();
		double min();
		double max();
		int digits();
		string[] columns();
		string tooltip();
		string[] fileexts();
		string prefKey();
	}
}
