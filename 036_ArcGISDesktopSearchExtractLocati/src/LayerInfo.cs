/*
 * Holds a layer's URI and name, set only by the constructor and read-only outside the class, with
 * a ToString that shows both.
 */
namespace ArcGIS.Desktop.Search.ExtractLocations {
    internal class LayerInfo {
        public string URI { get; private set; }
        public string Name { get; private set; }
        public LayerInfo(string uri, string name) {
            this.URI = uri;
            this.Name = name;
        }
        public override string ToString() {
            return base.ToString() + ": URI: " + this.URI + "   Name:" + this.Name;
        }
    }
}
