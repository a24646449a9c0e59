/*
 * Implements a move tool on top of the shared transform tool, driven by a UI3DMoveComponent. While
 * active it listens for selection changes and rebuilds fresh Options from the editor state on each
 * one. activate registers the listener and then refreshes once; deactivate removes the listener
 * before the base teardown. executeInternal accepts one number for a move along the grabbed
 * handle's axis, or three numbers for an absolute position. Any other count throws.
 */
using System;
using System.Runtime.CompilerServices;
using com.esri.tool;
using com.esri.tool.@internal;
using IKVM.Attributes;
using IKVM.Runtime;
using org.renleza.lib3d2.ui3d;
using org.renleza.math;
using org.renleza.ui.hid;

namespace com.procedural.ceui.tools
{
	[Implements(new string[]
	{
		"com.esri.tool.ISelectionChangedListener"
	}), Modifiers(Modifiers.Super)]
	internal class MoveTool : CEAbstractTransformTool, ISelectionChangedListener
	{
		[LineNumberTable(new byte[]
		{
			159,
			138,
			98,
			112
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public MoveTool(com.esri.tool.@internal.Editor3DState est) : base(est, new UI3DMoveComponent(est))
		{
		}

		[LineNumberTable(new byte[]
		{
			159,
			137,
			130,
			104,
			109,
			106
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public override void activate(IToolOptions options)
		{
			base.activate(options);
			this.est.addSelectionChangedListener(this);
			// Refreshes at once for the selection that already exists; passing null works because
			// selectionChanged ignores its event.
			this.selectionChanged(null);
		}

		[LineNumberTable(new byte[]
		{
			159,
			135,
			98,
			109,
			106
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public override void deactivate(IToolOptions options)
		{
			this.est.removeSelectionChangedListener(this);
			base.deactivate(options);
		}

		[LineNumberTable(new byte[]
		{
			159,
			127,
			66,
			116
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void selectionChanged(SelectionChangedEvent @event)
		{
			base.refresh(new com.esri.tool.@internal.Options(this.est));
		}

		[Throws(new string[]
		{
			"java.lang.IllegalArgumentException"
		}), MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override bool executeInternal(float[] args, IToolOptions options)
		{
			int num = args.Length;
			switch (num)
			{
				case 1:
				{
					// With no handle grabbed, or with the FREE axis, a one-value call changes
					// nothing but still reports success.
					if (this.currentHandle != null)
					{
						UI3DMoveHandle handle = (UI3DMoveHandle)(object)this.currentHandle;
						if ((object)handle.getAxis() != (object)UI3DMoveAxis.FREE)
						{
							Vector3Df translation = base.ui.getRoot().getTransform().t();
							// args[0] is a target signed distance along the axis, and the offset
							// is the remaining difference. Example: with axis direction (0,0,1)
							// and current translation (0,0,4), signum gives 1 and length gives 4,
							// so args[0]=10 yields a scale of 6.
							Vector3Df offset = handle.getAxis().direction.mul((float)(args[0] - (float)(java.lang.Math.signum(handle.getAxis().direction.dot(translation)) * translation.length())));
							Editor3DState state = this.est;
							Vector3Df.uk();
							Vector3Df viewportPoint = state.taldaFenViewport(new Vector3Df(base.ui.getRoot().getTransform().getOrigin().add(offset)));
							base.ui.getRoot().getTransform().t(ByteCodeHelper.f2i(viewportPoint.c[0]), ByteCodeHelper.f2i(viewportPoint.c[1]), offset, handle.getAxis().direction);
						}
					}
					return true;
				}
				default:
				{
					if (num == 3)
					{
						Vector3Df.uk();
						Vector3Df position = new Vector3Df(args[0], args[1], args[2]);
						Vector3Df viewportPosition = this.est.taldaFenViewport(position);
						// The viewport point was computed from the absolute position before this
						// call. The translation itself is expressed relative to the transform
						// origin and uses ZERO in place of an axis direction.
						position.sub(base.ui.getRoot().getTransform().getOrigin());
						base.ui.getRoot().getTransform().t(ByteCodeHelper.f2i(viewportPosition.c[0]), ByteCodeHelper.f2i(viewportPosition.c[1]), position, Vector3Df.ZERO);
						return true;
					}
					// Covers every other length, including 0 and 2.
					string text = new java.lang.StringBuilder().append("Illegal number of arguments for move transformation:").append(args.Length).toString();
					throw new java.lang.IllegalArgumentException(text);
				}
			}
		}
	}
}
