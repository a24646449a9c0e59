/*
 * Names the viewer's keyboard actions, whose numbers reach native code through IViewerService's
 * key layout calls and EnableInputKeysAction.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum InputKeyAction
{
	/// <summary>
	/// Members count up from 0 in declaration order, so inserting one shifts every later value that
	/// native code matches on.
	/// </summary>
	PanLeft,
	PanRight,
	PanUp,
	PanDown,
	ZoomIn,
	ZoomOut,
	RotateLeft,
	RotateRight,
	PrevNavigationPos,
	NextNavigationPos,
	FullExtent,
	OneScreenUp,
	OneScreenDown,
	OneScreenLeft,
	OneScreenRight,
	TiltUp,
	TiltDown,
	TranslateUp,
	TranslateDown,
	TranslateVertically,
	PanToolModifier,
	SuperPanToolModifier,
	ZoomInRectangleModifier,
	ZoomOutModifier,
	ZoomContinuousModifier,
	RotateToolModifier,
	LookToolModifier,
	RoamModeModifier,
	CancelDrawing,
	FullRefresh,
	MapView,
	GlobeView,
	SceneView,
	OrientNorth,
	PivotDown,
	ToggleSelectContains,
	LayoutOverrideActiveElementInput,
	ForceRefresh,
	PivotDownAndOrientNorth,
	IncreaseEyeSeparationX,
	DecreaseEyeSeparationX,
	IncreaseEyeSeparationY,
	DecreaseEyeSeparationY,
	SketchMoveToCursorZ,
	SketchMoveCursorToZ,
	SketchToggleAuxiliaryAnchor,
	SketchOverrideSnapping,
	SketchFinish,
	StereoLookAtMapCenter,
	StereoXParallaxAdjustment,
	StereoCursorZAdjustment,
	StereoSnapCursorToGround,
	StereoToggleFixedCursorMode,
	StereoToggleAllFeatureDisplay,
	StereoToggleCursorGroundSnap,
	StereoResetParallax,
	StereoOverrideFixedCursorMode,
	ToggleStatsOverlay,
	SelectPan,
	SelectZoom,
	/// <summary>
	/// Last member in the positional run, at 60; the wheel action after it takes 61, while
	/// EditorDelete stands apart at 603.
	/// </summary>
	PanWithZoomEnvKeyFallback,
	/// <summary>The wheel taken as a key action (appended: the presentation pane turns it off while presenting).</summary>
	KeyMouseWheel
	// The editor's delete key, which the timeline views turn off.
	, EditorDelete = 603
}
