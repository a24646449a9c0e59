using ArcGIS.Core.CIM;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
	/// <summary>
	/// Helper class required to support selection element resizing cursors.
	/// </summary>
	internal class AnimationOverlayCursorManager
	{
		/// <summary>
		/// Keyed by the short cursor name, without the "LayoutElement" prefix or the ".cur"
		/// extension.
		/// </summary>
		private Dictionary<string, Cursor> _cursorName2CursorMap; //Cache for loaded cursor objects

		// Mapping of specific cursors to support Rotate, Resize and Move operations of the AnimationOverlay editing tool
		private Dictionary<Anchor, string> _rotateCursorsMap;
		private Dictionary<Anchor, string> _resizeCursorsMap;

		//Rotation-adjusted mapping of Anchor->Angle Range (For rotating rectangle visual) - this link our specific cursors to angles encompassing the selection rectangle on the map,
		//and allows us to swap out the desired cursors depending on trans rotations
		private List<AnchorAngleRange> _anchorRanges;

		/// <summary>
		/// Constructor.
		/// </summary>
		public AnimationOverlayCursorManager()
		{
			_cursorName2CursorMap = new Dictionary<string, Cursor>();
			_rotateCursorsMap = new Dictionary<Anchor, string>();
			_resizeCursorsMap = new Dictionary<Anchor, string>();
			_anchorRanges = new List<AnchorAngleRange>();

			// Pre-load specific cursors to support embedded resource daignostic at startup
			string[] cursorNames = new string[] { "RotateBottom", "RotateLeftSide", "RotateLowerLeftCorner", "RotateLowerRightCorner", "RotateRightSide", "RotateTop", "RotateUpperLeftCorner", "RotateUpperRightCorner", "ResizeHorizontal", "ResizeLeftDiagonal", "ResizeRightDiagonal", "ResizeVertical", "MoveCursor" };
			foreach (string cursorName in cursorNames)
			{
				// The resource path is "LayoutElement" + name + ".cur", so every name used in the
				// maps below needs a matching embedded cursor. A missing one throws here, in the
				// constructor.
				Cursor cursor = new Cursor(Application.GetResourceStream(new Uri($"/ArcGIS.Desktop.Resources;component/Cursors/LayoutElement{cursorName}.cur", UriKind.Relative)).Stream);
				_cursorName2CursorMap[cursorName] = cursor;
			}

			//Default selection rectangle mappings to rotate cursors
			_rotateCursorsMap[Anchor.TopCenterPoint] = "RotateTop";
			_rotateCursorsMap[Anchor.BottomCenterPoint] = "RotateBottom";
			_rotateCursorsMap[Anchor.CenterLeftPoint] = "RotateLeftSide";
			_rotateCursorsMap[Anchor.CenterRightPoint] = "RotateRightSide";
			_rotateCursorsMap[Anchor.TopLeftCorner] = "RotateUpperLeftCorner";
			_rotateCursorsMap[Anchor.TopRightCorner] = "RotateUpperRightCorner";
			_rotateCursorsMap[Anchor.BottomLeftCorner] = "RotateLowerLeftCorner";
			_rotateCursorsMap[Anchor.BottomRightCorner] = "RotateLowerRightCorner";
			//Default selection rectangle mappings to resize cursors
			_resizeCursorsMap[Anchor.BottomCenterPoint] = "ResizeVertical";
			_resizeCursorsMap[Anchor.TopCenterPoint] = "ResizeVertical";
			_resizeCursorsMap[Anchor.CenterLeftPoint] = "ResizeHorizontal";
			_resizeCursorsMap[Anchor.CenterRightPoint] = "ResizeHorizontal";
			_resizeCursorsMap[Anchor.TopLeftCorner] = "ResizeLeftDiagonal";
			_resizeCursorsMap[Anchor.BottomRightCorner] = "ResizeLeftDiagonal";
			_resizeCursorsMap[Anchor.TopRightCorner] = "ResizeRightDiagonal";
			_resizeCursorsMap[Anchor.BottomLeftCorner] = "ResizeRightDiagonal";

			/*
                   270
              225    /   315
                \T| /|B /
               L\ |/ |/R\
    180 ----------- A -----------0/360
               L/ |\ |\R/
                /T| \|B \
              135    \   45
				  90
			*/
			_anchorRanges = new List<AnchorAngleRange>()
			{
				 new AnchorAngleRange(Anchor.TopCenterPoint,         0,  45),
				 new AnchorAngleRange(Anchor.TopLeftCorner,         45,  90),
				 new AnchorAngleRange(Anchor.CenterLeftPoint,       90, 135),
				 new AnchorAngleRange(Anchor.BottomLeftCorner,    135, 180),

				 new AnchorAngleRange(Anchor.BottomCenterPoint,   180, 225),
				 new AnchorAngleRange(Anchor.BottomRightCorner,   225, 270),
				 new AnchorAngleRange(Anchor.CenterRightPoint,    270, 315),
				 new AnchorAngleRange(Anchor.TopRightCorner,      315, 360)
			};

			// Copy to angles 360..720 to make traversing across 0/360 easier for both directions 
			int anchorRangeCount = _anchorRanges.Count;
			// The count is taken before the loop because the loop appends to the same list.
			// Bounding on _anchorRanges.Count would never terminate.
			for (int i = 0; i < anchorRangeCount; i++)
			{
				// AnchorAngleRange is a struct, so this is a copy. Shifting it leaves entries 0..7
				// unchanged and appends a second set at indices 8..15.
				AnchorAngleRange anchorAngleRange = _anchorRanges[i];
				anchorAngleRange.StartAngle += 360;
				anchorAngleRange.EndAngle += 360;
				_anchorRanges.Add(anchorAngleRange);
			}
		}

		/// <summary>
		/// Get cursor object for given cursorName, if exists either in cache or in embedded resource files.
		/// </summary>
		/// <param name="cursorName"></param>
		/// <returns></returns>
		private Cursor GetCursorByName(string cursorName)
		{
			Cursor cursor = null;
			bool needToLoad = false;
			if (_cursorName2CursorMap.ContainsKey(cursorName) == false)
				needToLoad = true;
			else
			{
				cursor = _cursorName2CursorMap[cursorName];
				if (cursor == null)
					needToLoad = true;
			}
			if (needToLoad == true)
			{
				try
				{
					cursor = new Cursor(Application.GetResourceStream(new Uri($"/ArcGIS.Desktop.Resources;component/Cursors/LayoutElement{cursorName}.cur", UriKind.Relative)).Stream);
					_cursorName2CursorMap[cursorName] = cursor;
				}
				catch (Exception)
				{
				}
			}
			return cursor;
		}

		/// <summary>
		/// Return an anchor value adjusted by a specific offset, in direction of counter clockwise rotation.
		/// This updated value corresponds to the rotation of the selection rectangle
		/// </summary>
		/// <param name="anchor"></param>
		/// <param name="rotationAngle"></param>
		/// <returns></returns>
		private Anchor GetAlignedAnchor(Anchor anchor, double rotationAngle)
		{
			//Reduce angle to 0-360 domain (should be redundant if this is already caught at input but JIC)
			while (rotationAngle < 0)
				rotationAngle += 360;
			// Exactly 360 is left as is. It adds 8 steps, which lands on the same anchor as 0 in
			// the copied upper half.
			while (rotationAngle > 360)
				rotationAngle -= 360;

			// An anchor absent from the ranges keeps index 0 and is treated as TopCenterPoint.
			int currentAnchorRangeIndex = 0;
			for (int i = 0; i < _anchorRanges.Count; i++)
			{
				if (_anchorRanges[i].Anchor == anchor)
				{
					currentAnchorRangeIndex = i;
					break;
				}
			}

			// Each full 45 degrees advances one entry in list order. The first match is at index
			// 0..7 and at most 8 steps are added, so the index stays within the 16 entries.
			// Example: TopCenterPoint (0) rotated 100 degrees steps 2 to CenterLeftPoint. At -45
			// the angle becomes 315 and steps 7 to TopRightCorner.
			currentAnchorRangeIndex += (int)Math.Floor(rotationAngle * 2 / 90);

			if (currentAnchorRangeIndex > 0 && currentAnchorRangeIndex <= (_anchorRanges.Count - 1))
				return _anchorRanges[currentAnchorRangeIndex].Anchor;
			else
				return _anchorRanges[0].Anchor;
		}

		/// <summary>
		/// Return rotate cursor instance for given anchor point and rotation angle
		/// </summary>
		/// <param name="anchor"></param>
		/// <param name="rotationAngle"></param>
		/// <returns></returns>
		public Cursor GetRotateCursor(Anchor anchor, double rotationAngle = 0.0)
		{
			// Rotation is applied before the map lookup, so the cursor matches the handle's
			// rotated position rather than its unrotated anchor.
			anchor = GetAlignedAnchor(anchor, rotationAngle);
			string cursorName = "RotateUpperLeftCorner";
			if (_rotateCursorsMap.ContainsKey(anchor))
				cursorName = _rotateCursorsMap[anchor];
			return GetCursorByName(cursorName);
		}

		/// <summary>
		/// Return resize cursor instance for given anchor point and rotation angle
		/// </summary>
		/// <param name="anchor"></param>
		/// <param name="rotationAngle"></param>
		/// <returns></returns>
		public Cursor GetResizeCursor(Anchor anchor, double rotationAngle = 0.0)
		{
			anchor = GetAlignedAnchor(anchor, rotationAngle);
			string cursorName = "ResizeLeftDiagonal";
			if (_resizeCursorsMap.ContainsKey(anchor))
				cursorName = _resizeCursorsMap[anchor];
			return GetCursorByName(cursorName);
		}

		/// <summary>
		/// Return move cursor instance
		/// </summary>
		/// <returns></returns>
		public Cursor GetMoveCursor()
		{
			return GetCursorByName("MoveCursor");
		}

		internal struct AnchorAngleRange
		{
			public Anchor Anchor;
			public double StartAngle;
			public double EndAngle;

			public AnchorAngleRange(Anchor anchor, double startAngle, double endAngle)
			{
				Anchor = anchor;
				StartAngle = startAngle;
				EndAngle = endAngle;
			}
		}
	}
}
