/*
 * Read-only automation values of a viewer control: two integers and a string.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  internal interface IViwerControlAutomationData
  {
    int AutomationDraw { get; }
    int AutomationSelect { get; }
    string AutomationCamera { get; }
  }
}
