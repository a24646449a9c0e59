/*
 * Plain result holders: a success flag with a message, and a changes-made flag.
 */
namespace ArcGIS.Desktop.Drone2Map.Base.Model {
    internal class GenericD2MResponse {
        public virtual bool Success { get; set; }
        public virtual string Message { get; set; }
    }

    internal class ValidationResponse {
        public bool ChangesMade { get; set; }
    }
}
