// The attribute rules' view models import these namespaces (first-commit using lines) and take nothing from them; declared
// empty so that those using lines compile.
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.CustomComponents { }

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  // The polygon sliver rule imports the static members of this class (a first-commit using static line) and takes none;
  // no file holds the class, so it stands here empty for that line to compile.
  internal static class ReviewerAttributeRulesViewModel { }
}

// The feature on feature rule imports this namespace (a first-commit using line) and takes nothing from it; declared empty
// so that the line compiles.
namespace ArcGIS.Desktop.Internal.Reviewer.Common { }

// The valency rule view's markup declares this namespace (its expression builder views, of an assembly no part builds) and
// places nothing of it; the using line generated from that declaration needs it to stand, so it is declared empty here.
namespace ArcGIS.Core.Hosting.Core.ExpressionBuilder.View { }
