/*
 * Framework application whose constructor runs pre-initialization, then initialization, in that
 * order.
 */
using ArcGIS.Desktop.Framework;

namespace ElraVo
{
  class ProApp : FrameworkApplication
  {
    public ProApp()
    {
      PreInitialize();
      Initialize();
    }
  }
}
