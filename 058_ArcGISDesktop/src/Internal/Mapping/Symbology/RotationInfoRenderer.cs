/*
 * Three view models link one attribute-driven part of a symbol's CIM visual variable to the field
 * and expression editor inherited from AdvancedFieldViewModel: a single rotation axis,
 * transparency, or color. Each Initialize reads the variable into the inherited Expression,
 * ExpressionInfo and VisualVariableInfoType, with Initialized held false until the base Initialize
 * has been awaited. UpdateVisualVariableProperties later writes those values back into a variable
 * of the same kind and returns false without changing anything when the variable is null, of
 * another type or lacks the needed info. The rotation model also keeps a random range, and its
 * setters trigger Update only once the model is initialized.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Views;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Edits the X, Y or Z info of a CIMRotationVisualVariable, with the axis fixed at
	/// construction; its option list offers NONE and RANDOM.
	/// </summary>
	internal class RotationFieldViewModel : AdvancedFieldViewModel
	{
		/// <summary>
		/// Default random range of 0 to 360, which Initialize also restores when the stored info is
		/// not Random or holds the range 0 to 1.
		/// </summary>
		private double _randomMin = 0;
		private double _randomMax = 360;

		/// <summary>
		/// Stays None only if the constructor is given None, in which case Initialize throws and
		/// UpdateVisualVariableProperties returns false.
		/// </summary>
		private RotationInfoAxis _axis = RotationInfoAxis.None;

		public RotationFieldViewModel(IFieldUpdatedCallBack parent, string label, RotationInfoAxis axis, bool showEditExpression, bool layerHasJoins)
			: base(parent, label, new List<string>() { SymbolizerAttributeDrivenViewModel.NONE, SymbolizerAttributeDrivenViewModel.RANDOM }, false, showEditExpression, layerHasJoins)
		{
			_axis = axis;
		}

		~RotationFieldViewModel()
		{
			Dispose(true);
		}

		public double RandomMinimum
		{
			get
			{
				return _randomMin;
			}
			set
			{
				// SetProperty returns true only when the value changes, and Update runs only after
				// initialization, so the assignments made inside Initialize never start an Update.
				if (SetProperty(ref _randomMin, value, () => RandomMinimum))
				{
					if (Initialized)
						Util.NonAwaitCall(() => Update());
				}
			}
		}

		public double RandomMaximum
		{
			get
			{
				return _randomMax;
			}
			set
			{
				if (SetProperty(ref _randomMax, value, () => RandomMaximum))
				{
					if (Initialized)
						Util.NonAwaitCall(() => Update());
				}
			}
		}

		public override async Task Initialize(CIMVisualVariable visualVariable)
		{
			if (visualVariable == null)
				throw new Exception("RotationFieldViewModel : Initialize failed, visualVariable is null");

			CIMRotationVisualVariable rotationVariable = visualVariable as CIMRotationVisualVariable;
			if (rotationVariable == null)
				throw new Exception("RotationFieldViewModel : Initialize failed, sizeVisualVariable is null");

			if (_axis == RotationInfoAxis.None)
				throw new Exception("RotationFieldViewModel : Initialize failed, Rotation axis not set");

			// Cleared first so that the RandomMinimum and RandomMaximum assignments below do not
			// call Update while loading.
			Initialized = false;

			CIMVisualVariableInfo variableInfo = null;
			switch (_axis)
			{
				case RotationInfoAxis.X:
					variableInfo = rotationVariable.VisualVariableInfoX;
					break;
				case RotationInfoAxis.Y:
					variableInfo = rotationVariable.VisualVariableInfoY;
					break;
				case RotationInfoAxis.Z:
					variableInfo = rotationVariable.VisualVariableInfoZ;
					break;
				default:
					break;
			}
			// A None axis falls through the switch, but that case has already thrown, so this
			// catches an axis whose info object is missing.
			if (variableInfo == null)
				throw new Exception("RotationFieldViewModel : Initialize failed, visualVariableInfo is null");

			VisualVariableInfoType = variableInfo.VisualVariableInfoType;
			Expression = variableInfo.Expression;
			ExpressionInfo = variableInfo.ValueExpressionInfo;

			// With neither an expression string nor an info object, an empty CIMExpressionInfo is
			// created so the editor always has one to work on.
			if (String.IsNullOrEmpty(Expression) && ExpressionInfo == null)
				ExpressionInfo = new CIMExpressionInfo();

			// Example: a Random info holding 0 and 1 loads as 0 to 360, while a Random info
			// holding 10 and 90 keeps 10 and 90; any non-Random info loads as 0 to 360.
			if (variableInfo.VisualVariableInfoType != VisualVariableInfoType.Random || (variableInfo.RandomMin == 0 && variableInfo.RandomMax == 1))
			{
				RandomMinimum = 0;
				RandomMaximum = 360;
			}
			else
			{
				RandomMinimum = variableInfo.RandomMin;
				RandomMaximum = variableInfo.RandomMax;
			}

			await base.Initialize(visualVariable);

			Initialized = true;
		}

		public override bool UpdateVisualVariableProperties(ref CIMVisualVariable visualVariable)
		{
			if (visualVariable == null)
				return false;

			CIMRotationVisualVariable rotationVisualVariable = visualVariable as CIMRotationVisualVariable;
			if (rotationVisualVariable == null)
				return false;
			if (_axis == RotationInfoAxis.None)
				return false;

			CIMVisualVariableInfo variableInfo = null;
			switch (_axis)
			{
				case RotationInfoAxis.X:
					variableInfo = rotationVisualVariable.VisualVariableInfoX;
					break;
				case RotationInfoAxis.Y:
					variableInfo = rotationVisualVariable.VisualVariableInfoY;
					break;
				case RotationInfoAxis.Z:
					variableInfo = rotationVisualVariable.VisualVariableInfoZ;
					break;
				default:
					break;
			}

			if (variableInfo == null)
				return false;

			// All five values are written, including the random range, whatever
			// VisualVariableInfoType is selected.
			variableInfo.Expression = Expression;
			variableInfo.ValueExpressionInfo = ExpressionInfo;
			variableInfo.RandomMax = RandomMaximum;
			variableInfo.RandomMin = RandomMinimum;
			variableInfo.VisualVariableInfoType = VisualVariableInfoType;
			return true;
		}

		public override void Dispose(bool gargabeCollector)
		{
			// A model that was never fully initialized, or was already disposed, skips base
			// disposal; the finalizer reaches this path too.
			if (Disposed || !Initialized)
				return;

			base.Dispose(gargabeCollector);
		}
	}

	/// <summary>
	/// Edits a CIMTransparencyVisualVariable, offering only NONE, and works purely through
	/// ExpressionInfo.
	/// </summary>
	internal class TransparencyFieldViewModel : AdvancedFieldViewModel
	{
		public TransparencyFieldViewModel(IFieldUpdatedCallBack parent, string label, bool showEditExpression, bool layerHasJoins)
			: base(parent, label, new List<string>() { SymbolizerAttributeDrivenViewModel.NONE }, true, showEditExpression, layerHasJoins)
		{
		}

		~TransparencyFieldViewModel()
		{
			Dispose(true);
		}

		public override async Task Initialize(CIMVisualVariable visualVariable)
		{
			if (visualVariable == null)
				throw new Exception("TransparencyFieldViewModel : Initialize failed, visualVariable is null");

			CIMTransparencyVisualVariable transparencyVisualVariable = visualVariable as CIMTransparencyVisualVariable;
			if (transparencyVisualVariable == null)
				throw new Exception("TransparencyFieldViewModel : Initialize failed, sizeVisualVariable is null");

			Initialized = false;

			// Expression is never used for transparency; only ExpressionInfo carries the value.
			Expression = null;
			ExpressionInfo = transparencyVisualVariable.ValueExpressionInfo;

			if (ExpressionInfo == null)
				ExpressionInfo = new CIMExpressionInfo();

			string updatedExpression = null;
			// A stored field name takes precedence: it is turned into an Arcade expression (taking
			// joins into account), replacing any stored ExpressionInfo, and titled with the
			// FormatCustom resource.
			if (!String.IsNullOrEmpty(transparencyVisualVariable.Field))
			{
				updatedExpression = SymbolizerUtils.MakeArcadeExpressionFromFieldName(transparencyVisualVariable.Field, _layerHasJoins);
				Expression = null;
				ExpressionInfo = new CIMExpressionInfo();
				ExpressionInfo.Expression = updatedExpression;
				ExpressionInfo.Title = SymbolizerRes.FormatCustom;
			}
			else
			{
				updatedExpression = ExpressionInfo.Expression;
			}

			// The type comes from the resulting expression text: empty gives None, anything else
			// gives Expression.
			if (String.IsNullOrEmpty(updatedExpression))
				VisualVariableInfoType = VisualVariableInfoType.None;
			else
				VisualVariableInfoType = VisualVariableInfoType.Expression;

			await base.Initialize(visualVariable);

			Initialized = true;
		}

		public override bool UpdateVisualVariableProperties(ref CIMVisualVariable visualVariable)
		{
			if (visualVariable == null)
				return false;

			CIMTransparencyVisualVariable transparencyVisualVariable = visualVariable as CIMTransparencyVisualVariable;
			if (transparencyVisualVariable == null)
				return false;

			// ValueExpressionInfo is written back and the variable's Field is cleared, since the
			// field was converted into the expression on load.
			transparencyVisualVariable.ValueExpressionInfo = ExpressionInfo;
			transparencyVisualVariable.Field = null;
			return true;
		}

		public override void Dispose(bool gargabeCollector)
		{
			if (Disposed || !Initialized)
				return;

			base.Dispose(gargabeCollector);
		}
	}

	/// <summary>
	/// Edits the Expression and ValueExpressionInfo of a CIMColorVisualVariable, offering only
	/// NONE.
	/// </summary>
	internal class ColorFieldViewModel : AdvancedFieldViewModel
	{
		public ColorFieldViewModel(IFieldUpdatedCallBack parent, string label, bool showEditExpression, bool layerHasJoins)
			: base(parent, label, new List<string>() { SymbolizerAttributeDrivenViewModel.NONE }, false, showEditExpression, layerHasJoins)
		{
		}

		~ColorFieldViewModel()
		{
			Dispose(true);
		}

		public override async Task Initialize(CIMVisualVariable visualVariable)
		{
			if (visualVariable == null)
				throw new Exception("ColorFieldViewModel : Initialize failed, visualVariable is null");

			CIMColorVisualVariable sizeVisualVariable = visualVariable as CIMColorVisualVariable;
			if (sizeVisualVariable == null)
				throw new Exception("ColorFieldViewModel : Initialize failed, sizeVisualVariable is null");

			Initialized = false;

			Expression = sizeVisualVariable.Expression;
			ExpressionInfo = sizeVisualVariable.ValueExpressionInfo;

			// When ExpressionInfo exists, its expression decides the type instead of the
			// Expression string.
			string updatedExpression = Expression;
			if (ExpressionInfo != null)
				updatedExpression = ExpressionInfo.Expression;

			if (String.IsNullOrEmpty(Expression) && ExpressionInfo == null)
				ExpressionInfo = new CIMExpressionInfo();

			// Example: an expression equal to the text "None" counts as no expression; the
			// comparison is case-sensitive, so "none" would still give Expression.
			if (String.IsNullOrEmpty(updatedExpression) || String.Compare(updatedExpression, VisualVariableInfoType.None.ToString()) == 0)
				VisualVariableInfoType = VisualVariableInfoType.None;
			else
				VisualVariableInfoType = VisualVariableInfoType.Expression;

			await base.Initialize(visualVariable);

			Initialized = true;
		}

		public override bool UpdateVisualVariableProperties(ref CIMVisualVariable visualVariable)
		{
			if (visualVariable == null)
				return false;

			CIMColorVisualVariable sizeVisualVariable = visualVariable as CIMColorVisualVariable;
			if (sizeVisualVariable == null)
				return false;

			// Both properties are written back as they stand, including a null Expression.
			sizeVisualVariable.Expression = Expression;
			sizeVisualVariable.ValueExpressionInfo = ExpressionInfo;
			return true;
		}

		public override void Dispose(bool gargabeCollector)
		{
			if (Disposed || !Initialized)
				return;

			base.Dispose(gargabeCollector);
		}
	}
}
