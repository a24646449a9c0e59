// VideoGeoreferenceDockPane.xaml maps the prefix editControls to ArcGIS.Desktop.Editing.Controls of the editing part and
// uses no tag of it; its generated code names the namespace in a using line, and no part holds a type there, so it is
// declared here empty.
namespace ArcGIS.Desktop.Editing.Controls { }
