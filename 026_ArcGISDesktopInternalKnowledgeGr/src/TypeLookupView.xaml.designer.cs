namespace ArcGIS.Desktop.Internal.KnowledgeGraph {
    
    
    internal partial class TypeLookupView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow {
        
        public TypeLookupView() {
            this.InitializeComponent();
        }
    }
}
