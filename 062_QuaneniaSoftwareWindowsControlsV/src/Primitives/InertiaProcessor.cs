using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {

	/// <summary>
	/// A default implementation of <see cref="IInertiaProcessor"/>.
	/// </summary>
	internal class InertiaProcessor : IInertiaProcessor {

		/// <summary>
		/// Frames are kept oldest first; only the first and last are read, so velocity comes from
		/// the overall span of the gesture.
		/// </summary>
		private readonly List<InputFrame> frames = new List<InputFrame>();
		private double velocityDistanceRatio = 300;
		private double velocityTimeRatio = 1000;

		internal const int MaxInputFrames = 20;
		
		/// <summary>
		/// Occurs when a touch (or mouse simulated touch) scroll has ended and inertia should be processed.
		/// </summary>
		public event EventHandler<InertiaScrollEventArgs> TouchScrollWithInertia;

		/// <summary>
		/// Occurs when a mouse wheel scroll has ended and inertia should be processed.
		/// </summary>
		public event EventHandler<InertiaScrollEventArgs> MouseWheelScrollWithInertia;

		/// <summary>
		/// Purges the input frames when we reach the maximum.
		/// </summary>
		private void DropInputFramesIfOverLimit() {
			// Only one frame is dropped per call, which keeps the list at most MaxInputFrames
			// because each move adds exactly one.
			if (frames.Count > MaxInputFrames)
				frames.RemoveAt(0);
		}

		/// <summary>
		/// Returns the average time (in milliseconds) between the input frames.
		/// </summary>
		/// <returns>The average time (in milliseconds) between the input frames.</returns>
		private double GetAverageTimeDelta() {
			var first = frames[0];
			var last = frames[frames.Count - 1];
			var frameCount = frames.Count;
			var timeDelta = last.Timestamp - first.Timestamp;
			// The span is divided by the frame count rather than count minus one, e.g. 5 frames
			// spanning 100 ms give 20 ms.
			return Math.Abs(timeDelta / frameCount);
		}

		/// <summary>
		/// Returns the average distance by x-axis between the input frames.
		/// </summary>
		/// <returns>The average distance by x-axis between the input frames.</returns>
		private double GetAverageXDelta() {
			var first = frames[0];
			var last = frames[frames.Count - 1];
			var frameCount = frames.Count;
			// The sign is first minus last, so a swipe toward smaller X gives a positive delta, as
			// in drag-to-scroll.
			var xDelta = first.X - last.X;
			return xDelta / frameCount;
		}

		/// <summary>
		/// Returns the average distance by y-axis between the input frames.
		/// </summary>
		/// <returns>The average distance by y-axis between the input frames.</returns>
		private double GetAverageYDelta() {
			var first = frames[0];
			var last = frames[frames.Count - 1];
			var frameCount = frames.Count;
			var yDelta = first.Y - last.Y;
			return yDelta / frameCount;
		}

		/// <summary>
		/// Returns the velocity.
		/// </summary>
		/// <param name="distance">The distance to be traveled.</param>
		/// <param name="time">The time, in milliseconds, for distance.</param>
		/// <returns>The velocity.</returns>
		private static double GetVelocity(double distance, double time) {
			// A single frame or identical timestamps give zero time, and this guard returns zero
			// velocity instead of dividing by zero.
			if (time == 0)
				return 0;
			else
				return distance / time;
		}

		/// <summary>
		/// Returns the average x-axis velocity between the input frames.
		/// </summary>
		/// <returns>The average x-axis velocity between the input frames.</returns>
		private double GetXVelocity() {
			var averageTimeDelta = GetAverageTimeDelta();
			var averageXDelta = GetAverageXDelta();
			return GetVelocity(averageXDelta, averageTimeDelta);
		}

		/// <summary>
		/// Returns the average y-axis velocity between the input frames.
		/// </summary>
		/// <returns>The average y-axis velocity between the input frames.</returns>
		private double GetYVelocity() {
			var averageTimeDelta = GetAverageTimeDelta();
			var averageYDelta = GetAverageYDelta();
			return GetVelocity(averageYDelta, averageTimeDelta);
		}

		/// <summary>
		/// Called when a mouse wheel scroll occurs.
		/// </summary>
		/// <param name="delta">The amount the mouse wheel has scrolled.</param>
		public void MouseWheelScroll(double delta) {
			// A wheel turn scrolls only vertically by the negated delta over a fixed 500 ms, with
			// no velocity from frames.
			if (MouseWheelScrollWithInertia != null) {
				var args = new InertiaScrollEventArgs(
					0,
					TimeSpan.FromMilliseconds(0),
					-delta,
					TimeSpan.FromMilliseconds(500)
				);
				MouseWheelScrollWithInertia(this, args);
			}
		}

		/// <summary>
		/// Called when a touch down occurs.
		/// </summary>
		/// <param name="xPosition">The position on the x-axis.</param>
		/// <param name="yPosition">The position on the y-axis.</param>
		/// <param name="timestamp">The timestamp, in milliseconds, that the input fired.</param>
		public void TouchDown(double xPosition, double yPosition, double timestamp) {
			frames.Add(new InputFrame(xPosition, yPosition, timestamp));
		}

		/// <summary>
		/// Called when a touch move occurs.
		/// </summary>
		/// <param name="xPosition">The position on the x-axis.</param>
		/// <param name="yPosition">The position on the y-axis.</param>
		/// <param name="timestamp">The timestamp, in milliseconds, that the input fired.</param>
		public void TouchMove(double xPosition, double yPosition, double timestamp) {
			// Moves are ignored until a touch down has started a gesture.
			if (frames.Count == 0)
				return;
			frames.Add(new InputFrame(xPosition, yPosition, timestamp));
			DropInputFramesIfOverLimit();
		}

		/// <summary>
		/// Called when a touch up occurs.
		/// </summary>
		public void TouchUp() {
			if (frames.Count == 0)
				return;
			try {
				var xVelocity = GetXVelocity();
				var yVelocity = GetYVelocity();
				// With the defaults, a velocity of 0.5 px/ms scrolls 150 px over 500 ms; duration
				// always uses the absolute value, so it is never negative.
				var xScrollDelta = xVelocity * VelocityDistanceRatio;
				var xTime = Math.Abs(xVelocity * VelocityTimeRatio);
				var yScrollDelta = yVelocity * VelocityDistanceRatio;
				var yTime = Math.Abs(yVelocity * VelocityTimeRatio);
				if (TouchScrollWithInertia != null) {
					var args = new InertiaScrollEventArgs(
						xScrollDelta,
						TimeSpan.FromMilliseconds(xTime),
						yScrollDelta,
						TimeSpan.FromMilliseconds(yTime)
					);
					TouchScrollWithInertia(this, args);
				}
			}
			finally {
				// Frames are cleared even if a handler throws, so the next gesture never starts
				// with stale frames.
				frames.Clear();
			}
		}

		/// <summary>
		/// Gets or sets how many pixels traveled is equivalent to velocity 1.
		/// </summary>
		/// <value>How many pixels traveled is equivalent to velocity 1.</value>
		/// <remarks>
		/// The default is 300.
		/// </remarks>
		public double VelocityDistanceRatio {
			get { return velocityDistanceRatio; }
			set  {
				velocityDistanceRatio = value;
			}
		}

		/// <summary>
		/// Gets or sets how many milliseconds is equivalent to velocity 1.
		/// </summary>
		/// <value>How many milliseconds is equivalent to velocity 1.</value>
		/// <remarks>
		/// The default is 1000.
		/// </remarks>
		public double VelocityTimeRatio {
			get { return velocityTimeRatio; }
			set {
				velocityTimeRatio = value;
			}
		}
	}
}
