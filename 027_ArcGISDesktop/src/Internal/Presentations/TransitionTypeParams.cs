/*
 * Pairs a presentation transition type with a swipe direction that matters only for swipe
 * transitions. Equals, the == and != operators and GetHashCode all compare by value through the
 * SwipeDirection property.
 */
using ArcGIS.Core.CIM;
using System;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal class TransitionTypeParams : IEquatable<TransitionTypeParams>
	{
		public PresentationTransitionType TransitionType
		{
			get; set;
		}

		/// <summary>
		/// Returns Unknown for any non-swipe type, so a stored direction has no effect there; a
		/// stored Unknown is reset to Up on read.
		/// </summary>
		public SwipeDirection SwipeDirection
		{
			get
			{
				if (TransitionType != PresentationTransitionType.Swipe)
				{
					return SwipeDirection.Unknown;
				}
				if (_swipDirection == SwipeDirection.Unknown) _swipDirection = SwipeDirection.Up;
				return _swipDirection;
			}
		}
		protected SwipeDirection _swipDirection = SwipeDirection.Up;

		public TransitionTypeParams(PresentationTransitionType transitionType, SwipeDirection swipeDirection = SwipeDirection.Up)
		{
			TransitionType = transitionType;
			_swipDirection = swipeDirection;
			if (_swipDirection == SwipeDirection.Unknown) _swipDirection = SwipeDirection.Up;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as TransitionTypeParams);
		}

		public bool Equals(TransitionTypeParams other)
		{
			// This reads the property, not the field, so two non-swipe instances built with Up and
			// Down are equal.
			return other is not null &&
						 TransitionType == other.TransitionType &&
						 SwipeDirection == other.SwipeDirection;
		}

		public static bool operator ==(TransitionTypeParams b1, TransitionTypeParams b2)
		{
			// Checking null first keeps a null left operand from calling Equals; two nulls count
			// as equal.
			if (b1 is null)
			{
				return b2 is null;
			}

			return b1.Equals(b2);
		}

		public static bool operator !=(TransitionTypeParams b1, TransitionTypeParams b2)
			=> !(b1 == b2);

		public override int GetHashCode()
		{
			// This hashes the same property values Equals compares, so equal instances always
			// share a hash.
			return HashCode.Combine(TransitionType, SwipeDirection);
		}
	}
}
