/*
 * Boolean flags looked up by name; Set enables unless false is passed.
 */
namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
    internal interface IFlagManager
    {
		bool IsEnabled(string flagName);

		void Set(string flagName, bool enable = true);
    }
}
