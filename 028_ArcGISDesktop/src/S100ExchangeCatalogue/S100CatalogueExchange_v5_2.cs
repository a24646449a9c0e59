namespace S100ExchangeCatalogue
{
    using System;
    using System.Xml.Serialization;


    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemChoiceType {

        /// <remarks/>
        conversionToPreferredUnit,

        /// <remarks/>
        roughConversionToPreferredUnit,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://standards.iso.org/iso/19115/-3/mcc/1.0", IncludeInSchema = false)]
    public enum ItemChoiceType1 {

        /// <remarks/>
        attributeInstances,

        /// <remarks/>
        attributes,

        /// <remarks/>
        dataset,

        /// <remarks/>
        featureInstances,

        /// <remarks/>
        features,

        /// <remarks/>
        other,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemChoiceType2 {

        /// <remarks/>
        coordinates,

        /// <remarks/>
        pointProperty,

        /// <remarks/>
        pointRep,

        /// <remarks/>
        pos,

        /// <remarks/>
        posList,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://standards.iso.org/iso/19115/-3/mri/1.0", IncludeInSchema = false)]
    public enum ItemChoiceType3 {

        /// <remarks/>
        angularDistance,

        /// <remarks/>
        distance,

        /// <remarks/>
        equivalentScale,

        /// <remarks/>
        levelOfDetail,

        /// <remarks/>
        vertical,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemChoiceType4 {

        /// <remarks/>
        fileName,

        /// <remarks/>
        fileReference,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemChoiceType5 {

        /// <remarks/>
        booleanValue,

        /// <remarks/>
        dmsAngleValue,

        /// <remarks/>
        integerValue,

        /// <remarks/>
        integerValueList,

        /// <remarks/>
        stringValue,

        /// <remarks/>
        value,

        /// <remarks/>
        valueFile,

        /// <remarks/>
        valueList,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemsChoiceType {

        /// <remarks/>
        coordinates,

        /// <remarks/>
        pointProperty,

        /// <remarks/>
        pointRep,

        /// <remarks/>
        pos,

        /// <remarks/>
        posList,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemsChoiceType1 {

        /// <remarks/>
        coordinates,

        /// <remarks/>
        pointProperty,

        /// <remarks/>
        pointRep,

        /// <remarks/>
        pos,

        /// <remarks/>
        posList,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemsChoiceType10 {

        /// <remarks/>
        decimalMinutes,

        /// <remarks/>
        minutes,

        /// <remarks/>
        seconds,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.isotc211.org/2005/gmd", IncludeInSchema = false)]
    public enum ItemsChoiceType11 {

        /// <remarks/>
        attributeInstances,

        /// <remarks/>
        attributes,

        /// <remarks/>
        dataset,

        /// <remarks/>
        featureInstances,

        /// <remarks/>
        features,

        /// <remarks/>
        other,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemsChoiceType2 {

        /// <remarks/>
        coordinates,

        /// <remarks/>
        pointProperty,

        /// <remarks/>
        pointRep,

        /// <remarks/>
        pos,

        /// <remarks/>
        posList,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemsChoiceType3 {

        /// <remarks/>
        coordinates,

        /// <remarks/>
        pointProperty,

        /// <remarks/>
        pointRep,

        /// <remarks/>
        pos,

        /// <remarks/>
        posList,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemsChoiceType4 {

        /// <remarks/>
        coordinates,

        /// <remarks/>
        pointProperty,

        /// <remarks/>
        pointRep,

        /// <remarks/>
        pos,

        /// <remarks/>
        posList,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemsChoiceType5 {

        /// <remarks/>
        coordinates,

        /// <remarks/>
        pointProperty,

        /// <remarks/>
        pointRep,

        /// <remarks/>
        pos,

        /// <remarks/>
        posList,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemsChoiceType6 {

        /// <remarks/>
        coordinates,

        /// <remarks/>
        pointProperty,

        /// <remarks/>
        pointRep,

        /// <remarks/>
        pos,

        /// <remarks/>
        posList,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemsChoiceType7 {

        /// <remarks/>
        axisLabels,

        /// <remarks/>
        axisName,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemsChoiceType8 {

        /// <remarks/>
        coordinates,

        /// <remarks/>
        lowerCorner,

        /// <remarks/>
        pos,

        /// <remarks/>
        upperCorner,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2", IncludeInSchema = false)]
    public enum ItemsChoiceType9 {

        /// <remarks/>
        horizontalAngle,

        /// <remarks/>
        vector,

        /// <remarks/>
        verticalAngle,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2")]
    public enum KnotTypesType {

        /// <remarks/>
        uniform,

        /// <remarks/>
        quasiUniform,

        /// <remarks/>
        piecewiseBezier,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://standards.iso.org/iso/19115/-3/mri/1.0")]
    [System.Xml.Serialization.XmlRootAttribute("MD_TopicCategoryCode", IsNullable = false, Namespace = "http://standards.iso.org/iso/19115/-3/mri/1.0")]
    public enum MD_TopicCategoryCode_Type {

        /// <remarks/>
        farming,

        /// <remarks/>
        biota,

        /// <remarks/>
        boundaries,

        /// <remarks/>
        climatologyMeteorologyAtmosphere,

        /// <remarks/>
        economy,

        /// <remarks/>
        elevation,

        /// <remarks/>
        environment,

        /// <remarks/>
        geoscientificInformation,

        /// <remarks/>
        health,

        /// <remarks/>
        imageryBaseMapsEarthCover,

        /// <remarks/>
        intelligenceMilitary,

        /// <remarks/>
        inlandWaters,

        /// <remarks/>
        location,

        /// <remarks/>
        oceans,

        /// <remarks/>
        planningCadastre,

        /// <remarks/>
        society,

        /// <remarks/>
        structure,

        /// <remarks/>
        transportation,

        /// <remarks/>
        utilitiesCommunication,

        /// <remarks/>
        extraTerrestrial,

        /// <remarks/>
        disaster,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.isotc211.org/2005/gmd")]
    [System.Xml.Serialization.XmlRootAttribute("MD_PixelOrientationCode", IsNullable = false, Namespace = "http://www.isotc211.org/2005/gmd")]
    public enum MD_PixelOrientationCode_Type {

        /// <remarks/>
        center,

        /// <remarks/>
        lowerLeft,

        /// <remarks/>
        lowerRight,

        /// <remarks/>
        upperRight,

        /// <remarks/>
        upperLeft,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.isotc211.org/2005/gmd")]
    [System.Xml.Serialization.XmlRootAttribute("MD_ObligationCode", IsNullable = false, Namespace = "http://www.isotc211.org/2005/gmd")]
    public enum MD_ObligationCode_Type {

        /// <remarks/>
        mandatory,

        /// <remarks/>
        optional,

        /// <remarks/>
        conditional,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml/3.2")]
    public enum CompassPointEnumeration {
        
        /// <remarks/>
        N,
        
        /// <remarks/>
        NNE,
        
        /// <remarks/>
        NE,
        
        /// <remarks/>
        ENE,
        
        /// <remarks/>
        E,
        
        /// <remarks/>
        ESE,
        
        /// <remarks/>
        SE,
        
        /// <remarks/>
        SSE,
        
        /// <remarks/>
        S,
        
        /// <remarks/>
        SSW,
        
        /// <remarks/>
        SW,
        
        /// <remarks/>
        WSW,
        
        /// <remarks/>
        W,
        
        /// <remarks/>
        WNW,
        
        /// <remarks/>
        NW,
        
        /// <remarks/>
        NNW,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MD_TopicCategoryCode_Type", Namespace="http://www.isotc211.org/2005/gmd")]
    [System.Xml.Serialization.XmlRootAttribute("MD_TopicCategoryCode", IsNullable=false, Namespace="http://www.isotc211.org/2005/gmd")]
    public enum MD_TopicCategoryCode_Type1 {
        
        /// <remarks/>
        farming,
        
        /// <remarks/>
        biota,
        
        /// <remarks/>
        boundaries,
        
        /// <remarks/>
        climatologyMeteorologyAtmosphere,
        
        /// <remarks/>
        economy,
        
        /// <remarks/>
        elevation,
        
        /// <remarks/>
        environment,
        
        /// <remarks/>
        geoscientificInformation,
        
        /// <remarks/>
        health,
        
        /// <remarks/>
        imageryBaseMapsEarthCover,
        
        /// <remarks/>
        intelligenceMilitary,
        
        /// <remarks/>
        inlandWaters,
        
        /// <remarks/>
        location,
        
        /// <remarks/>
        oceans,
        
        /// <remarks/>
        planningCadastre,
        
        /// <remarks/>
        society,
        
        /// <remarks/>
        structure,
        
        /// <remarks/>
        transportation,
        
        /// <remarks/>
        utilitiesCommunication,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.iho.int/s100/xc/5.2")]
    public enum S100_CatalogueScope {

        /// <remarks/>
        featureCatalogue,

        /// <remarks/>
        portrayalCatalogue,

        /// <remarks/>
        interoperabilityCatalogue,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.iho.int/s100/se/5.2")]
    public enum DataStatus {

        /// <remarks/>
        unencrypted,

        /// <remarks/>
        compressed,

        /// <remarks/>
        encrypted,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://www.opengis.net/gml/3.2")]
    public enum RelatedTimeTypeRelativePosition {

        /// <remarks/>
        Before,

        /// <remarks/>
        After,

        /// <remarks/>
        Begins,

        /// <remarks/>
        Ends,

        /// <remarks/>
        During,

        /// <remarks/>
        Equals,

        /// <remarks/>
        Contains,

        /// <remarks/>
        Overlaps,

        /// <remarks/>
        Meets,

        /// <remarks/>
        OverlappedBy,

        /// <remarks/>
        MetBy,

        /// <remarks/>
        BegunBy,

        /// <remarks/>
        EndedBy,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2")]
    public enum IncrementOrder {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("+x+y")]
        xy,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("+y+x")]
        yx,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("+x-y")]
        xy1,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("-x-y")]
        xy2,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.opengis.net/gml/3.2")]
    public enum DegreesTypeDirection {
        
        /// <remarks/>
        N,
        
        /// <remarks/>
        E,
        
        /// <remarks/>
        S,
        
        /// <remarks/>
        W,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("+")]
        Item,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("-")]
        Item1,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2")]
    public enum AggregationType {

        /// <remarks/>
        set,

        /// <remarks/>
        bag,

        /// <remarks/>
        sequence,

        /// <remarks/>
        array,

        /// <remarks/>
        record,

        /// <remarks/>
        table,
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml/3.2")]
    public enum CurveInterpolationType {

        /// <remarks/>
        linear,

        /// <remarks/>
        geodesic,

        /// <remarks/>
        circularArc3Points,

        /// <remarks/>
        circularArc2PointWithBulge,

        /// <remarks/>
        circularArcCenterPointWithRadius,

        /// <remarks/>
        elliptical,

        /// <remarks/>
        clothoid,

        /// <remarks/>
        conic,

        /// <remarks/>
        polynomialSpline,

        /// <remarks/>
        cubicSpline,

        /// <remarks/>
        rationalSpline,
    }

}
