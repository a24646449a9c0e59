/*
 * Command handlers for the animation editor's screen overlay graphics, their move handles, and the
 * import of bookmarks as keyframes. Each ICommand property lazily builds one RelayCommand on first
 * access and caches it in a backing field; the command forwards its parameter to a public method
 * and usually a matching Can method. Most methods read and change state shared through
 * _vm.EditPaneProps: the ScreenOverlayGraphics collection, the selected and last-selected graphic,
 * the graphic shown in symbol properties, and the inline editing flags. ConvertFromBookmarks
 * inserts camera keyframes into _vm.Keyframes and shifts the later keyframes and overlays. It uses
 * _importingKeyFrame to turn away a second import while one is still awaiting, and it swaps
 * _vm.AppendCameraTransition for the length of the import.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Mapping
{
    internal partial class AnimationVMCommands : PropertyChangedBase
    {
        /// <summary>
        /// Removes a graphic from the selected overlay graphics' collection.
        /// </summary>
        public void DeleteScreenOverlayGraphic(ScreenOverlayGraphic graphic, bool reselect = false)
        {
            if (graphic == null)
                return;

            // The index is read before removal so that, after Remove, the same index points at the
            // graphic that followed the deleted one. For example, deleting B from [A,B,C] leaves
            // [A,C], and reselect picks C. Deleting C, or a graphic not in the collection (index
            // -1), falls back to the first graphic. An empty collection leaves nothing selected.
            int idx = _vm.EditPaneProps.ScreenOverlayGraphics.IndexOf(graphic);
            _vm.EditPaneProps.ScreenOverlayGraphics.Remove(graphic);
            // The last-selected marker is cleared whether or not reselect is requested.
            _vm.EditPaneProps.LastSelectedScreenOverlayGraphic = null;
            if (reselect)
            {
                if (idx > -1 && _vm.EditPaneProps.ScreenOverlayGraphics.Count > idx)
                    _vm.EditPaneProps.SelectedScreenOverlayGraphic = _vm.EditPaneProps.ScreenOverlayGraphics[idx];
                else if (_vm.EditPaneProps.ScreenOverlayGraphics.Count > 0)
                    _vm.EditPaneProps.SelectedScreenOverlayGraphic = _vm.EditPaneProps.ScreenOverlayGraphics[0];
            }
        }


        /// <summary>
        /// Ungroups the selected screen overlay graphic group.
        /// </summary>
        public ICommand UngroupScreenOverlayGraphicCmd
        {
            get
            {
                if (_ungroupScreenOverlayGraphicCmd == null)
                {
                    // The `as` cast passes null when the parameter isn't a
                    // ScreenOverlayGraphicGroup, and UngroupScreenOverlayGraphic then returns at
                    // once; the command is always enabled.
                    _ungroupScreenOverlayGraphicCmd = new RelayCommand(graphic => UngroupScreenOverlayGraphic(graphic as ScreenOverlayGraphicGroup),
                                                                       () => { return true; }, true, true);
                }
                return _ungroupScreenOverlayGraphicCmd;
            }
        }

        /// <summary>
        /// Ungroups the selected screen overlay graphic group.
        /// </summary>
        public void UngroupScreenOverlayGraphic(ScreenOverlayGraphicGroup group, bool reselect = false)
        {
            if (group?.Children == null)
                return;

            // The group's own index is the insertion point for every child.
            int idx = _vm.EditPaneProps.ScreenOverlayGraphics.IndexOf(group);
            // Children are copied first because the group's list is cleared before they are moved
            // into the top-level collection.
            List<ScreenOverlayGraphic> children = new List<ScreenOverlayGraphic>(group.Children);
            group.Children.Clear();
            // Each child is inserted at the same index, so the children end up in reverse order
            // ahead of the group, and the now-empty group stays in the collection. Example: [X,
            // G(c1,c2), Y] becomes [X, c2, c1, G, Y]. The reselect argument is not read.
            foreach (ScreenOverlayGraphic child in children)
            {
                _vm.EditPaneProps.ScreenOverlayGraphics.Insert(idx, child);
            }
            _vm.EditPaneProps.UpdateSelectedScreenOverlayProperties();
        }


        /// <summary>
        /// Gets a command that selects the next overlay graphic in the selected overlay graphics' collection.
        /// </summary>
        public ICommand NextScreenOverlayGraphicCmd
        {
            get
            {
                if (_nextScreenOverlayGraphicCmd == null)
                {
                    _nextScreenOverlayGraphicCmd = new RelayCommand(() => NextScreenOverlayGraphic(),
                                                                    () => {
                                                                        // Mirrors the early return in
                                                                        // NextScreenOverlayGraphic: enabled with two or more
                                                                        // graphics, or with a single graphic that is not yet
                                                                        // selected.
                                                                        return _vm.EditPaneProps.ScreenOverlayGraphics.Count > 1 ||
                                                                              (_vm.EditPaneProps.ScreenOverlayGraphics.Count == 1 && _vm.EditPaneProps.SelectedScreenOverlayGraphic == null); }, 
                                                                    true, true);
                }
                return _nextScreenOverlayGraphicCmd;
            }
        }

        /// <summary>
        /// Gets a command that selects the next visible overlay graphic in the selected overlay graphics' collection.
        /// </summary>
        public ICommand NextVisibleScreenOverlayGraphicCmd
        {
            get
            {
                if (_nextVisibleScreenOverlayGraphicCmd == null)
                {
                    // Same traversal as the Next command, restricted to graphics whose
                    // IsDisplaying is true.
                    _nextVisibleScreenOverlayGraphicCmd = new RelayCommand(() => NextScreenOverlayGraphic(true),
                                                                           () => { return CanNextVisibleScreenOverlayGraphic(); },
                                                                           true, true);
                }
                return _nextVisibleScreenOverlayGraphicCmd;
            }
        }

        /// <summary>
        /// Sets the currently selected overlay graphic to the next graphic in the selected overlay graphics' collection.
        /// </summary>
        public void NextScreenOverlayGraphic(bool nextVisible = false)
        {
            // Nothing to move to when the list is empty or its only graphic is already selected.
            if (_vm.EditPaneProps.ScreenOverlayGraphics.Count < 1 ||
               (_vm.EditPaneProps.ScreenOverlayGraphics.Count == 1 && _vm.EditPaneProps.SelectedScreenOverlayGraphic != null))
                return;

            _vm.EditPaneProps.LastSelectedScreenOverlayGraphic = null;
            // With no selection this is -1, so both branches below select the first eligible
            // graphic.
            int idx = _vm.EditPaneProps.ScreenOverlayGraphics.IndexOf(_vm.EditPaneProps.SelectedScreenOverlayGraphic);
            if (nextVisible)
            {
                int count = _vm.EditPaneProps.ScreenOverlayGraphics.Count;
                ScreenOverlayGraphic firstGraphic = null;
                // Finds the first displaying graphic after the current one, or wraps to the
                // earliest displaying graphic before it. firstGraphic keeps the first match seen
                // and is overwritten by the first match past idx, where the loop stops. Example:
                // [A shown, B, C selected, D hidden, E shown] selects E; if E were hidden it would
                // select A.
                for (int i = 0; i < count; i++)
                {
                    if (i == idx)
                        continue;
                    if (_vm.EditPaneProps.ScreenOverlayGraphics[i].IsDisplaying)
                    {
                        if (firstGraphic == null || i > idx)
                            firstGraphic = _vm.EditPaneProps.ScreenOverlayGraphics[i];
                        if (i > idx)
                            break;
                    }
                }
                // If no other graphic is displaying, the selection stays unchanged, although the
                // last-selected marker has already been cleared.
                if (firstGraphic != null)
                {
                    _vm.EditPaneProps.SelectedScreenOverlayGraphic = firstGraphic;
                    return;
                }
            }
            else
            {
                // Plain cycling with wraparound: from the last graphic of [A,B,C] (idx 2) the test
                // 3 > 3 fails and A is selected.
                if (idx > -1 && _vm.EditPaneProps.ScreenOverlayGraphics.Count > idx + 1)
                {
                    _vm.EditPaneProps.SelectedScreenOverlayGraphic = _vm.EditPaneProps.ScreenOverlayGraphics[idx + 1];
                    return;
                }
                _vm.EditPaneProps.SelectedScreenOverlayGraphic = _vm.EditPaneProps.ScreenOverlayGraphics[0];
            }
        }

        /// <summary>
        /// Enabled when some displaying graphic other than the selected one exists, which is
        /// exactly when the visible branch of NextScreenOverlayGraphic finds a target.
        /// </summary>
        public bool CanNextVisibleScreenOverlayGraphic()
        {
            if (_vm.EditPaneProps.ScreenOverlayGraphics.Count < 1)
                return false;

            bool hasNextVisible = false;
            foreach (var scGraphic in _vm.EditPaneProps.ScreenOverlayGraphics)
            {
                if (scGraphic.IsDisplaying && scGraphic != _vm.EditPaneProps.SelectedScreenOverlayGraphic)
                {
                    hasNextVisible = true;
                    break;
                }
            }
            return hasNextVisible;
        }

        /// <summary>
        /// Gets a command to edit the text property of selected text overlay graphics.
        /// </summary>
        public ICommand UpdateOverlayTextCmd
        {
            get
            {
                if (_updateOverlayTextCmd == null)
                {
                    _updateOverlayTextCmd = new RelayCommand(overlay => UpdateOverlayText(overlay as ScreenOverlayGraphic), 
                                                             overlay => { return CanUpdateOverlayText(overlay as ScreenOverlayGraphic); }, 
                                                             true, true);
                }
                return _updateOverlayTextCmd;
            }
        }

        /// <summary>
        /// Disabled only while the edit pane is editing text inline for this same selected overlay;
        /// a null overlay and every other case leave the command enabled.
        /// </summary>
        public bool CanUpdateOverlayText(ScreenOverlayGraphic overlay)
        {
            if (_vm.EditPaneProps.IsEditing && _vm.EditPaneProps.IsOverlayEditingText && 
                overlay != null && _vm.EditPaneProps.SelectedScreenOverlayGraphic == overlay && overlay.IsEditingTextInline)
                return false;

            return true;
        }

        /// <summary>
        /// Makes text editing exclusive: every other top-level graphic has IsEditingText cleared,
        /// and then the target's flag is toggled. With a null overlay every flag is simply cleared.
        /// Children inside groups are not visited by the loop.
        /// </summary>
        public void UpdateOverlayText(ScreenOverlayGraphic overlay)
        {
            foreach (ScreenOverlayGraphic scGraphic in _vm.EditPaneProps.ScreenOverlayGraphics)
            {
                if (scGraphic != overlay)
                    scGraphic.IsEditingText = false;
            }
            if (overlay != null)
                overlay.IsEditingText = !overlay.IsEditingText;
        }

        /// <summary>
        /// Gets a command to edit/show the properties of selected overlay graphics. 
        /// </summary>
        public ICommand ShowOverlayPropertiesCmd
        {
            get
            {
                if (_showOverlayPropertiesCmd == null)
                {
                    _showOverlayPropertiesCmd = new RelayCommand(overlay => ShowOverlayProperties(overlay as ScreenOverlayGraphic), 
                                                                 overlay => { return CanShowOverlayProperties(overlay as ScreenOverlayGraphic); }, 
                                                                 true, true);
                }
                return _showOverlayPropertiesCmd;
            }
        }

        /// <summary>
        /// Selects the overlay and puts it in the symbol properties view; OverlaySymbolBack sets
        /// that view's graphic back to null.
        /// </summary>
        public void ShowOverlayProperties(ScreenOverlayGraphic overlay)
        {
            if (!CanShowOverlayProperties(overlay))
                return;

            _vm.EditPaneProps.SelectedScreenOverlayGraphic = overlay;
            _vm.EditPaneProps.ScreenOverlaySymbolGraphic = overlay;
        }

        /// <summary>
        /// Groups and overlays without a CIM graphic are rejected. Only text, polygon and point
        /// graphics qualify, so other graphic types, such as line graphics, return false.
        /// </summary>
        public bool CanShowOverlayProperties(ScreenOverlayGraphic overlay)
        {
            CIMGraphic graphic = overlay?.Graphic;
            if (graphic == null || overlay.IsGroup)
                return false;
            bool canShow = graphic is CIMTextGraphicBase || graphic is CIMPolygonGraphic || graphic is CIMPointGraphic;
            return canShow;
        }

        /// <summary>
        /// Gets a command to create a duplicate of the selected overlay graphics and place it on top of the original one.
        /// </summary>
        public ICommand DuplicateOverlayCmd
        {
            get
            {
                if (_duplicateOverlayCmd == null)
                {
                    _duplicateOverlayCmd = new RelayCommand(overlay => DuplicateOverlay(overlay as ScreenOverlayGraphic), 
                                                            overlay => { return CanDuplicateOverlay(overlay as ScreenOverlayGraphic); }, 
                                                            true, true);
                }
                return _duplicateOverlayCmd;
            }
        }

        /// <summary>
        /// The copy is made by ScreenOverlayHelpers relative to the pane's ZeroPoint. It is wrapped
        /// with the same alias-change callback used for other overlays, keeps the original's
        /// display state, and is inserted at index 0 rather than beside the original.
        /// </summary>
        public void DuplicateOverlay(ScreenOverlayGraphic overlay)
        {
            if (!CanDuplicateOverlay(overlay))
                return;
            
            var screenGraphic = ScreenOverlayHelpers.CopyScreenGraphics(new[] { overlay.ScreenGraphic }, _vm.EditPaneProps.ZeroPoint)[0];
            ScreenOverlayGraphic newOverlay = ScreenOverlayHelpers.CreateScreenOverlay(screenGraphic, g => _vm.EditPaneProps.ScreenOverlayGraphicAliasChanged(g));
            newOverlay.IsDisplaying = overlay.IsDisplaying;
            _vm.EditPaneProps.ScreenOverlayGraphics.Insert(0, newOverlay);
        }

        public bool CanDuplicateOverlay(ScreenOverlayGraphic overlay)
        {
            return overlay?.Graphic != null;
        }

        /// <summary>
        /// Gets a command that clears the overlay graphic shown in the symbol properties.
        /// </summary>
        public ICommand OverlaySymbolBackCmd
        {
            get
            {
                if (_overlaySymbolBackCmd == null)
                {
                    _overlaySymbolBackCmd = new RelayCommand(() => OverlaySymbolBack(),
                                                            () => { return true; },
                                                            true, true);
                }
                return _overlaySymbolBackCmd;
            }
        }

        public void OverlaySymbolBack()
        {
            _vm.EditPaneProps.ScreenOverlaySymbolGraphic = null;
        }

        /// <summary>
        /// Gets a command that moves the timebar to the selected overlay graphic track time.
        /// </summary>
        public ICommand ZoomToOverlayCmd
        {
            get
            {
                if (_zoomToOverlayCmd == null)
                {
                    // Always enabled; a null overlay or an overlay without keyframes makes
                    // ZoomToOverlay do nothing.
                    _zoomToOverlayCmd = new RelayCommand(overlay => ZoomToOverlay(overlay as ScreenOverlayGraphic),
                                                      () => { return true; },
                                                      true, true);
                }
                return _zoomToOverlayCmd;
            }
        }

        /// <summary>
        /// Moves the current time to the overlay's first keyframe. TrackTime is in seconds and is
        /// converted to TimeSpan ticks through _ticksPerSecond.
        /// </summary>
        public void ZoomToOverlay(ScreenOverlayGraphic overlay)
        {
            if (overlay != null && overlay.Keyframes != null && overlay.Keyframes.Count() > 0)
            {
                var keyframe = overlay.Keyframes[0];
                double time = keyframe.TrackTime;
                // With the export preview shown, the time is snapped to a frame boundary that is
                // not earlier than the keyframe, rounded to milliseconds. For example, at 30 fps a
                // keyframe at 1.01 s that maps back to 1.000 s is moved to the next frame, 1.033
                // s.
                if (_vm.ExportPreviewVisible)
                {
                    int frame = _vm.FrameFromTime(TimeSpan.FromTicks((long)Math.Round(time * _ticksPerSecond)));
                    double newTime = Math.Round(_vm.TimeFromFrame(frame).TotalSeconds, 3);
                    if (newTime < time)
                        newTime = Math.Round(_vm.TimeFromFrame(frame + 1).TotalSeconds, 3);
                    time = newTime;
                }
                _vm.CurrentTime = TimeSpan.FromTicks((long)Math.Round(time * _ticksPerSecond));
            }
        }

        /// <summary>
        /// Gets a command to browse and choose an image for the set overlay graphic.
        /// </summary>
        public ICommand ScreenOverlaySelectImageCmd
        {
            get
            {
                if (_screenOverlaySelectImageCmd == null)
                {
                    // Enabled only for picture overlays, which matches the CIMPictureGraphic check
                    // inside ScreenOverlaySelectImage.
                    _screenOverlaySelectImageCmd = new RelayCommand(overlay => ScreenOverlaySelectImage(overlay as ScreenOverlayGraphic),
                                                                    overlay => { return overlay is ScreenOverlayGraphic && (overlay as ScreenOverlayGraphic).IsPictureGraphic; },
                                                                    true, true);
                }
                return _screenOverlaySelectImageCmd;
            }
        }

        /// <summary>
        /// Returns an empty string when the dialog is cancelled or closed without a result. The
        /// first filter entry lets all four image formats be chosen together.
        /// </summary>
        public string BrowseImageFile()
        {
            var openFileDialog = new OpenFileDialog
            {
                Title = AnimationRes.OverlayImage,
                Multiselect = false,
                Filter = $"{AnimationRes.FormatAll}|*.jpg;*.tif;*.png;*.bmp|{AnimationRes.ImageJpg}|*.jpg|{AnimationRes.ImageTiff}|*.tif|{AnimationRes.ImagePng}|*.png|{AnimationRes.ImageBmp}|*.bmp"
            };
            var result = DialogManager.ShowFileDialog(openFileDialog, Application.Current.MainWindow);
            if (!result.HasValue || !result.Value)
                return string.Empty;
            return openFileDialog.FileName;
        }

        /// <summary>
        /// async void, so callers cannot await it. A null overlay, a non-picture graphic or an
        /// empty file choice each end it without any change.
        /// </summary>
        public async void ScreenOverlaySelectImage(ScreenOverlayGraphic overlay = null)
        {
            if (overlay == null)
                return;

            CIMPictureGraphic graphic = overlay.Graphic as CIMPictureGraphic;
            if (graphic == null)
                return;

            string imageFile = BrowseImageFile();
            if (string.IsNullOrWhiteSpace(imageFile))
                return;

            System.Drawing.Image img = null;
            try
            {
                // The image is loaded only to read its pixel size. If loading or building the data
                // URL throws, the method returns quietly, and PictureURL changes only if the
                // conversion itself succeeded.
                img = System.Drawing.Image.FromFile(imageFile);
                graphic.PictureURL = _vm.AnimationService.GetImageDataURL(imageFile);
            }
            catch (Exception)
            {
                img?.Dispose();
                return;
            }
            // Width and height are copied into locals before disposal so the queued lambda never
            // touches the disposed image.
            int imgWidth = img.Width, imgHeight = img.Height;
            img.Dispose();
            // The envelope is built on the QueuedTask thread and sizes the box to the image's
            // pixels: a 640x480 image gives a box from (0,0) to (640,480).
            graphic.Box = await QueuedTask.Run(() => EnvelopeBuilder.CreateEnvelope(0, 0, imgWidth, imgHeight, null));
            overlay.Alias = System.IO.Path.GetFileName(imageFile);
            overlay.InvalidateGraphicSize();
            // The alias becomes the file name, the cached size is invalidated, and the overlay is
            // redrawn.
            _vm.RefreshScreenGraphicOverlay(overlay, true, true);
        }

        /// <summary>
        /// Gets a command to create an inline text editor for the set overlay graphic in the map.
        /// </summary>
        public ICommand ScreenOverlayEditTextCmd
        {
            get
            {
                if (_screenOverlayEditTextCmd == null)
                {
                    _screenOverlayEditTextCmd = new RelayCommand(() => ScreenOverlayEditText(), 
                                                                 () => { return CanEditText(); },
                                                                 true, true);
                }
                return _screenOverlayEditTextCmd;
            }
        }

        /// <summary>
        /// Enabled either to close an open inline text editor, or to open one when the selected
        /// overlay is a text graphic whose IsEditingText flag is not set.
        /// </summary>
        public bool CanEditText()
        {
            if (_vm.EditPaneProps.IsEditing && _vm.EditPaneProps.IsOverlayEditingText)
                return true;
            if (_vm.EditPaneProps.IsScreenOverlayTextGraphic && !_vm.EditPaneProps.SelectedScreenOverlayGraphic.IsEditingText)
                return true;

            return false;
        }

        /// <summary>
        /// Toggles the inline text editor, matching the two cases that enable the command.
        /// </summary>
        public void ScreenOverlayEditText()
        {
            if (_vm.EditPaneProps.IsEditing && _vm.EditPaneProps.IsOverlayEditingText)
                _vm.EditPaneProps.CloseOverlayEditControl();
            else
                _vm.EditPaneProps.OpenOverlayEditControl(true, true);
        }

        /// <summary>
        /// Gets a command to create an inline properties editor for the set overlay graphic in the map.
        /// </summary>
        public ICommand ScreenOverlayCustomPositionCmd
        {
            get
            {
                if (_screenOverlayCustomPositionCmd == null)
                {
                    _screenOverlayCustomPositionCmd = new RelayCommand(() => ScreenOverlayCustomPosition(), 
                                                                       () => { return true; },
                                                                       true, true);
                }
                return _screenOverlayCustomPositionCmd;
            }
        }

        /// <summary>
        /// Toggles the inline position editor in the same way, keyed on IsOverlayEditingMovable
        /// instead of the text flag.
        /// </summary>
        public void ScreenOverlayCustomPosition()
        {
            if (_vm.EditPaneProps.IsEditing && _vm.EditPaneProps.IsOverlayEditingMovable)
                _vm.EditPaneProps.CloseOverlayEditControl();
            else
                _vm.EditPaneProps.OpenOverlayEditControl(false, false);
        }

        /// <summary>
        /// Gets a command that updates the polygon points of the selected overlay graphic to the Shape type.
        /// </summary>
        public ICommand ScreenOverlayApplyShapeCmd
        {
            get
            {
                if (_screenOverlayApplyShapeCmd == null)
                {
                    _screenOverlayApplyShapeCmd = new RelayCommand(() => ScreenOverlayApplyShape(), 
                                                                   () => { return true; },
                                                                   true, true);
                }
                return _screenOverlayApplyShapeCmd;
            }
        }

        /// <summary>
        /// The cast to CIMPolygonGraphic depends on the IsScreenOverlayShapeGraphic check above.
        /// The polygon is rebuilt for SelectedShapeTypeInternal, and the overlay is refreshed only
        /// after that await completes.
        /// </summary>
        public async void ScreenOverlayApplyShape()
        {
            if (!_vm.EditPaneProps.IsScreenOverlayShapeGraphic)
                return;

            await ScreenOverlayHelpers.BuildPoygonShape((CIMPolygonGraphic)_vm.EditPaneProps.SelectedScreenOverlayGraphic.Graphic, 
                                                        _vm.EditPaneProps.SelectedShapeTypeInternal);
            _vm.RefreshScreenGraphicOverlay(_vm.EditPaneProps.SelectedScreenOverlayGraphic, true, false);
        }

        public ICommand ShowMoveHandleCmd
        {
            get
            {
                if (_showMoveHandleCmd == null)
                {
                    _showMoveHandleCmd = new RelayCommand(() =>
                    {
                        _vm.ShowMoveHandle = true;
                    }, () =>
                    {
                        return CanShowMoveHandle();
                    }, true, true);
                }
                return _showMoveHandleCmd;
            }
        }

        /// <summary>
        /// The move handle can only be shown once the animation has a track.
        /// </summary>
        public bool CanShowMoveHandle()
        {
            return !_vm.IsNoneTrack;
        }

        public ICommand PreviousMoveHandleCmd
        {
            get
            {
                if (_previousMoveHandleCmd == null)
                {
                    _previousMoveHandleCmd = new RelayCommand(() =>
                    {
                        _vm.ShowNextMoveHandle(false, true);
                    }, () =>
                    {
                        return CanPreviousMoveHandle();
                    }, true, true);
                }
                return _previousMoveHandleCmd;
            }
        }

        /// <summary>
        /// Previous and Next share the same condition, a visible handle and HasNextMovePoint; they
        /// differ only in the first argument passed to ShowNextMoveHandle.
        /// </summary>
        public bool CanPreviousMoveHandle()
        {
            return _vm.ShowMoveHandle && _vm.HasNextMovePoint();
        }

        public ICommand NextMoveHandleCmd
        {
            get
            {
                if (_nextMoveHandleCmd == null)
                {
                    _nextMoveHandleCmd = new RelayCommand(() =>
                    {
                        _vm.ShowNextMoveHandle(true, true);
                    }, () =>
                    {
                        return CanNextMoveHandle();
                    }, true, true);
                }
                return _nextMoveHandleCmd;
            }
        }

        public bool CanNextMoveHandle()
        {
            return _vm.ShowMoveHandle && _vm.HasNextMovePoint();
        }

        public ICommand MoveHandleStaysInViewCmd
        {
            get
            {
                if (_moveHandleStaysInViewCmd == null)
                {
                    _moveHandleStaysInViewCmd = new RelayCommand(() =>
                    {
                        _vm.MoveHandleStaysInView = !_vm.MoveHandleStaysInView;
                    }, () =>
                    {
                        return CanMoveHandleStaysInView();
                    }, true, true);
                }
                return _moveHandleStaysInViewCmd;
            }
        }

        /// <summary>
        /// The stays-in-view and rotation toggles are available only while the move handle is
        /// shown.
        /// </summary>
        public bool CanMoveHandleStaysInView()
        {
            return _vm.ShowMoveHandle;
        }

        public ICommand ShowMoveRotationCmd
        {
            get
            {
                if (_showMoveRotationCmd == null)
                {
                    _showMoveRotationCmd = new RelayCommand(() =>
                    {
                        _vm.ShowMoveHandleRotation = !_vm.ShowMoveHandleRotation;
                    }, () =>
                    {
                        return CanShowMoveRotation();
                    }, true, true);
                }
                return _showMoveRotationCmd;
            }
        }

        public bool CanShowMoveRotation()
        {
            return _vm.ShowMoveHandle;
        }

        /// <summary>
        /// Each bookmark becomes a camera keyframe, plus a copied hold keyframe when the transition
        /// is Gradual. The frames are inserted in bookmark order, either at the front of the track
        /// or after the keyframe at the current time.
        /// </summary>
        public async Task ConvertFromBookmarks(ReadOnlyObservableCollection<Bookmark> bookmarks, AnimationTransition transitionType)
        {
            // The bookmarks are snapshotted first; the import is skipped for an empty list or
            // while another import is still running.
            var srcCollection = bookmarks.ToArray();
            if (srcCollection.Length == 0 || _importingKeyFrame)
                return;

            if (_vm.IsNoneTrack)
                this.CreateAnimation();

            // The flag is set after the early returns and cleared at the end. Because the method
            // awaits, it keeps a second call from interleaving with this one.
            _importingKeyFrame = true;
            // Captured keyframes take transitionType through AppendCameraTransition, and the
            // previous value is restored after the loop.
            AnimationTransition oldTransition = _vm.AppendCameraTransition;
            _vm.AppendCameraTransition = transitionType;

            double shift = 0;
            double insertTime = 0;
            int insertIdx = 0;
            // By default insertion starts at index 0 and time 0. Otherwise it starts just after
            // the keyframe found at the current time; if none is found, IndexOf gives -1, which
            // also yields 0.
            if (!_vm.AppendToFront)
            {
                insertTime = Math.Round(Math.Abs(_vm.CurrentTime.TotalSeconds), 3);
                insertIdx = _vm.Keyframes.IndexOf(_vm.FindKeyframeAtCurrentTime(true)) + 1;
            }
            foreach (var bmk in srcCollection)
            {
                CIMBookmark cimBookmark = await bmk.GetDefinitionAsync();
                var frame = await _vm.CaptureNewKeyframe(true, insertIdx, cimBookmark.Camera);
                // Stops importing the remaining bookmarks once insertIdx is past the end of the
                // list; the restore steps after the loop still run.
                if (insertIdx > _vm.Keyframes.Count)
                    break;
                if (frame != null)
                {
                    // Inserting in front of existing keyframes opens a gap of shift seconds, and
                    // every later keyframe and overlay is pushed back by that amount. Example:
                    // keyframes at 0, 3 and 6, insertion after 3, and a captured TrackTime of 5
                    // give shift 2, so the keyframe at 6 moves to 8.
                    if (_vm.Keyframes.Count > 0 && insertIdx < _vm.Keyframes.Count)
                    {
                        if (insertIdx == 0)
                        {
                            // At the front, the new frame takes time 0 and the old keyframes move
                            // back by its captured time minus the old first time; for old
                            // keyframes at 0 and 3 and a captured time of 2, they become 2 and 5.
                            shift = frame.TrackTime - _vm.Keyframes[insertIdx].Keyframe.TrackTime;
                            frame.TrackTime = 0;
                        }
                        else
                            shift = frame.TrackTime - _vm.Keyframes[insertIdx - 1].Keyframe.TrackTime;

                        ExtendOverlays(insertTime, shift, false);
                        for (int i = insertIdx; i < _vm.Keyframes.Count; i++)
                        {
                            var trackTime = Math.Round(_vm.Keyframes[i].Keyframe.TrackTime + shift, 3);
                            _vm.Keyframes[i].Keyframe.TrackTime = trackTime;
                        }
                    }
                    //Time
                    if (cimBookmark.TimeExtent != null)
                    {
                        if (frame.Time == null)
                            frame.Time = new CIMKeyframeTime();

                        frame.Time.Time = cimBookmark.TimeExtent;
                        frame.Time.TimeRelation = cimBookmark.TimeRelation;
                        frame.Time.StartTimeTransition = AnimationTransition.Immediate;
                        frame.Time.EndTimeTransition = AnimationTransition.Immediate;
                    }
                    else
                        frame.Time = null;
                    //Layer visibility range
                    if (cimBookmark.RangeExtent != null || (cimBookmark.LayerRangeExtents != null && cimBookmark.LayerRangeExtents.Length > 0))
                    {
                        if (frame.Range == null)
                            frame.Range = new CIMKeyframeRange();

                        frame.Range.LayerRangeExtents = cimBookmark.LayerRangeExtents;
                        frame.Range.Range = cimBookmark.RangeExtent?.CurrentRange;
                        frame.Range.RangeRelation = cimBookmark.RangeExtent?.CurrentRangeRelation ?? RangeRelation.None;
                        frame.Range.MinTransition = AnimationTransition.Immediate;
                        frame.Range.MaxTransition = AnimationTransition.Immediate;
                        frame.Range.LayerRangeTransition = AnimationTransition.Immediate;
                    }
                    else
                        frame.Range = null;
                    // Layer, surface, exploratory analysis and weather state are dropped, so the
                    // keyframe carries only the camera, time and range taken from the bookmark.
                    frame.Layers = null;
                    frame.Surfaces = null;
                    frame.ExploratoryAnalysis = null;
                    frame.Weather = null;
                    // Post-increment keeps each later bookmark, and its hold copy, after the frame
                    // just inserted.
                    _vm.Keyframes.Insert(insertIdx++, _vm.WrapKeyframe(frame));
                    if (transitionType == AnimationTransition.Gradual)
                    {
                        // For Gradual imports a copy of the frame is inserted directly after it
                        // through InsertHoldKeyframe; the callback resets the view model's
                        // analysis state.
                        var newFrame = AnimCopyHelper.CopyKeyframe(frame, () =>
                        {
                            _vm.ResetHasAnalyses();
                        });
                        if (newFrame != null)
                            InsertHoldKeyframe(insertIdx++, newFrame);
                    }
                }
            }
            // Every keyframe wrapper is notified because track times may have shifted; the
            // duration is then recomputed with the add-key resource string.
            foreach (var frame in _vm.Keyframes)
            {
                frame.Notify();
            }
            _vm.UpdateDuration(AnimationRes.AnimationAddKey);
            _vm.AppendCameraTransition = oldTransition;
            _importingKeyFrame = false;
        }
    }
}
