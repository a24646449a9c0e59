/*
 * Builds the unique value renderer for inspection point features, keyed on the Status field.
 * CreateInspectionRenderer combines a group from CreateGroup with a rotation variable from
 * SetRotationValues. CreateGroup and ChangeSymbols both get their three markers from
 * CreateSymbols. ChangeSymbols refreshes an existing renderer's symbols by matching class labels.
 * The isScene flag chooses between 3D model markers and 2D picture markers throughout, and in
 * scenes it also adds an X-axis pitch rotation.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Drone2Map.Map;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Drone2Map.Util
{
  internal class InspectionUtils
  {
    /// <summary>
    /// Lazy defers construction until Instance is first read, and its default mode ensures that
    /// only one instance is ever built, even across threads.
    /// </summary>
    private static readonly System.Lazy<InspectionUtils> _instance = new System.Lazy<InspectionUtils>(() => 
    {
      return new InspectionUtils();
    });

    internal static InspectionUtils Instance
    {
      get
      {
        return _instance.Value;
      }
    }

    /// <summary>
    /// Returns new POI feature symbology
    /// </summary>
    public CIMUniqueValueRenderer CreateInspectionRenderer(InspectionSymbologyOrientationSourceEnum orientationSource, bool isScene)
    {
      // With UseDefaultSymbol false, features whose Status matches none of the group's values get
      // no fallback symbol.
      CIMUniqueValueRenderer renderer = new CIMUniqueValueRenderer
      {
        UseDefaultSymbol = false,
        Fields = new string[] { "Status" },
        Groups = new CIMUniqueValueGroup[] { CreateGroup(isScene) }
      };
      // The rotation variable is the renderer's only visual variable, so this yields a one-element
      // array.
      renderer.VisualVariables = new List<CIMVisualVariable>() { SetRotationValues(orientationSource, isScene) }.ToArray();

      return renderer;
    }

    private CIMRotationVisualVariable SetRotationValues(InspectionSymbologyOrientationSourceEnum orientationSource, bool isScene)
    {
      CIMRotationVisualVariable rotVariable = new CIMRotationVisualVariable();

      #region Set the X and Y rotations - in 3d the X/Y value is the Pitch value
      // Only scenes tilt the symbol about X. In a map, only the Z rotation below turns the flat
      // marker.
      if (isScene)
      {
        // Any orientation source outside the three cases leaves this expression empty.
        string valueX = string.Empty;
        switch (orientationSource)
        {
          case InspectionSymbologyOrientationSourceEnum.Computed:
            valueX = "[Pitch]";
            break;
          case InspectionSymbologyOrientationSourceEnum.YPR:
            // The pitch is shifted by 90 degrees, so a YPRPitch of -90 gives an X rotation of 0.
            valueX = "90.0 + [YPRPitch]";
            break;
          case InspectionSymbologyOrientationSourceEnum.OPK:
            valueX = "[Omega]";
            break;
        }

        rotVariable.VisualVariableInfoX = new CIMVisualVariableInfo()
        {
          Expression = valueX,
          VisualVariableInfoType = VisualVariableInfoType.Expression
        };
      }
      else
      {
        rotVariable.VisualVariableInfoX = new CIMVisualVariableInfo()
        {
          VisualVariableInfoType = VisualVariableInfoType.None
        };
      }

      rotVariable.VisualVariableInfoY = new CIMVisualVariableInfo()
      {
        VisualVariableInfoType = VisualVariableInfoType.None
      };
      #endregion

      #region Z rotation
      // Unlike X, the Z rotation is set for both maps and scenes.
      string valueZ = string.Empty;
      switch (orientationSource)
      {
        case InspectionSymbologyOrientationSourceEnum.Computed:
          valueZ = "$feature.Heading";
          break;
        case InspectionSymbologyOrientationSourceEnum.YPR:
          // Adding 360 keeps negative yaws positive: a yaw of -45 gives 315, and 45 gives 405,
          // which is the same heading.
          valueZ = "360.0 + $feature.YPRYaw";
          break;
        case InspectionSymbologyOrientationSourceEnum.OPK:
          // Both branches give -Kappa modulo 360: a Kappa of -30 gives 30, and a Kappa of 30 gives
          // 330.
          valueZ = "IIf ($feature.Kappa < 0.0, $feature.Kappa * -1.0, 360.0 - $feature.Kappa)";
          break;
      }

      CIMExpressionInfo exprInfo = new CIMExpressionInfo()
      {
        Name = orientationSource.ToString(),
        Expression = valueZ,
        ReturnType = ExpressionReturnType.Numeric,
      };

      rotVariable.VisualVariableInfoZ = new CIMVisualVariableInfo()
      {
        VisualVariableInfoType = VisualVariableInfoType.Expression,
        ValueExpressionInfo = exprInfo
      };
      // Geographic rotation measures angles clockwise from north, which matches heading-style
      // values.
      rotVariable.RotationTypeZ = SymbolRotationType.Geographic;
      #endregion

      return rotVariable;
    }

    #region Renderer with Inspection Symbols
    /// <summary>
    /// The passed renderer is changed in place and returned. It is the same object, not a copy.
    /// Classes are matched by label, so a class whose label differs from the three localized
    /// strings keeps its old symbol. A null renderer fails the type test and comes back null.
    /// </summary>
    public CIMUniqueValueRenderer ChangeSymbols(CIMUniqueValueRenderer renderer, bool isScene)
    {
      (CIMMarker enabledMarker, CIMMarker disabledMarker, CIMMarker uncalibratedMarker) = CreateSymbols(isScene);

      if (renderer is CIMUniqueValueRenderer uniqueRenderer)
      {
        CIMUniqueValueRenderer newUniqueRenderer = uniqueRenderer;
        //for each group in the renderer
        foreach (CIMUniqueValueGroup group in newUniqueRenderer.Groups)
        {
          if (group is CIMUniqueValueGroup uniqueValueGroup)
          {
            //for each class in the group
            foreach (CIMUniqueValueClass cls in uniqueValueGroup.Classes)
            {
              if (cls.Label == Strings.Enabled)
              {
                cls.Symbol = SymbolFactory.Instance.ConstructPointSymbol(enabledMarker).MakeSymbolReference();
              }
              else if (cls.Label == Strings.Disabled)
              {
                cls.Symbol = SymbolFactory.Instance.ConstructPointSymbol(disabledMarker).MakeSymbolReference();
              }
              else if (cls.Label == Strings.Uncalibrated)
              {
                cls.Symbol = SymbolFactory.Instance.ConstructPointSymbol(uncalibratedMarker).MakeSymbolReference();
              }
            }
          }
        }
      }
      return renderer;
    }

    /// <summary>
    /// The enabled and disabled markers differ only in color (3D) or image (2D). The uncalibrated
    /// marker is always an 11-point circle, whether in a map or a scene.
    /// </summary>
    private (CIMMarker enabledMarker, CIMMarker disabledMarker, CIMMarker uncalibratedMarker) CreateSymbols(bool isScene)
    {
      var enabledMarker = isScene
          ? LayerUtils.Instance.ConstructInspectionSymbol3DFromResource("pack://application:,,,/ArcGIS.Desktop.Drone2Map.Resources;component/Symbols/InspectionMarker3D.obj", 16, 14, 5, CIMColor.CreateRGBColor(0, 200, 0, 100), 180, 0)
          : LayerUtils.Instance.ConstructInspectionSymbol2DFromResource("pack://application:,,,/ArcGIS.Desktop.Drone2Map.Resources;component/Images/arrow-green-16.png");

      var disabledMarker = isScene
          ? LayerUtils.Instance.ConstructInspectionSymbol3DFromResource("pack://application:,,,/ArcGIS.Desktop.Drone2Map.Resources;component/Symbols/InspectionMarker3D.obj", 16, 14, 5, CIMColor.CreateRGBColor(128, 128, 128, 100), 180, 0)
          : LayerUtils.Instance.ConstructInspectionSymbol2DFromResource("pack://application:,,,/ArcGIS.Desktop.Drone2Map.Resources;component/Images/arrow-gray-16.png");

      // The as cast can yield null, which is why the next statement uses null-conditional access.
      CIMVectorMarker uncalibratedMarker = SymbolFactory.Instance.ConstructMarker(ColorFactory.Instance.CreateRGBColor(255, 69, 0, 100), 11, SimpleMarkerStyle.Circle) as CIMVectorMarker;

      // This strips the outline from the circle's first graphic. Any failure is swallowed, and the
      // marker keeps its default outline.
      try
      {
        (uncalibratedMarker?.MarkerGraphics[0]?.Symbol as CIMPolygonSymbol)?.SetOutlineColor(CIMColor.NoColor());
      }
      catch { }

      return (enabledMarker, disabledMarker, uncalibratedMarker);
    }
    #endregion

    /// <summary>
    /// Create a group with 3 different classes based on the POI Status
    /// </summary>
    private CIMUniqueValueGroup CreateGroup(bool isScene)
    {
      (CIMMarker enabledMarker, CIMMarker disabledMarker, CIMMarker uncalibratedMarker) = CreateSymbols(isScene);

      // Add a group with the appropriate symbology
      CIMUniqueValueGroup group = new CIMUniqueValueGroup
      {
        Heading = Strings.Status,
        // Create a class for each status and add it to the group
        Classes = new CIMUniqueValueClass[]
          {
            new CIMUniqueValueClass
            {
              // ChangeSymbols matches these labels. The FieldValues must equal the stored Status
              // values. Note that the uncalibrated class matches the dropped tag value.
              Label = Strings.Enabled,
              Symbol = SymbolFactory.Instance.ConstructPointSymbol(enabledMarker).MakeSymbolReference(),
              Values = new CIMUniqueValue[1] { new CIMUniqueValue { FieldValues = new string[] { Strings.TagValueEnabled } } }
            },
            new CIMUniqueValueClass
            {
              Label = Strings.Disabled,
              Symbol = SymbolFactory.Instance.ConstructPointSymbol(disabledMarker).MakeSymbolReference(),
              Values = new CIMUniqueValue[1] { new CIMUniqueValue { FieldValues = new string[] { Strings.TagValueDisabled } } }
            },
            new CIMUniqueValueClass
            {
              Label = Strings.Uncalibrated,
              Symbol = SymbolFactory.Instance.ConstructPointSymbol(uncalibratedMarker).MakeSymbolReference(),
              Values = new CIMUniqueValue[1] { new CIMUniqueValue { FieldValues = new string[] { Strings.TagValueDropped } } }
            }
          }
      };

      return group;
    }
  }
}
