using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using System;

namespace ArcGIS.Desktop.Internal.Presentations
{
	/// <summary>
	/// A page transition's kind with its kind's parameter: the swipe direction of a swipe, the fly
	/// mode of a fly. Two are equal when the kind and that parameter are.
	/// </summary>
	internal class TransitionParams : TransitionTypeParams, IEquatable<TransitionParams>
	{
		public AnimationTransition FlyTransition { get; }

		public TransitionParams(PresentationTransitionType transitionType, SwipeDirection swipeDirection = SwipeDirection.Up)
			: base(transitionType, swipeDirection)
		{
		}

		public TransitionParams(PresentationTransitionType transitionType, AnimationTransition flyTransition)
			: base(transitionType)
		{
			FlyTransition = flyTransition;
		}

		public override bool Equals(object obj) => Equals(obj as TransitionParams);

		public bool Equals(TransitionParams other) => base.Equals(other) && FlyTransition == other.FlyTransition;

		public static bool operator ==(TransitionParams b1, TransitionParams b2) => b1 is null ? b2 is null : b1.Equals(b2);

		public static bool operator !=(TransitionParams b1, TransitionParams b2) => !(b1 == b2);

		public override int GetHashCode() => HashCode.Combine(base.GetHashCode(), FlyTransition);
	}
}
