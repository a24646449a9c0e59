/*
 * Exposes editor state to COM as a dual interface (metadata XML, style, active tab, language, text
 * direction and navigation pointer), each with a default. Save, OnNavChange and Dirty pass changes
 * to the host view model and keep a dirty flag; OnNavChange and Dirty use host without a null
 * check, so host has to be assigned before they are called.
 */
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Metadata.Editors.UnifiedEditor
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class Bridge
    {
        internal UMEViewModel host { get; set; }
        internal bool isDrity { get; set; }

        public string metadataXML { get; set; } = string.Empty;
        public string metadataStyle { get; set; } = "iso19139";
        public string activeTab { get; set; } = "essential";
        public string lang { get; set; } = "en";
        public string dir { get; set; } = "auto";

        public string navPointer { get; set; } = string.Empty;
        
        string _lastSavedMetadata = string.Empty;
        public async void Save(string xml)
        {
            // Skips the save when there is no host, no XML, or XML identical to the last saved
            // text.
            if (host is null || string.IsNullOrEmpty(xml) || xml == _lastSavedMetadata)
                return;

            host.IsSavingMetadata = true;
            await host.SaveMetadata(xml);
            isDrity = false;
            host.IsSavingMetadata = false;
            _lastSavedMetadata = xml;
        }

        public void OnNavChange(string activeTab, string navPointer)
        {
            // Compared before the field is overwritten, so UpdateActiveTab runs only when the tab
            // actually changes.
            bool diff = !this.activeTab.Equals(activeTab);
            this.activeTab = activeTab;
            this.navPointer = navPointer;
            
            // Any tab name other than "essential" counts as the full editor.
            host.ActiveTab = activeTab == "essential" ? UMEEditingMode.Essential : UMEEditingMode.Full;
            host.NavPointer = navPointer;
            if (diff)
            {
                host.UpdateActiveTab(activeTab);
            }
        }
        public void Dirty()
        {
            isDrity = true;
            host.SetHostDirty();
        }
    }
}
