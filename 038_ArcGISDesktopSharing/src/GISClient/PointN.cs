using System.Xml.Serialization;

namespace GISClient;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
public class PointN : Point {
    
    private double xField;
    
    private double yField;
    
    private double mField;

    private bool mFieldSpecified;
    
    private double zField;

    private bool zFieldSpecified;
    
    private int idField;

    private bool idFieldSpecified;
    
    private SpatialReference spatialReferenceField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double X {
        get => this.xField;
        set => this.xField = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double Y {
        get => this.yField;
        set => this.yField = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double M {
        get => this.mField;
        set => this.mField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool MSpecified {
        get => this.mFieldSpecified;
        set => this.mFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double Z {
        get => this.zField;
        set => this.zField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ZSpecified {
        get => this.zFieldSpecified;
        set => this.zFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int ID {
        get => this.idField;
        set => this.idField = value;
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IDSpecified {
        get => this.idFieldSpecified;
        set => this.idFieldSpecified = value;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public SpatialReference SpatialReference {
        get => this.spatialReferenceField;
        set => this.spatialReferenceField = value;
    }
}
