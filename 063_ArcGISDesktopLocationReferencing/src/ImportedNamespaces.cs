// Namespaces that files of this part import (first-commit using lines) but from which no file of the build uses a
// type: each is declared here, empty, so that those using lines compile (an empty namespace is not written into the
// assembly). To be dropped when a part that owns a namespace declares a type in it.
// The network and redline map property pages import the LRS data namespace and take nothing from it.
namespace ArcGIS.Desktop.Internal.LocationReferencing.Data { }
// The event map property page imports the backstage properties namespace and takes nothing from it.
namespace ArcGIS.Desktop.Internal.LocationReferencing.BackstageProps { }
