using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ASM = ArcGIS.Core.SystemCore;

namespace ArcGIS.Desktop.Internal.Editing.COGO
{
	/// <summary>
	/// Represents a traverse as an ordered sequence of courses.
	/// </summary>
	/// Main Thread.  No GP.
	public class Traverse
	{
		/// <summary>
		/// List order is traverse order. Each course's tangent directions depend on the courses
		/// before it, so every change recomputes from the changed index onward.
		/// </summary>
		private List<Course> _courses = new List<Course>();
		/// <summary>
		/// Every mutation sets this to true. Only TryAdjust resets it, and while it is true the
		/// TraverseAdjustmentResults getter returns null.
		/// </summary>
		private bool _modified;
		private MapPoint _startPoint;
		private MapPoint _closingPoint;
		private TraverseAdjustmentResults _adjustmentResults;

		/// <summary>
		/// Initialize a new instance of <see cref="Traverse"/> class.  Main Thread.
		/// </summary>
		public Traverse()
		{
		}

		/// <summary>
		/// Initialize a new instance of <see cref="Traverse"/> class.  Main Thread.
		/// </summary>
		/// <param name="cogoLines"></param>
		public Traverse(IEnumerable<COGOLine> cogoLines)
		{
			AddCourses(cogoLines);
		}

		/// <summary>
		/// Collection of <see cref="Course"/> in the traverse.  Main Thread.
		/// </summary>
		/// Main Thread.
		public IReadOnlyList<Course> Courses
		{
			get
			{
				return _courses;
			}
		}

		/// <summary>
		/// The number of <see cref="Course"/> in the <see cref="Courses" /> collection.  Main Thread.
		/// </summary>
		/// Main Thread.
		public int CourseCount
		{
			get
			{
				return _courses.Count;
			}
		}

		/// <summary>
		/// Append a course to the traverse.  The course must have the correct singularity type as a valid first course of a traverse: <see cref="COGOLine.LineType"/>.
		/// </summary>
		/// <param name="cogoLine"></param>
		/// Queues to main thread.
		public Task AddCourseAsync(COGOLine cogoLine)
		{
			return QueuedTask.Run(() =>
			{
				AddCourse(cogoLine);
			});
		}

		/// <summary>
		/// Append a course to the traverse.  The course must have the correct singularity type as a valid first course of a traverse: <see cref="COGOLine.LineType"/>.
		/// </summary>
		/// <param name="cogoLine"></param>
		/// Main Thread.
		public void AddCourse(COGOLine cogoLine)
		{
			EditUtil.ValidateMainCIMThread();
			AddCourseImpl(cogoLine);
		}

		internal void AddCourseImpl(COGOLine cogoLine)
		{
			EditUtil.ValidateMainCIMThread();

			// validate
			if (cogoLine == null)
				throw new ArgumentNullException(nameof(cogoLine));

			// The first-course rule is checked only when the list is empty. Later courses are
			// accepted without a type check.
			if ((CourseCount == 0) && !cogoLine.CanBeFirstCourseInTraverse())
			{
				// need some validation on courses
				throw new ArgumentException("COGO line is not the appropriate type to be the first course.");
			}

			// add a course
			_courses.Add(new Course(cogoLine));
			// Only the new last course needs recomputing, because directions flow forward from
			// earlier courses and nothing follows this one.
			CalculateEntranceExitTangentDirections(CourseCount - 1);

			// update state
			_modified = true;
		}

		/// <summary>
		/// Append courses to the traverse.  The first course must have the correct singularity type as a valid first course of a traverse: <see cref="COGOLine.LineType"/>.  Main Thread.
		/// </summary>
		/// <param name="cogoLines"></param>
		/// Queues to main thread.
		public Task AddCoursesAsync(IEnumerable<COGOLine> cogoLines)
		{
			return QueuedTask.Run(() =>
			{
				AddCourses(cogoLines);
			});
		}

		/// <summary>
		/// Append courses to the traverse.  The first course must have the correct singularity type as a valid first course of a traverse: <see cref="COGOLine.LineType"/>.
		/// </summary>
		/// <param name="cogoLines"></param>
		/// Main Thread.
		public void AddCourses(IEnumerable<COGOLine> cogoLines)
		{
			EditUtil.ValidateMainCIMThread();

			foreach (var cogoLine in cogoLines.Safe())
			{
				AddCourseImpl(cogoLine);
			}
		}

		/// <summary>
		/// Insert a course at index. To append a course use <see cref="AddCourseAsync(COGOLine)"/> or <see cref="AddCourse(COGOLine)"/>. 
		/// The course must have the correct singularity type as a valid first course of a traverse: <see cref="COGOLine.LineType"/>.  Main Thread.
		/// </summary>
		/// <param name="index">The position to insert the course.</param>
		/// <param name="cogoLine"></param>
		/// Queues to main thread.
		public Task InsertCourseAsync(int index, COGOLine cogoLine)
		{
			return QueuedTask.Run(() =>
			{
				InsertCourse(index, cogoLine);
			});
		}

		/// <summary>
		/// Insert a course at index. To append a course use <see cref="AddCourseAsync(COGOLine)"/> or <see cref="AddCourse(COGOLine)"/>. 
		/// The course must have the correct singularity type as a valid first course of a traverse: <see cref="COGOLine.LineType"/>.
		/// </summary>
		/// <param name="index">The position to insert the course.</param>
		/// <param name="cogoLine"></param>
		/// Main Thread.
		public void InsertCourse(int index, COGOLine cogoLine)
		{
			EditUtil.ValidateMainCIMThread();

			// validate
			if (cogoLine == null)
				throw new ArgumentNullException(nameof(cogoLine));
			if (index < 0)
				throw new ArgumentException("invalid index");

			// An index at or past the end becomes an append. The first-course rule then applies
			// only if the traverse is empty.
			if (index >= _courses.Count)
			{
				// just add
				AddCourse(cogoLine);
			}
			else
			{
				if ((index == 0) && !cogoLine.CanBeFirstCourseInTraverse())
				{
					// need some validation on courses
					throw new ArgumentException("COGO line is not the appropriate type to be the first course.");
				}

				// add the course
				_courses.Insert(index, new Course(cogoLine));
				// Recompute from the insertion point, because the inserted course and every later
				// one may take its bearing from a preceding exit tangent.
				CalculateEntranceExitTangentDirections(index);
			}

			// update state
			_modified = true;
		}

		/// <summary>
		/// Insert courses at index. To append courses use <see cref="AddCoursesAsync"/> or <see cref="AddCourses"/>. 
		/// The first course must have the correct singularity type as a valid first course of a traverse: <see cref="COGOLine.LineType"/>.
		/// </summary>
		/// <param name="index">The position to insert the course. If greater than or equal to <see cref="CourseCount"/> the courses will be added to the end</param>
		/// <param name="cogoLines"></param>
		/// Queues to main thread.
		public Task InsertCoursesAsync(int index, IEnumerable<COGOLine> cogoLines)
		{
			return QueuedTask.Run(() =>
			{
				InsertCourses(index, cogoLines);
			});
		}

		/// <summary>
		/// Insert courses at index. To append courses use <see cref="AddCoursesAsync"/> or <see cref="AddCourses"/>. 
		/// The first course must have the correct singularity type as a valid first course of a traverse: <see cref="COGOLine.LineType"/>.  Main Thread.
		/// </summary>
		/// <param name="index">The position to insert the course. If greater than or equal to <see cref="CourseCount"/> the courses will be added to the end</param>
		/// <param name="cogoLines"></param>
		/// Main Thread.
		public void InsertCourses(int index, IEnumerable<COGOLine> cogoLines)
		{
			EditUtil.ValidateMainCIMThread();

			// validate
			if (index < 0)
				throw new ArgumentException("invalid index");

			if (index >= _courses.Count)
			{
				// just add
				AddCourses(cogoLines);
			}
			else
			{
				// Advancing the index keeps the batch in the given order. Only a line landing at
				// index 0 is checked against the first-course rule.
				int nextIndex = index;
				foreach (var cogoLine in cogoLines.Safe())
				{
					if ((nextIndex == 0) && !cogoLine.CanBeFirstCourseInTraverse())
					{
						// need some validation on courses
						throw new ArgumentException("COGO line is not the appropriate type to be the first course.");
					}

					// add the course
					_courses.Insert(nextIndex, new Course(cogoLine));
					nextIndex += 1;
				}

				// One recompute after the whole batch covers every inserted course and all the
				// courses after them.
				CalculateEntranceExitTangentDirections(index);
			}

			// update state
			_modified = true;
		}

		/// <summary>
		/// Remove a course at index.  Main Thread.
		/// </summary>
		/// <param name="index"></param>
		/// Queues to main thread.
		public Task RemoveCourseAsync(int index)
		{
			return QueuedTask.Run(() =>
			{
				RemoveCourse(index);
			});
		}

		/// <summary>
		/// Remove a course at index.  Main Thread.
		/// </summary>
		/// <param name="index"></param>
		/// Main Thread.
		public void RemoveCourse(int index)
		{
			EditUtil.ValidateMainCIMThread();

			var invalidIndex = (index < 0) || (index >= _courses.Count);
			if (invalidIndex)
				throw new ArgumentException("invalid index");

			// Removing the first course promotes the second to first, so the second must pass the
			// first-course rule.
			if ((index == 0) && (CourseCount > 1) && !_courses[index + 1].COGOLine.CanBeFirstCourseInTraverse())
			{
				// cannot remove first course.  The next course cannot be start of a chain of tangents or compound curve
				throw new ArgumentException("Cannot remove first course. The next course is not the appropriate type to be the first course.");
			}

			// remove the course
			_courses.RemoveAt(index);
			// After removal this index holds the course that followed the removed one. If the last
			// course was removed, the index equals CourseCount and nothing is recomputed.
			CalculateEntranceExitTangentDirections(index);

			// update state
			_modified = true;
		}

		/// <summary>
		/// Remove all the courses.  Main Thread (synchronous version only).
		/// </summary>
		public void RemoveAllCourses()
		{
			_courses.Clear();

			// update state
			_modified = true;
		}

		/// <summary>
		/// Gets or sets the start point.  The start point is the first endpoint. it is usually left as empty but can be specified by the user for computation precision.
		/// </summary>
		public MapPoint StartPoint
		{
			get { return _startPoint; }
			set
			{
				_startPoint = value;
				_modified = true;
			}
		}

		/// <summary>
		/// Gets or sets the closing point which is the user specified end endpoint.
		/// </summary>
		public MapPoint ClosingPoint
		{
			get { return _closingPoint; }
			set
			{
				_closingPoint = value;
				_modified = true;
			}
		}

		internal bool HasStartPoint
		{
			// A null point and an empty point both count as absent.
			get { return !(StartPoint?.IsEmpty ?? true); }
		}

		internal bool HasClosingPoint
		{
			get { return !(ClosingPoint?.IsEmpty ?? true); }
		}

		/// <summary>
		/// For each index from modifiedIndex to the end, this builds details for courses 0..index,
		/// runs a compass adjustment only to get tangents, and writes them back. Cost therefore
		/// grows with the square of the remaining courses.
		/// </summary>
		internal void CalculateEntranceExitTangentDirections(int modifiedIndex)
		{
			if (CourseCount == 0)
				return;

			EditUtil.ValidateMainCIMThread();

			for (int index = modifiedIndex; index < CourseCount; index++)
			{
				var td = ToTraverseDetails(index);
				// A null detail stops all remaining recomputation, so later courses keep their old
				// tangents.
				if (td == null)
					return;

				// Method and tolerance are fixed here. The result is used only for tangents and
				// never stored in _adjustmentResults.
				td.eAdjustmentMethod = ServiceContracts.esriTraverseAdjustmentMethod.esriTraverseAdjustmentMethodCompass;
				td.ClosingTolerance = 1.0;
				td.UseGroundToGridCorrections = UseGroundToGridCorrections;
				var tu = new TraverseUnits();
				// With no active map view, a null map is passed.
				var map = ArcGIS.Desktop.Mapping.MapView.Active?.Map;
				td.ConstructAdjustedTraverse(td, map, tu.LinearUnit.PECode, tu.AreaUnit.PECode);

				var ccCount = td.ComputedCourseCount();
				var courseCount = CourseCount;
				for (int cI = 0; cI < ccCount; cI++)
				{
					var cc = td.GetComputedCourse(cI);

					// Computed courses can outnumber real ones, for example a closing course.
					// Extra computed courses are ignored.
					if (cI < courseCount)
					{
						var course = _courses[cI];
						course.EntranceTangentDirectionInternal = cc.entranceTangent;
						course.ExitTangentDirectionInternal = cc.exitTangent;
					}
				}
			}
		}

		/// <summary>
		/// Whether to apply ground to grid corrections prior to traverse adjustment. Main Thread.
		/// Note: For Transit Rule, this must be false.
		/// </summary>
		public bool UseGroundToGridCorrections
		{
			get;
			set;
		}

		/// <summary>
		/// Determines if a traverse can be adjusted.  Returns false if there are not a minimum two courses or if the first course does not have the <see cref="COGOLine.LineType"/> appropriate as 
		/// the first course of a legal traverse.  This is checked before calling <see cref="TryAdjust(TraverseAdjustmentMethod, double)"/>. Main Thread.
		/// </summary>
		/// <returns>false if cannot be adjusted.</returns>
		public bool CanAdjust()
		{
			if (CourseCount < 2)
				return false;

			if (!Courses[0].COGOLine.CanBeFirstCourseInTraverse())
				return false;

			return true;
		}

		/// <summary>
		/// Attempts to adjust a traverse based on the closing tolerance. 
		/// If the traverse passes, there will be a closing course to satisfy a linear traverse.
		/// </summary>
		/// <param name="adjustmentMethod">See <see cref="TraverseAdjustmentMethod"/> Choose one.  Main Thread for rules.</param>
		/// <param name="miscloseTolerance">Optional closing tolerances used in checking a traverse and adjusting courses by iteration if needed.  Main Thread.</param> 
		/// <returns>True if the attempt to adjust is successful.  See <see cref="TraverseAdjustmentResults"/> to check if the traverse passed. Queues to main thread.</returns>
		public async Task<bool> TryAdjust(TraverseAdjustmentMethod adjustmentMethod, double miscloseTolerance = 1.0)
		{
			// Results are cleared before the check, so a rejected call leaves no stale results.
			// Resetting _modified lets the getter expose the new results.
			ClearResults();
			_modified = false;  // reset if previously true

			if (!CanAdjust())
			{
				return false;
			}

			// Passing CourseCount is clamped to the last index, so every course is included.
			var td = ToTraverseDetails(CourseCount);
			td.eAdjustmentMethod = ArcGIS.Desktop.Editing.TraverseUtils.ToEsriTraverseAdjustmentMethod(adjustmentMethod);
			td.ClosingTolerance = miscloseTolerance;
			td.UseGroundToGridCorrections = UseGroundToGridCorrections;
			var tu = new TraverseUnits();
			var map = ArcGIS.Desktop.Mapping.MapView.Active?.Map;
			// Units and map are captured on the calling thread. Only the construction itself runs
			// on the background thread.
			await EditUtil.RunOnBackground(() =>
			{
				return td.ConstructAdjustedTraverse(td, map, tu.LinearUnit.PECode, tu.AreaUnit.PECode);
			});
			// True means the adjustment ran, not that it passed. Callers read the closure from
			// these results.
			_adjustmentResults = td.GetAdjustmentResults();

			return true;
		}

		/// <summary>
		/// stored results from the last <see cref="TryAdjust(TraverseAdjustmentMethod, double)" /> operation.
		/// It is cleared if the traverse is modified.  Main Thread only.
		/// </summary>
		/// Main Thread (synchronous version only).
		public TraverseAdjustmentResults TraverseAdjustmentResults
		{
			get
			{
				// Any edit since the last TryAdjust hides the stored results without discarding
				// them.
				if (_modified)
					return null;
				return _adjustmentResults;
			}
		}

		/// <summary>
		/// stored results from the last <see cref="TryAdjust(TraverseAdjustmentMethod, double)" /> operation.
		/// It is cleared if the traverse is modified.  Main Thread only.
		/// </summary>
		/// Main Thread (synchronous version only).
		public TraverseClosure Closure
		{
			get
			{
				return TraverseAdjustmentResults?.TraverseClosure;
			}
		}

		private ArcGIS.Desktop.Editing.TraverseDetails ToTraverseDetails(int lastCourseIndex)
		{
			int lastIndex = lastCourseIndex;
			// Clamp so an index past the end means all courses.
			if (lastIndex >= CourseCount)
				lastIndex = CourseCount - 1;

			var td = new ArcGIS.Desktop.Editing.TraverseDetails();

			for (int c = 0; c <= lastIndex; ++c)
			{
				Course course = _courses[c];
				CourseDetails cd = course.ToCourseDetails();

				Course previousCourse = c == 0 ? null : _courses[c - 1];
				// A tangent curve takes its bearing from the previous course's exit tangent.
				if (cd.isTangentCurve)
				{
					cd.bearing = previousCourse.ExitTangentDirectionInternal;
				}
				else
				{
					var da = course.COGOLine.HasDeflectionAngle;
					if (da)
					{
						// The previous exit tangent minus the polar angle gives the bearing. For
						// example, an exit of 90 and a polar angle of 30 give a bearing of 60.
						double dad = course.COGOLine.DeflectionAnglePolarDecimalDegrees;

						// not a true deflection angle, just a polar angle
						cd.bearing = previousCourse.ExitTangentDirectionInternal - dad;
					}
				}

				td.AddCourse(cd);
			}

			if (HasStartPoint)
			{
				td.AddStartPoint(StartPoint.X, StartPoint.Y, StartPoint.Z);
			}

			if (HasClosingPoint)
			{
				td.HasClosingPoint = true;
				td.AddClosingPoint(ClosingPoint.X, ClosingPoint.Y, ClosingPoint.Z);
			}
			// Closure type is always force closure, whatever adjustment method is chosen.
			td.eClosureType = ServiceContracts.esriTraverseClosureType.esriTraverseClosureForceClosure;
			return td;
		}

		internal void ClearResults()
		{
			_adjustmentResults = null;
		}
	}

	/// <summary>
	/// Helpers for computing the properties of a COGO line or for adjusting traverses.
	/// </summary>
	public static class TraverseHelper
	{
		#region COGO line properties

		/// <summary>
		/// Computes the radius from an arc length and a central angle.
		/// </summary>
		/// <param name="arcLength"></param>
		/// <param name="centralAngle"></param>
		/// <returns>The radius of the curve.  NaN if the parameters are NaN.</returns>
		public static double CalculateRadiusFromArcLengthCentralAngle(double arcLength, double centralAngle)
		{
			var invalid = double.IsNaN(arcLength) || double.IsNaN(centralAngle);
			if (invalid)
				return double.NaN;

			// Radius is arc length over the angle in radians. For example, an arc of 100 over an
			// angle of 2 radians gives a radius of 50.
			double theta = centralAngle.PolarDecimalDegreesToPolarRadians();

			// avoid divide by zero
			if (theta == 0)
				return 0.0;

			return arcLength / theta;
		}

		/// <summary>
		/// Computes the radius from a chord length and a subchord central angle.
		/// </summary>
		/// <param name="chordLength"></param>
		/// <param name="centralAngle"></param>
		/// <returns>The radius of the curve.  NaN if the parameters are NaN</returns>
		public static double CalculateRadiusFromChordLengthCentralAngle(double chordLength, double centralAngle)
		{
			bool invalid = double.IsNaN(chordLength) || double.IsNaN(centralAngle);
			if (invalid)
				return double.NaN;

			double theta = (centralAngle.PolarDecimalDegreesToPolarRadians());
			// The chord subtends half the angle on each side of the radius. For example, a chord
			// of 10 with an angle of pi/3 radians gives 5 / sin(pi/6) = 10.
			var R = 0.5 * chordLength / Math.Sin(theta / 2);

			return R;
		}

		/// <summary>
		/// Computes the chord length of an arc from the radius and a central angle.
		/// </summary>
		/// <param name="radius"></param>
		/// <param name="centralAngle"></param>
		/// <returns>The length of the chord.  NaN if the parameters are NaN</returns>
		public static double CalculateChordLengthFromRadiusCentralAngle(double radius, double centralAngle)
		{
			var invalid = double.IsNaN(radius) || double.IsNaN(centralAngle);
			if (invalid)
				return double.NaN;

			double theta = centralAngle.PolarDecimalDegreesToPolarRadians();
			double chord = 2 * radius * Math.Sin(theta / 2);
			return chord;
		}

		/// <summary>
		/// Computes the bearing of the chord of an arc from the tangent direction, the chord length and the radius.
		/// </summary>
		/// <param name="tangentDirection"></param>
		/// <param name="chordLength"></param>
		/// <param name="radius"></param>
		/// <returns>The bearing of the chord.  NaN if the parameters are NaN.</returns>
		public static double CalculateChordDirectionFromTangentDirectionChordLengthRadius(double tangentDirection, double chordLength, double radius)
		{
			var invalid = double.IsNaN(tangentDirection) || double.IsNaN(chordLength) || double.IsNaN(radius);
			if (invalid)
				return double.NaN;

			// Asin needs |chord| <= 2|radius|. Outside that range the result is NaN. Abs keeps the
			// offset positive so the sign of the radius alone picks the side.
			double theta = Math.Abs(Math.Asin(chordLength / (2 * radius))) * 180.0 / Math.PI;

			double chordDirection;

			// A negative radius is treated as a curve to the left, so the chord offset is
			// subtracted from the north azimuth instead of added.
			if (radius < 0)
				chordDirection = tangentDirection - theta;
			else
				chordDirection = tangentDirection + theta;
			return chordDirection;
		}

		/// <summary>
		/// Computes the bearing of the chord of an arc from the radial direction, the chord length and the radius.
		/// </summary>
		/// <param name="radialDirection"></param>
		/// <param name="chordLength"></param>
		/// <param name="radius"></param>
		/// <returns>The bearing of the chord.  NaN if the parameters are NaN.</returns>
		public static double CalculateChordDirectionFromRadialDirectionChordLengthRadius(double radialDirection, double chordLength, double radius)
		{
			var invalid = double.IsNaN(radialDirection) || double.IsNaN(chordLength) || double.IsNaN(radius);
			if (invalid)
				return double.NaN;

			// The offset stays in radians here and is converted only once at the end, unlike the
			// tangent-based overload.
			var theta = Math.Abs(Math.Asin(chordLength / (2 * radius)));
			var radialRadians = radialDirection.NorthAzimuthDecimalDegreesToPolarRadians();
			var isleft = radius < 0;
			double chordDirectionDD;
			if (isleft)
				chordDirectionDD = radialRadians - Math.PI / 2 + theta;
			else
				chordDirectionDD = radialRadians + Math.PI / 2 - theta;

			return chordDirectionDD.PolarRadiansToNorthAzimuthDecimalDegrees();
		}

		#endregion COGO line properties

		#region Formatting

		/// <summary>
		/// These fixed type and unit pairs define the three formats that the conversion methods
		/// below share.
		/// </summary>
		private static ASM.DirectionType _quadrantBearingDMSDirectionType = ASM.DirectionType.QuadrantBearing;
		private static ASM.DirectionUnits _quadrantBearingDMSDirectionTypeDirectionUnits = ASM.DirectionUnits.DegreesMinutesSeconds;

		private static ASM.DirectionType _northAzimuthDecimalDegreesDirectionType = ASM.DirectionType.NorthAzimuth;
		private static ASM.DirectionUnits _northAzimuthDecimalDegreesDirectionTypeDirectionUnits = ASM.DirectionUnits.DecimalDegrees;

		private static ASM.DirectionType _northAzimuthDMSDirectionType = ASM.DirectionType.NorthAzimuth;
		private static ASM.DirectionUnits _northAzimuthDMSDirectionTypeDirectionUnits = ASM.DirectionUnits.DegreesMinutesSeconds;

		/// <summary>
		/// Converts from the text in DMS+Ordinal directions to a decimal number in degrees of an azimuth from north in the range [0, 360).
		/// </summary>
		/// <param name="sQuadrantBearing"></param>
		/// <returns></returns>
		public static double ConvertQuadrantBearingDMSToNorthAzimuthDecDeg(string sQuadrantBearing)
		{
			ASM.DirectionType directionTypeIn = _quadrantBearingDMSDirectionType;
			ASM.DirectionUnits directionUnitsIn = _quadrantBearingDMSDirectionTypeDirectionUnits;
			ASM.DirectionType directionTypeOut = _northAzimuthDecimalDegreesDirectionType;
			ASM.DirectionUnits directionUnitsOut = _northAzimuthDecimalDegreesDirectionTypeDirectionUnits;

			var udfc = ASM.DirectionUnitFormatConversion.Instance;

			var definition = new ASM.ConversionDefinition()
			{
				DirectionTypeIn = directionTypeIn,
				DirectionUnitsIn = directionUnitsIn,
				DirectionTypeOut = directionTypeOut,
				DirectionUnitsOut = directionUnitsOut
			};

			// The result is a north azimuth in decimal degrees. The input text must follow the
			// quadrant bearing DMS format.
			var result = udfc.ConvertToDouble(sQuadrantBearing, definition);
			return result;
		}

		/// <summary>
		/// Converts from a decimal number in degrees of an azimuth from north in the range [0, 360) to the text in DMS+Ordinal directions
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string ConvertNorthAzimuthDecDegToQuadrantBearingDMS(double value)
		{
			ASM.DirectionType directionTypeIn = _northAzimuthDecimalDegreesDirectionType;
			ASM.DirectionUnits directionUnitsIn = _northAzimuthDecimalDegreesDirectionTypeDirectionUnits;
			ASM.DirectionType directionTypeOut = _quadrantBearingDMSDirectionType;
			ASM.DirectionUnits directionUnitsOut = _quadrantBearingDMSDirectionTypeDirectionUnits;

			var udfc = ASM.DirectionUnitFormatConversion.Instance;

			var definition = new ASM.ConversionDefinition()
			{
				DirectionTypeIn = directionTypeIn,
				DirectionUnitsIn = directionUnitsIn,
				DirectionTypeOut = directionTypeOut,
				DirectionUnitsOut = directionUnitsOut
			};

			var result = udfc.ConvertToString(value, 2, definition);
			return result;
		}

		/// <summary>
		/// Converts from the text in a DMS decimal degrees value of an azimuth from north in the range [0, 360) to a decimal number in degrees of an azimuth from north in the range [0, 360).
		/// </summary>
		/// <param name="sNorthAzimuthDMS"></param>
		/// <returns></returns>
		public static double ConvertNorthAzimuthDMSToNorthAzimuthDecDeg(string sNorthAzimuthDMS)
		{
			ASM.DirectionType directionTypeIn = _northAzimuthDMSDirectionType;
			ASM.DirectionUnits directionUnitsIn = _northAzimuthDMSDirectionTypeDirectionUnits;
			ASM.DirectionType directionTypeOut = _northAzimuthDecimalDegreesDirectionType;
			ASM.DirectionUnits directionUnitsOut = _northAzimuthDecimalDegreesDirectionTypeDirectionUnits;

			var udfc = ASM.DirectionUnitFormatConversion.Instance;

			var definition = new ASM.ConversionDefinition()
			{
				DirectionTypeIn = directionTypeIn,
				DirectionUnitsIn = directionUnitsIn,
				DirectionTypeOut = directionTypeOut,
				DirectionUnitsOut = directionUnitsOut
			};
			var result = udfc.ConvertToDouble(sNorthAzimuthDMS, definition);
			return result;
		}

		#endregion Formatting
	}
}
