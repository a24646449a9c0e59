/*
 * Exposes two read-only help settings: a web help URL and a start page.
 */
namespace ArcGIS.Desktop.Internal.Framework.Contracts
{
	public interface IConfigurationHelp
	{
		string WebHelpURL { get; }

		string HelpStartPage { get; }
	}
}
