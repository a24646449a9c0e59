/*
 * Internal contract holding two settable strings, Source and DamlID.
 */
namespace ArcGIS.Desktop.Internal.Framework.Controls
{
	internal interface IEuei
  {
	  string Source { get; set; }

	  string DamlID { get; set; }
  }
}
