// The namespace that views import (xmlns behaviour) without using anything in it yet; the empty
// class only makes the namespace exist.
namespace ArcGIS.Desktop.Framework.ViewerBehaviours
{
  internal static class ViewerBehaviours
  {
  }
}
