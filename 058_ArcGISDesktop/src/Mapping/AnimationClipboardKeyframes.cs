using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Encapsulates a collection of keyframes, their durations, the spatial reference, screen graphics 
  /// and the time offset for screen graphics.
  /// This is the data that is copied to/from the clipboard when animations are copies/pasted.
  /// </summary>
  internal class AnimationClipboardKeyframes
  {
    #region Constructor

    /// <summary>
    /// Construct a new instance.
    /// </summary>
    /// <param name="keyList">The keyframes.</param>
    /// <param name="keyDurations">The durations. There should one for each keyframe.</param>
    /// <param name="spatialReference">The Spatial Reference associated with the keyframe camera extent.</param>
    /// <param name="overlayList">The Screen Graphics associated with the keyframes.</param>
    /// <param name="overlayOffset">The time offset for the screen graphics.</param>
    public AnimationClipboardKeyframes(List<AnimationKeyframe> keyList, List<double> keyDurations,
      SpatialReference spatialReference, List<CIMAnimationScreenGraphic> overlayList, double overlayOffset)
    {
      // Null lists are replaced with empty ones so callers can enumerate without null checks;
      // SpatialReference alone may stay null.
      KeyList = (keyList != null) ? keyList : new List<AnimationKeyframe>();
      KeyDurations = (keyDurations != null) ? keyDurations : new List<double>();
      SpatialReference = spatialReference;
      OverlayList = (overlayList != null) ? overlayList : new List<CIMAnimationScreenGraphic>();
      OverlayOffset = overlayOffset;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The keyframes.
    /// </summary>
    public List<AnimationKeyframe> KeyList { get; set; }

    /// <summary>
    /// The durations. There should be one duration for each keyframe.
    /// </summary>
    public List<double> KeyDurations { get; set; }

    /// <summary>
    /// The spatial reference associated with the cameras in teh keyframes.
    /// </summary>
    public SpatialReference SpatialReference { get; set; }

    /// <summary>
    /// The screen graphics.
    /// </summary>
    public List<CIMAnimationScreenGraphic> OverlayList { get; set; }

    /// <summary>
    /// The time offset for the screen graphics.
    /// </summary>
    public double OverlayOffset { get; set; }

    #endregion

    #region Private/public members

    /// <summary>
    /// The clipboard format name for Animation Keyframes.
    /// </summary>
    public static string ClipboardFormatString = "ArcGIS Animation Keyframes";

    /// <summary>
    /// Serialize the collection of keyframes, their durations, the spatial reference, screen graphics and the time offset for screen graphics.
    /// </summary>
    /// <returns></returns>
    public Task<string> Serialize()
    {
      try
      {
        // This runs on the ArcGIS Pro queued task thread, which the CIM and geometry calls here
        // need.
        return QueuedTask.Run(() =>
        {
          List<string> returnList = new List<string>();
          List<string> firstList = new List<string>();

          //Serialize the keyframes.
          foreach (var keyframe in KeyList)
            firstList.Add(AnimCopyHelper.SerializeKeyframes(keyframe.Keyframe));
          // Each keyframe is serialized on its own and the list of strings goes into slot 0. The
          // order of returnList defines slots 0 to 4, which Deserialize reads by index.
          returnList.Add(XmlUtil.SerializeObject(firstList));

          //Serialize the durations
          var durations = new List<string>();
          foreach (var durationValue in KeyDurations)
            durations.Add(durationValue.ToString());
          returnList.Add(XmlUtil.SerializeObject(durations));

          //Serialize the spatial reference.
          returnList.Add((SpatialReference == null) ? string.Empty : SpatialReference.ToXml());

          //Serialize the screen graphics
          returnList.Add(OverlayList.Count == 0 ? string.Empty : XmlUtil.SerializeCartoXObject(OverlayList.ToArray()));

          //Serialize the offset
          returnList.Add(OverlayOffset.ToString());

          //Return as a string.
          return XmlUtil.SerializeObject(returnList);
        });
      }
      catch (Exception) { }
      // This is reached only when scheduling the queued task throws, so the result is then an
      // empty string.
      return Task.FromResult<string>(string.Empty);
    }

    /// <summary>
    /// Deserialize the xml into an instance of <see cref="AnimationClipboardKeyframes"/>
    /// The xml arises from a copy to clipboard operation. The format is the string[] with:
    /// 1. the keyframes.
    /// 2. the durations
    /// 3. the spatial reference.
    /// 4. the screen graphics.
    /// 5. the screen graphic offset.
    /// </summary>
    /// <param name="vm"></param>
    /// <param name="xml">Xml containing the copied keyframes, durations, SR, screen graphics and screen graphics offset.</param>
    public static Task<AnimationClipboardKeyframes> Deserialize(AnimationViewModel vm, string xml)
    {
      return QueuedTask.Run(() =>
      {
        List<AnimationKeyframe> keyList = new List<AnimationKeyframe>();
        var keyDurations = new List<double>();
        SpatialReference spatialRef = null;
        var overlayGraphics = new List<CIMAnimationScreenGraphic>();
        double overlayOffset = 0;

        // An exception stops parsing at that point, and whatever was gathered so far is still
        // returned.
        try
        {
          var assetList = XmlUtil.DeserializeXMLEx<string[]>(xml, false);
          // An unreadable outer array yields a null result rather than an empty instance.
          if (assetList == null)
            return null;

          // Keyframes need the view model to wrap them. Without it they are skipped, but the
          // remaining slots are still read.
          if (assetList.Count() > 0 && vm != null)
          {
            string[] keyXmlList = XmlUtil.DeserializeXMLEx<string[]>(assetList[0], false);

            if ((keyXmlList != null) && (keyXmlList.Count() > 0))
            {
              foreach (var keyframeXML in keyXmlList)
              {
                var newKeyframe = XmlUtil.DeserializeXMLEx<CIMViewKeyframe>(keyframeXML, false);
                if (newKeyframe != null)
                {
                  var deserializedKeyframe = vm.WrapKeyframe(newKeyframe);
                  //Make a copy of the keyframe in case there are some nested ElementAnalysis which cannot be shared.
                  deserializedKeyframe = AnimCopyHelper.CopyAnimationKeyframe(deserializedKeyframe, (k) => vm.WrapKeyframe(k), () => vm.ResetHasAnalyses());
                  keyList.Add(deserializedKeyframe);
                }
              }
            }
          }

          //Deserialize the durations
          if (assetList.Count() > 1)
          {
            // Each slot is read only if the array is long enough, so a shorter array still yields
            // its leading fields.
            string[] durations = XmlUtil.DeserializeXMLEx<string[]>(assetList[1], false);

            if ((durations != null) && (durations.Count() > 0))
            {
              foreach (var duration in durations)
              {
                var newValue = 0.0;
                // Entries that fail to parse are dropped, so this list can end up shorter than the
                // number of keyframes.
                if (double.TryParse(duration, out newValue))
                  keyDurations.Add(newValue);
              }
            }
          }

          //Deserialize the spatial reference
          if ((assetList.Count() > 2) && !string.IsNullOrWhiteSpace(assetList[2]))
            spatialRef = SpatialReferenceBuilder.FromXml(assetList[2]);

          //Deserialize the screen graphics
          if ((assetList.Count() > 3) && !string.IsNullOrWhiteSpace(assetList[3]))
            overlayGraphics.AddRange(XmlUtil.DeserializeCIMArray<CIMAnimationScreenGraphic>(assetList[3]));

          //Deserialize the screen graphics offset.
          if ((assetList.Count() > 4) && !string.IsNullOrWhiteSpace(assetList[4]))
            double.TryParse(assetList[4], out overlayOffset);
        }
        catch (Exception) { }

        // Apart from the null case above, an instance is always returned, possibly with every list
        // empty.
        return new AnimationClipboardKeyframes(keyList, keyDurations, spatialRef, overlayGraphics, overlayOffset);
      });
    }
    #endregion
  }
}
