extern alias comlib;

// The list of ints with its list base and collection helpers, the vectors and the bounding box
// are com's (073): moved down there, they are reached here under the names this part's callers use.
global using comlib::com.esri.collections;
global using Vector3Df = comlib::com.esri.math.Vector3Df;
global using Vector3D = comlib::com.esri.math.Vector3D;
global using C3DBoundingBox = comlib::com.esri.lib3d.C3DBoundingBox;
global using CollectionsExtension = comlib::CollectionsExtension;
global using static comlib::CollectionsExtension;
