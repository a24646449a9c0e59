using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Expression = System.Linq.Expressions.Expression;

namespace ArcGIS.Desktop.BusinessAnalyst.WpfCommon.Utils
{
	/// <summary>
	/// Fluent helpers for building storyboard animations from property expressions
	/// </summary>
	public static class AnimationExtensions
	{
		/// <summary>
		/// Expressions compilation was too slow, so we use cache to store already compiled expressions
		/// </summary>
		private static readonly System.Collections.Generic.Dictionary<Expression, Func<DependencyObject>> CompiledCache = new System.Collections.Generic.Dictionary<Expression, Func<DependencyObject>>();

		/// <summary>
		/// Manually sets target and target property for animation
		/// </summary>
		/// <typeparam name="T">type of animation</typeparam>
		/// <param name="timeline">animation</param>
		/// <param name="targetObject">target</param>
		/// <param name="targetProperty">target property</param>
		/// <exception cref="ArgumentNullException"></exception>
		public static T AppliedTo<T>(this T timeline, DependencyObject targetObject, string targetProperty)
			where T : Timeline
		{
			if (timeline == null)
			{
				throw new ArgumentNullException("timeline");
			}
			if (targetObject == null)
			{
				throw new ArgumentNullException("targetObject");
			}
			if (targetProperty == null)
			{
				throw new ArgumentNullException("targetProperty");
			}

			// The target is set directly rather than by name, so the storyboard needs no name
			// scope to resolve it.
			Storyboard.SetTarget(timeline, targetObject);
			Storyboard.SetTargetProperty(timeline, new PropertyPath(targetProperty));

			return timeline;
		}
		/// <summary>
		/// Automatically defines target and target property for animation
		/// </summary>
		/// <typeparam name="T">type of animation</typeparam>
		/// <typeparam name="TExp">type of property value</typeparam>
		/// <param name="timeline">animation</param>
		/// <param name="propertyExpression"></param>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		public static T AppliedTo<T, TExp>(this T timeline, Expression<Func<TExp>> propertyExpression)
			where T : Timeline
		{
			if (timeline == null)
			{
				throw new ArgumentNullException("timeline");
			}
			if (propertyExpression == null)
			{
				throw new ArgumentNullException("propertyExpression");
			}

			// A Convert node wraps the member access when the lambda's type differs from the
			// property's type, so the member is unwrapped from it.
			var memberExpression = (propertyExpression.Body as MemberExpression) ??
									((propertyExpression.Body is UnaryExpression) ? ((UnaryExpression)propertyExpression.Body).Operand as MemberExpression : null);
			if (memberExpression == null || !(memberExpression.Member is PropertyInfo))
			{
				throw new ArgumentException("Only property expression is allowed");
			}

			// Storyboard.SetTarget accepts only a DependencyObject, so the object that owns the
			// property must be one.
			if (!typeof(DependencyObject).IsAssignableFrom(memberExpression.Expression.Type))
			{
				throw new ArgumentException("Only DependencyObject is allowed in expression");
			}

			// The key is the expression for the owning object. The compiled delegate re-evaluates
			// that expression on each call, so it returns whatever object the expression points to
			// at that moment.
			if (!CompiledCache.ContainsKey(memberExpression.Expression))
			{
				CompiledCache.Add(memberExpression.Expression,
					Expression.Lambda<Func<DependencyObject>>(memberExpression.Expression).Compile());
			}
			// Only the last member name becomes the property path. For () => a.B.C the target is
			// a.B and the path is "C".
			Storyboard.SetTarget(timeline, CompiledCache[memberExpression.Expression]());
			Storyboard.SetTargetProperty(timeline, new PropertyPath(memberExpression.Member.Name));
			CompiledCache.Remove(memberExpression.Expression);

			return timeline;
		}
		
		/// <summary>
		/// Generic method for creating different animations
		/// </summary>
		public static Storyboard Animate<TProp>(this Storyboard storyboard, Expression<Func<TProp>> propertyExpression,
			TProp targetValue, double durationInSeconds, IEasingFunction easingFunction = null, TimeSpan? beginTime = null)
		{
			return Animate(storyboard, propertyExpression, targetValue, TimeSpan.FromSeconds(durationInSeconds),
				easingFunction, beginTime);
		}
		/// <summary>
		/// Generic method for creating different animations
		/// </summary>
		public static Storyboard Animate<TProp>(this Storyboard storyboard, Expression<Func<TProp>> propertyExpression,
			TProp targetValue, TimeSpan duration, IEasingFunction easingFunction = null, TimeSpan? beginTime = null,
			FillBehavior fillBehavior = FillBehavior.HoldEnd)
		{
			if (storyboard == null)
				throw new ArgumentNullException("storyboard");
			if (propertyExpression == null)
				throw new ArgumentNullException("propertyExpression");

			Timeline animation;
			// By default the whole body names the target property.
			Expression fromtoExpression = propertyExpression.Body;
			var binExp = fromtoExpression as BinaryExpression;
			TProp previousValue = default(TProp);
			//If expression looks like () => item.Property = value, 
			//we will use current property value as From value
			//First seconds we compile From part of the expression takeing it full to avoid error when assignment type is Convert
			if (binExp != null && binExp.NodeType == ExpressionType.Assign)
			{
				// The right side is evaluated once, here, and becomes From. The left side then
				// names the target property.
				previousValue = Expression.Lambda<Func<TProp>>(binExp.Right).Compile()();
				fromtoExpression = binExp.Left;
			}

			//Based on targetValue and propertyExpression type we will create one of animations
			if (typeof(TProp) == typeof(double) ||
				typeof(TProp) == typeof(float) ||
				typeof(TProp) == typeof(decimal))
			{
				// float and decimal are converted to double because DoubleAnimation holds only
				// double values.
				animation = new DoubleAnimation
				{
					To = Convert.ToDouble(targetValue),
					Duration = new Duration(duration),
					EasingFunction = easingFunction
				};
				if (beginTime.HasValue)
				{
					animation.BeginTime = beginTime;
				}

				if (binExp != null)
				{
					(animation as DoubleAnimation).From = Convert.ToDouble(previousValue);
				}
			}
			else if (typeof(TProp) == typeof(Color))
			{
				animation = new ColorAnimation
				{
					To = (Color)Convert.ChangeType(targetValue, typeof(Color)),
					Duration = new Duration(duration),
					EasingFunction = easingFunction
				};
				if (beginTime.HasValue)
				{
					animation.BeginTime = beginTime;
				}

				if (binExp != null)
				{
					(animation as ColorAnimation).From = (Color)Convert.ChangeType(previousValue, typeof(Color));
				}
			}
			else if (typeof(TProp) == typeof(Thickness))
			{
				// Without an assignment expression, this animation always starts from the fixed
				// thickness given in From, not from the property's current value.
				animation = new ThicknessAnimation()
				{
					BeginTime = beginTime,
					To = (Thickness) Convert.ChangeType(targetValue, typeof(Thickness)),
					From = new Thickness(15,15,15,0),
					Duration = new Duration(duration),
					EasingFunction = easingFunction
				};

				if (binExp != null)
				{
					(animation as ThicknessAnimation).From = (Thickness)Convert.ChangeType(previousValue, typeof(Thickness));
				}
			}
			else
			{
				// Discrete key frames jump straight to the value with no interpolation, so an
				// easing function has nothing to act on.
				if (easingFunction != null)
				{
					throw new InvalidOperationException("Can't set easing function to discrete object animation.");
				}
				// The value switches at beginTime when one is given, otherwise at the end of
				// duration. For example, 0.3 s with no beginTime switches at 0.3 s.
				var keyFrame = new DiscreteObjectKeyFrame
				{
					Value = targetValue,
					KeyTime = KeyTime.FromTimeSpan(beginTime ?? duration)
				};
				animation = new ObjectAnimationUsingKeyFrames
				{
					KeyFrames = { keyFrame }
				};
			}

			//some animations of animation should have set the FillBehavior to .Sied
			animation.FillBehavior = fillBehavior;

			// This runs after the animation is built, so an invalid expression still throws before
			// anything is added to the storyboard.
			var memberExpression = (fromtoExpression as MemberExpression) ??
									((fromtoExpression is UnaryExpression) ? ((UnaryExpression)fromtoExpression).Operand as MemberExpression : null);

			if (memberExpression == null || !(memberExpression.Member is PropertyInfo))
			{
				throw new ArgumentException("Only property expression is allowed");
			}

			if (!typeof(DependencyObject).IsAssignableFrom(memberExpression.Expression.Type))
			{
				throw new ArgumentException("Only DependencyObject is allowed in expression");
			}

			if (!CompiledCache.ContainsKey(memberExpression.Expression))
			{
				CompiledCache.Add(memberExpression.Expression,
					Expression.Lambda<Func<DependencyObject>>(memberExpression.Expression).Compile());
			}
			DependencyObject target = CompiledCache[memberExpression.Expression]();
			CompiledCache.Remove(memberExpression.Expression);

			Storyboard.SetTarget(animation, target);
			Storyboard.SetTargetProperty(animation, new PropertyPath(memberExpression.Member.Name));

			// The same storyboard is returned so that calls can be chained, as FadeIn and FadeOut
			// do.
			storyboard.Children.Add(animation);

			return storyboard;
		}

		/// <summary>
		/// Fades element in
		/// </summary>
		public static Storyboard FadeIn(this Storyboard storyboard, UIElement element, TimeSpan duration, IEasingFunction easingFunction = null, TimeSpan? beginTime = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
		{
			// Opacity goes to 1 while Visibility is set to Visible with zero duration, so without
			// a beginTime the element is visible from the start of the fade.
			return storyboard.Animate(
				() => element.Opacity,
				1,
				duration,
				easingFunction,
				beginTime,
				fillBehavior)
				.Animate(
				() => element.Visibility,
				Visibility.Visible,
				0.Seconds(),
				null,
				beginTime,
				fillBehavior);
		}

		/// <summary>
		/// Fades element out
		/// </summary>
		public static Storyboard FadeOut(this Storyboard storyboard, UIElement element, TimeSpan duration, IEasingFunction easingFunction = null, TimeSpan? beginTime = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
		{
			// The Hidden key frame falls at the end of the fade, so the element is hidden only
			// once opacity reaches 0. For example, with 0.5 s the opacity falls from 1
			// to 0 and the element is hidden at 0.5 s.
			return storyboard.Animate(
				() => element.Opacity,
				0,
				duration,
				easingFunction,
				beginTime,
				fillBehavior)
				.Animate(
				() => element.Visibility,
				Visibility.Hidden,
				duration,
				null,
				beginTime + duration,
				fillBehavior);
		}

		/// <summary>
		/// Instantly create animation timeline.
		/// Unlike storyboard emthod, doesn't stores in storyboard or assigns to any object.
		/// </summary>
		public static AnimationTimeline GetTimeline<TProp>(Expression<Func<TProp>> propertyExpression,
			TProp targetValue, double durationInSeconds, IEasingFunction easingFunction = null, TimeSpan? beginTime = null)
		{
			// The timeline is built with no target or property path. The caller must set both, for
			// example with AppliedTo, before adding it to a storyboard.
			var handcraftedTimeline = TimeSpan.FromSeconds(durationInSeconds);
			AnimationTimeline animation;
			// Only the right side of an assignment is used here, as the From value. The left side
			// is ignored because no target is set.
			var binExp = propertyExpression.Body as BinaryExpression;
			TProp fromValue = default(TProp);
			if (binExp != null && binExp.NodeType == ExpressionType.Assign)
			{
				fromValue = Expression.Lambda<Func<TProp>>(binExp.Right).Compile()();
			}

			if (typeof(TProp) == typeof(double) ||
				typeof(TProp) == typeof(float) ||
				typeof(TProp) == typeof(decimal))
			{
				animation = new DoubleAnimation
				{
					To = Convert.ToDouble(targetValue),
					Duration = new Duration(handcraftedTimeline),
					EasingFunction = easingFunction
				};
				if (beginTime.HasValue)
				{
					animation.BeginTime = beginTime;
				}

				if (binExp != null)
				{
					(animation as DoubleAnimation).From = Convert.ToDouble(fromValue);
				}
			}
			else if (typeof(TProp) == typeof(Color))
			{
				animation = new ColorAnimation
				{
					To = (Color)Convert.ChangeType(targetValue, typeof(Color)),
					Duration = new Duration(handcraftedTimeline),
					EasingFunction = easingFunction
				};
				if (beginTime.HasValue)
				{
					animation.BeginTime = beginTime;
				}
				
				if (binExp != null)
				{
					(animation as ColorAnimation).From = (Color)Convert.ChangeType(fromValue, typeof(Color));
				}
			}
			else
			{
				if (easingFunction != null)
				{
					throw new InvalidOperationException("Can't set easing function to discrete object animation.");
				}
				var keyframe = new DiscreteObjectKeyFrame(targetValue);
				if (beginTime.HasValue)
				{
					keyframe.KeyTime = KeyTime.FromTimeSpan(beginTime.Value);
				}
				animation = new ObjectAnimationUsingKeyFrames
				{
					KeyFrames = { keyframe }
				};
			}
			
			return animation;
		}
		
		/// <summary>
		/// Registers completed event often used for chains of animations
		/// </summary>
		public static Storyboard OnCompleted(this Storyboard storyboard, Action onCompletedAction)
		{
			if (storyboard == null)
			{
				throw new ArgumentNullException("storyboard");
			}
			if (onCompletedAction == null)
			{
				throw new ArgumentNullException("onCompletedAction");
			}
			//define in local variable to be able to unregister inside the event handler
			EventHandler storyboardOnCompleted = null;
			// The handler is declared null first, because a lambda cannot refer to the variable it
			// is being assigned to.
			storyboardOnCompleted = (sender, args) =>
			{
				// The handler is removed before the action runs, so it fires once per
				// registration, even if the action throws or the storyboard is started again.
				storyboard.Completed -= storyboardOnCompleted;
				onCompletedAction();
			};
			storyboard.Completed += storyboardOnCompleted;

			return storyboard;
		}

		/// <summary>
		/// Begins animation and register event on complete
		/// </summary>
		public static Storyboard Begin(this Storyboard storyboard, Action onCompletedAction)
		{
			if (storyboard == null)
			{
				throw new ArgumentNullException("storyboard");
			}
			if (onCompletedAction == null)
			{
				throw new ArgumentNullException("onCompletedAction");
			}
			// The handler is registered before starting, so Completed cannot be raised before
			// anyone is listening.
			storyboard.OnCompleted(onCompletedAction);
			storyboard.Begin();

			return storyboard;
		}
	}
}
