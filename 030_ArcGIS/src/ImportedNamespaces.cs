// The namespaces that the image viewer's contents files import (first-commit using lines) but from which they use no
// type: each is declared here, empty, so that those using lines compile (an empty namespace is not written into the
// assembly). To be dropped when the part that owns a namespace declares a type in it.
namespace ArcGIS.Desktop.Internal.Core.Utility { }
namespace ArcGIS.Desktop.Mapping.Extensions { }
namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX.Inspector { }
namespace ArcGIS.Desktop.NationalImagery.ImageUX.Inspector { }
namespace ArcGIS.Desktop.Internal.NationalImagery.Extensions.CommandOptions { }
namespace ArcGIS.Desktop.NationalImagery.Extensions { }
