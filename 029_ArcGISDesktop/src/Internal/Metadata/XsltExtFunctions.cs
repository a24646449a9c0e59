namespace ArcGIS.Desktop.Internal.Metadata
{
	/// <summary>
	/// The extension object that metadata transforms are given under the metadata namespaces
	/// (http://www.esri.com/metadata/ and http://www.esri.com/metadata/res/). No caller in the
	/// program calls a member of it; resource elements of the res namespace are replaced after the
	/// transform (SharingUtilities.SubstituteXsltResourceStrings).
	/// </summary>
	public class XsltExtFunctions
	{
	}
}
