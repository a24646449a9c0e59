/*
 * Code-behind for an editor page that only loads its XAML-defined content in the constructor and
 * adds nothing else.
 */
using System.Windows.Controls;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    /// <summary>
    /// Interaction logic for EntityAttributeEnumDomValues.xaml
    /// </summary>
    internal partial class EntityAttributeEnumDomValues : EditorPage
    {
        public EntityAttributeEnumDomValues()
        {
            InitializeComponent();
        }
    }
}
