/*
 * Represents one editable chart point whose coordinates start as NaN, which GuideInfo treats as a
 * blank entry. Each coordinate change raises a property notification, and equality compares the
 * two coordinate values.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Windows;

namespace ArcGIS.Desktop.Charts
{
	internal class XYInfo : ViewModelBase, IEquatable<XYInfo>
	{
		public double ValueX
		{
			get => _valueX;
			set => SetProperty(ref _valueX, value, () => ValueX);
		}

		public double ValueY
		{
			get => _valueY;
			set => SetProperty(ref _valueY, value, () => ValueY);
		}

		#region Protected Members

		protected double _valueX = Double.NaN;

		protected double _valueY = Double.NaN;

		#endregion  Protected Members

		#region Constructor

		public XYInfo()
		{
		}

		public XYInfo(double valueX, double valueY)
		{
			ValueX = valueX;
			ValueY = valueY;
		}

		#endregion  Constructor

		/// <summary>
		/// Double.CompareTo treats NaN as equal to NaN, so two blank points compare equal here,
		/// unlike with the == operator.
		/// </summary>
		bool IEquatable<XYInfo>.Equals(XYInfo other)
		{
			if (other == null)
				return false;

			if (ValueX.CompareTo(other.ValueX) != 0 ||
				ValueY.CompareTo(other.ValueY) != 0)
				return false;

			return true;
		}

		/// <summary>
		/// Returns a new point with the same coordinates and none of the source's subscribers.
		/// </summary>
		public XYInfo Copy()
		{
			return new XYInfo(ValueX, ValueY);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			XYInfo xyObj = obj as XYInfo;
			if (xyObj == null)
				return false;

			if (ValueX.CompareTo(xyObj.ValueX) != 0 ||
				ValueY.CompareTo(xyObj.ValueY) != 0)
				return false;

			return true;
		}
	}
}
