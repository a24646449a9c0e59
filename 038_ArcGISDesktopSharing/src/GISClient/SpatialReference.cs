using System.Xml.Serialization;

namespace GISClient;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(UnknownCoordinateSystem))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(GeographicCoordinateSystem))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(ProjectedCoordinateSystem))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(ImageCoordinateSystem))]
public abstract class SpatialReference {
    
    private string wKTField;
    
    private double xOriginField;

    private bool xOriginFieldSpecified;
    
    private double yOriginField;

    private bool yOriginFieldSpecified;
    
    private double xYScaleField;

    private bool xYScaleFieldSpecified;
    
    private double zOriginField;

    private bool zOriginFieldSpecified;
    
    private double zScaleField;

    private bool zScaleFieldSpecified;
    
    private double mOriginField;

    private bool mOriginFieldSpecified;
    
    private double mScaleField;

    private bool mScaleFieldSpecified;
    
    private double xYToleranceField;

    private bool xYToleranceFieldSpecified;
    
    private double zToleranceField;

    private bool zToleranceFieldSpecified;
    
    private double mToleranceField;

    private bool mToleranceFieldSpecified;
    
    private bool highPrecisionField;

    private bool highPrecisionFieldSpecified;
    
    private double leftLongitudeField;

    private bool leftLongitudeFieldSpecified;
    
    private int wKIDField;

    private bool wKIDFieldSpecified;
    
    private int latestWKIDField;

    private bool latestWKIDFieldSpecified;
    
    private int vCSWKIDField;

    private bool vCSWKIDFieldSpecified;
    
    private int latestVCSWKIDField;

    private bool latestVCSWKIDFieldSpecified;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string WKT {
        get => this.wKTField;
        set => this.wKTField = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double XOrigin {
        get => this.xOriginField;
        set => this.xOriginField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool XOriginSpecified {
        get => this.xOriginFieldSpecified;
        set => this.xOriginFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double YOrigin {
        get => this.yOriginField;
        set => this.yOriginField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool YOriginSpecified {
        get => this.yOriginFieldSpecified;
        set => this.yOriginFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double XYScale {
        get => this.xYScaleField;
        set => this.xYScaleField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool XYScaleSpecified {
        get => this.xYScaleFieldSpecified;
        set => this.xYScaleFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double ZOrigin {
        get => this.zOriginField;
        set => this.zOriginField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ZOriginSpecified {
        get => this.zOriginFieldSpecified;
        set => this.zOriginFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double ZScale {
        get => this.zScaleField;
        set => this.zScaleField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ZScaleSpecified {
        get => this.zScaleFieldSpecified;
        set => this.zScaleFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double MOrigin {
        get => this.mOriginField;
        set => this.mOriginField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool MOriginSpecified {
        get => this.mOriginFieldSpecified;
        set => this.mOriginFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double MScale {
        get => this.mScaleField;
        set => this.mScaleField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool MScaleSpecified {
        get => this.mScaleFieldSpecified;
        set => this.mScaleFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double XYTolerance {
        get => this.xYToleranceField;
        set => this.xYToleranceField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool XYToleranceSpecified {
        get => this.xYToleranceFieldSpecified;
        set => this.xYToleranceFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double ZTolerance {
        get => this.zToleranceField;
        set => this.zToleranceField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ZToleranceSpecified {
        get => this.zToleranceFieldSpecified;
        set => this.zToleranceFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double MTolerance {
        get => this.mToleranceField;
        set => this.mToleranceField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool MToleranceSpecified {
        get => this.mToleranceFieldSpecified;
        set => this.mToleranceFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool HighPrecision {
        get => this.highPrecisionField;
        set => this.highPrecisionField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool HighPrecisionSpecified {
        get => this.highPrecisionFieldSpecified;
        set => this.highPrecisionFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double LeftLongitude {
        get => this.leftLongitudeField;
        set => this.leftLongitudeField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LeftLongitudeSpecified {
        get => this.leftLongitudeFieldSpecified;
        set => this.leftLongitudeFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int WKID {
        get => this.wKIDField;
        set => this.wKIDField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool WKIDSpecified {
        get => this.wKIDFieldSpecified;
        set => this.wKIDFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int LatestWKID {
        get => this.latestWKIDField;
        set => this.latestWKIDField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LatestWKIDSpecified {
        get => this.latestWKIDFieldSpecified;
        set => this.latestWKIDFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int VCSWKID {
        get => this.vCSWKIDField;
        set => this.vCSWKIDField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool VCSWKIDSpecified {
        get => this.vCSWKIDFieldSpecified;
        set => this.vCSWKIDFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int LatestVCSWKID {
        get => this.latestVCSWKIDField;
        set => this.latestVCSWKIDField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LatestVCSWKIDSpecified {
        get => this.latestVCSWKIDFieldSpecified;
        set => this.latestVCSWKIDFieldSpecified = value;
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
public class UnknownCoordinateSystem : SpatialReference {
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
public class GeographicCoordinateSystem : SpatialReference {
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
public class ProjectedCoordinateSystem : SpatialReference {
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
public class ImageCoordinateSystem : SpatialReference {

    private string nameField;

    private string aliasField;

    private string abbreviationField;

    private string remarksField;

    private GeodataXform geodataXformField;

    private Envelope extentField;

    private Envelope nativeExtentField;

    private double dxField;

    private bool dxFieldSpecified;

    private double dyField;

    private bool dyFieldSpecified;

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Name
    {
        get => this.nameField;
        set => this.nameField = value;
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Alias
    {
        get => this.aliasField;
        set => this.aliasField = value;
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Abbreviation
    {
        get => this.abbreviationField;
        set => this.abbreviationField = value;
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Remarks
    {
        get => this.remarksField;
        set => this.remarksField = value;
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public GeodataXform GeodataXform
    {
        get => this.geodataXformField;
        set => this.geodataXformField = value;
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Envelope Extent
    {
        get => this.extentField;
        set => this.extentField = value;
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Envelope NativeExtent
    {
        get => this.nativeExtentField;
        set => this.nativeExtentField = value;
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double Dx
    {
        get => this.dxField;
        set => this.dxField = value;
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DxSpecified
    {
        get => this.dxFieldSpecified;
        set => this.dxFieldSpecified = value;
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double Dy
    {
        get => this.dyField;
        set => this.dyField = value;
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DySpecified
    {
        get => this.dyFieldSpecified;
        set => this.dyFieldSpecified = value;
    }
}
