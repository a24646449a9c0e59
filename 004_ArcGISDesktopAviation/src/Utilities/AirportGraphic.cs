/*
 * Holds the record for one drawn map graphic: its disposable handle, an identifier string, its
 * geometry, an optional tag, and a visibility flag that starts as true.
 */
using System;
using Geometry = ArcGIS.Core.Geometry;


namespace ArcGIS.Desktop.Aviation.Utilities
{
    class AirportGraphic
    {
        public AirportGraphic(IDisposable disposable, string guid, Geometry.Geometry geometry, string tag = "")
        {
            Disposable = disposable;
            GUID = guid;
            Geometry = geometry;
            Tag = tag;
            Visible = true;
        }

        public IDisposable Disposable { get; set; }
        public string GUID { get; set; }
        public Geometry.Geometry Geometry { get; set; }
        public bool Visible { get; set; }
        public string Tag { get; set; }
    }
}
