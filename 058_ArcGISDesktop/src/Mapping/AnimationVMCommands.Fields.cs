/*
 * Holds only fields of the commands class: the tick conversion, the import flag and one ICommand
 * field per command; each command field starts null, and nothing here assigns it.
 */
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The commands that the keyframe-edit and overlay pieces make on first use, and the import's state.</summary>
  internal partial class AnimationVMCommands : PropertyChangedBase
  {
    /// <summary>For example, 2.5 seconds is 25,000,000 ticks.</summary>
    const double _ticksPerSecond = System.TimeSpan.TicksPerSecond;

    /// <summary>Bookmarks are being made into keyframes; the keyframe edits wait until it ends.</summary>
    private bool _importingKeyFrame;

    /// <summary>
    /// One update command per part of the selected keyframes: camera, range, time, layers,
    /// surfaces, analyses and weather, the same groups the keyframe parameters fall into.
    /// </summary>
    private ICommand _updateSelectedKeyframesCameraCmd;
    private ICommand _updateSelectedKeyframesRangeCmd;
    private ICommand _updateSelectedKeyframesTimeCmd;
    private ICommand _updateSelectedKeyframesLayersCmd;
    private ICommand _updateSelectedKeyframesSurfacesCmd;
    private ICommand _updateSelectedKeyframesAnalysesCmd;
    private ICommand _updateSelectedKeyframesWeatherCmd;
    private ICommand _refreshSelectedThumbnailsCmd;
    /// <summary>
    /// Commands on the screen overlays: adding, deleting, ungrouping, stepping through, editing and
    /// showing them.
    /// </summary>
    private ICommand _addScreenOverlayGraphicCmd;
    private ICommand _deleteScreenOverlayGraphicCmd;
    private ICommand _deleteSelectedScreenOverlayGraphicCmd;
    private ICommand _ungroupScreenOverlayGraphicCmd;
    private ICommand _nextScreenOverlayGraphicCmd;
    private ICommand _nextVisibleScreenOverlayGraphicCmd;
    private ICommand _updateOverlayTextCmd;
    private ICommand _showOverlayPropertiesCmd;
    private ICommand _duplicateOverlayCmd;
    private ICommand _overlaySymbolBackCmd;
    private ICommand _zoomToOverlayCmd;
    private ICommand _screenOverlaySelectImageCmd;
    private ICommand _screenOverlayEditTextCmd;
    private ICommand _screenOverlayCustomPositionCmd;
    private ICommand _screenOverlayApplyShapeCmd;
    /// <summary>
    /// Commands for the move handle: showing it, stepping to the previous or next one, keeping it
    /// in view and showing rotation.
    /// </summary>
    private ICommand _showMoveHandleCmd;
    private ICommand _previousMoveHandleCmd;
    private ICommand _nextMoveHandleCmd;
    private ICommand _moveHandleStaysInViewCmd;
    private ICommand _showMoveRotationCmd;
  }
}
