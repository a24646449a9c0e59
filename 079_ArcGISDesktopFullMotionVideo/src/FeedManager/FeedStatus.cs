/*
 * The three states a feed can be in: active, inactive or refreshing.
 */
namespace ArcGIS.Desktop.FullMotionVideo.FeedManager
{
  internal enum FeedStatus
  {
    Active,
    Inactive,
    Refreshing
  }
}
