// A namespace that QueryFilterControlView.xaml maps (behaviors) and no part fills with a type: declared here, empty, so
// that the markup's generated using line compiles (an empty namespace is not written into the assembly). To be dropped
// when the framework declares a type in it.
namespace ArcGIS.Desktop.Framework.Behaviors { }
