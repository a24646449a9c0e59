using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.Resources
{
    /// <summary>
    /// Interaction logic for Drone2MapResourceDictionary.xaml
    /// </summary>
    public partial class Drone2MapResourceDictionary : ResourceDictionary
    {
    }
}
