using System.Xml.Serialization;

namespace GISClient;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeXform))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(CoordinateXform))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(GeometricXform))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(LSRXform))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(FrameXform))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(ProjectiveXform))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(PolynomialXform))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(RPCXform))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(IdentityXform))]
public class GeodataXform {
    
    private string nameField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Name {
        get => this.nameField;
        set => this.nameField = value;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
public class CompositeXform : GeodataXform {
    
    private GeodataXform xF_0Field;
    
    private GeodataXform xF_1Field;
    
    private GeodataXform xF_2Field;
    
    private GeodataXform xF_3Field;
    
    private GeodataXform xF_4Field;
    
    private GeodataXform xF_5Field;
    
    private GeodataXform xF_6Field;
    
    private GeodataXform xF_7Field;
    
    private GeodataXform xF_8Field;
    
    private GeodataXform xF_9Field;
    
    private bool requireDEMField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public GeodataXform XF_0 {
        get => this.xF_0Field;
        set => this.xF_0Field = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public GeodataXform XF_1 {
        get => this.xF_1Field;
        set => this.xF_1Field = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public GeodataXform XF_2 {
        get => this.xF_2Field;
        set => this.xF_2Field = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public GeodataXform XF_3 {
        get => this.xF_3Field;
        set => this.xF_3Field = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public GeodataXform XF_4 {
        get => this.xF_4Field;
        set => this.xF_4Field = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public GeodataXform XF_5 {
        get => this.xF_5Field;
        set => this.xF_5Field = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public GeodataXform XF_6 {
        get => this.xF_6Field;
        set => this.xF_6Field = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public GeodataXform XF_7 {
        get => this.xF_7Field;
        set => this.xF_7Field = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public GeodataXform XF_8 {
        get => this.xF_8Field;
        set => this.xF_8Field = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public GeodataXform XF_9 {
        get => this.xF_9Field;
        set => this.xF_9Field = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool RequireDEM {
        get => this.requireDEMField;
        set => this.requireDEMField = value;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
public class CoordinateXform : GeodataXform {
    
    private bool approximationField;

    private bool approximationFieldSpecified;
    
    private bool recalculateToleranceField;

    private bool recalculateToleranceFieldSpecified;
    
    private double toleranceField;

    private bool toleranceFieldSpecified;
    
    private int gridSizeField;

    private bool gridSizeFieldSpecified;
    
    private SpatialReference spatialReferenceField;
    
    private SpatialReference inputSpatialReferenceField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool Approximation {
        get => this.approximationField;
        set => this.approximationField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ApproximationSpecified {
        get => this.approximationFieldSpecified;
        set => this.approximationFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool RecalculateTolerance {
        get => this.recalculateToleranceField;
        set => this.recalculateToleranceField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool RecalculateToleranceSpecified {
        get => this.recalculateToleranceFieldSpecified;
        set => this.recalculateToleranceFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double Tolerance {
        get => this.toleranceField;
        set => this.toleranceField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ToleranceSpecified {
        get => this.toleranceFieldSpecified;
        set => this.toleranceFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int GridSize {
        get => this.gridSizeField;
        set => this.gridSizeField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool GridSizeSpecified {
        get => this.gridSizeFieldSpecified;
        set => this.gridSizeFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public SpatialReference SpatialReference {
        get => this.spatialReferenceField;
        set => this.spatialReferenceField = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public SpatialReference InputSpatialReference {
        get => this.inputSpatialReferenceField;
        set => this.inputSpatialReferenceField = value;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
public class GeometricXform : GeodataXform {
    
    private SpatialReference spatialReferenceField;
    
    private double[] coefficientsField;
    
    private double[] projectiveParametersField;
    
    private double cellsizeRatioField;

    private bool cellsizeRatioFieldSpecified;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public SpatialReference SpatialReference {
        get => this.spatialReferenceField;
        set => this.spatialReferenceField = value;
    }
    
    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlArrayItemAttribute("Double", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public double[] Coefficients {
        get => this.coefficientsField;
        set => this.coefficientsField = value;
    }
    
    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlArrayItemAttribute("Double", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public double[] ProjectiveParameters {
        get => this.projectiveParametersField;
        set => this.projectiveParametersField = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double CellsizeRatio {
        get => this.cellsizeRatioField;
        set => this.cellsizeRatioField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CellsizeRatioSpecified {
        get => this.cellsizeRatioFieldSpecified;
        set => this.cellsizeRatioFieldSpecified = value;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
public class LSRXform : GeodataXform {
    
    private SpatialReference spatialReferenceField;
    
    private Point perspectiveCenterField;
    
    private double[] rotationMatrixField;
    
    private double flatteningField;
    
    private double equatorialRadiusField;

    private bool equatorialRadiusFieldSpecified;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public SpatialReference SpatialReference {
        get => this.spatialReferenceField;
        set => this.spatialReferenceField = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Point PerspectiveCenter {
        get => this.perspectiveCenterField;
        set => this.perspectiveCenterField = value;
    }
    
    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlArrayItemAttribute("Double", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public double[] RotationMatrix {
        get => this.rotationMatrixField;
        set => this.rotationMatrixField = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double Flattening {
        get => this.flatteningField;
        set => this.flatteningField = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double EquatorialRadius {
        get => this.equatorialRadiusField;
        set => this.equatorialRadiusField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool EquatorialRadiusSpecified {
        get => this.equatorialRadiusFieldSpecified;
        set => this.equatorialRadiusFieldSpecified = value;
    }
}
