/*
 * Supplies the sidebar label for an editor page two ways: through a standalone ISidebarLabel class
 * and through the page's own override, which forwards to that class's static property so both
 * report the same resource string.
 */
using System.Windows;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    internal class EntityAttributeInfoSidebarLabel : ISidebarLabel
    {
        /// <summary>
        /// The explicit interface member delegates to the static property, so callers can read the
        /// label with or without an instance.
        /// </summary>
        string ISidebarLabel.SidebarLabel
        {
            get { return SidebarLabel; }
        }

        public static string SidebarLabel
        {
            get { return Desktop.Internal.Metadata.Properties.Resources.CFG_LBL_ENTITYATTRIBUTEINFO; }
        }
    }

    /// <summary>
    /// Interaction logic for EntityAttributeInfo.xaml
    /// </summary>
    internal partial class EntityAttributeInfo : EditorPage
    {
        public EntityAttributeInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The sidebar label text.
        /// </summary>
        public override string SidebarLabel
        {
            get { return EntityAttributeInfoSidebarLabel.SidebarLabel; }
        }
    }
}
