namespace GISClient {
    using System.Diagnostics;
    using System.Xml.Serialization;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class DERelationshipClass : DETable {
        
        private esriRelCardinality cardinalityField;
        
        private esriRelNotification notificationField;
        
        private bool isAttributedField;
        
        private bool isCompositeField;
        
        private string[] originClassNamesField;
        
        private string[] destinationClassNamesField;
        
        private esriRelKeyType keyTypeField;
        
        private esriRelClassKey classKeyField;
        
        private string forwardPathLabelField;
        
        private string backwardPathLabelField;
        
        private bool isReflexiveField;
        
        private RelationshipClassKey[] originClassKeysField;
        
        private RelationshipClassKey[] destinationClassKeysField;
        
        private RelationshipRule[] relationshipRulesField;
        
        private bool isAttachmentRelationshipField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public esriRelCardinality Cardinality {
            get {
                return this.cardinalityField;
            }
            set {
                this.cardinalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public esriRelNotification Notification {
            get {
                return this.notificationField;
            }
            set {
                this.notificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public bool IsAttributed {
            get {
                return this.isAttributedField;
            }
            set {
                this.isAttributedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public bool IsComposite {
            get {
                return this.isCompositeField;
            }
            set {
                this.isCompositeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Name", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public string[] OriginClassNames {
            get {
                return this.originClassNamesField;
            }
            set {
                this.originClassNamesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Name", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public string[] DestinationClassNames {
            get {
                return this.destinationClassNamesField;
            }
            set {
                this.destinationClassNamesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public esriRelKeyType KeyType {
            get {
                return this.keyTypeField;
            }
            set {
                this.keyTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public esriRelClassKey ClassKey {
            get {
                return this.classKeyField;
            }
            set {
                this.classKeyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public string ForwardPathLabel {
            get {
                return this.forwardPathLabelField;
            }
            set {
                this.forwardPathLabelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
        public string BackwardPathLabel {
            get {
                return this.backwardPathLabelField;
            }
            set {
                this.backwardPathLabelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
        public bool IsReflexive {
            get {
                return this.isReflexiveField;
            }
            set {
                this.isReflexiveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public RelationshipClassKey[] OriginClassKeys {
            get {
                return this.originClassKeysField;
            }
            set {
                this.originClassKeysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=12)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public RelationshipClassKey[] DestinationClassKeys {
            get {
                return this.destinationClassKeysField;
            }
            set {
                this.destinationClassKeysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public RelationshipRule[] RelationshipRules {
            get {
                return this.relationshipRulesField;
            }
            set {
                this.relationshipRulesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=14)]
        public bool IsAttachmentRelationship {
            get {
                return this.isAttachmentRelationshipField;
            }
            set {
                this.isAttachmentRelationshipField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class RelationshipClassKey {
        
        private string objectKeyNameField;
        
        private string classKeyNameField;
        
        private esriRelKeyRole keyRoleField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ObjectKeyName {
            get {
                return this.objectKeyNameField;
            }
            set {
                this.objectKeyNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ClassKeyName {
            get {
                return this.classKeyNameField;
            }
            set {
                this.classKeyNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public esriRelKeyRole KeyRole {
            get {
                return this.keyRoleField;
            }
            set {
                this.keyRoleField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class RelationshipRule : Rule {
        
        private int destinationClassIDField;
        
        private int destinationSubtypeCodeField;
        
        private int originClassIDField;
        
        private int originSubtypeCodeField;
        
        private int destinationMinimumCardinalityField;
        
        private bool destinationMinimumCardinalityFieldSpecified;
        
        private int destinationMaximumCardinalityField;
        
        private bool destinationMaximumCardinalityFieldSpecified;
        
        private int originMinimumCardinalityField;
        
        private bool originMinimumCardinalityFieldSpecified;
        
        private int originMaximumCardinalityField;
        
        private bool originMaximumCardinalityFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DestinationClassID {
            get {
                return this.destinationClassIDField;
            }
            set {
                this.destinationClassIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DestinationSubtypeCode {
            get {
                return this.destinationSubtypeCodeField;
            }
            set {
                this.destinationSubtypeCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int OriginClassID {
            get {
                return this.originClassIDField;
            }
            set {
                this.originClassIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int OriginSubtypeCode {
            get {
                return this.originSubtypeCodeField;
            }
            set {
                this.originSubtypeCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DestinationMinimumCardinality {
            get {
                return this.destinationMinimumCardinalityField;
            }
            set {
                this.destinationMinimumCardinalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DestinationMinimumCardinalitySpecified {
            get {
                return this.destinationMinimumCardinalityFieldSpecified;
            }
            set {
                this.destinationMinimumCardinalityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DestinationMaximumCardinality {
            get {
                return this.destinationMaximumCardinalityField;
            }
            set {
                this.destinationMaximumCardinalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DestinationMaximumCardinalitySpecified {
            get {
                return this.destinationMaximumCardinalityFieldSpecified;
            }
            set {
                this.destinationMaximumCardinalityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int OriginMinimumCardinality {
            get {
                return this.originMinimumCardinalityField;
            }
            set {
                this.originMinimumCardinalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginMinimumCardinalitySpecified {
            get {
                return this.originMinimumCardinalityFieldSpecified;
            }
            set {
                this.originMinimumCardinalityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int OriginMaximumCardinality {
            get {
                return this.originMaximumCardinalityField;
            }
            set {
                this.originMaximumCardinalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginMaximumCardinalitySpecified {
            get {
                return this.originMaximumCardinalityFieldSpecified;
            }
            set {
                this.originMaximumCardinalityFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RelationshipRule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TopologyRule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConnectivityRule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JunctionConnectivityRule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EdgeConnectivityRule))]
    public abstract class Rule {
        
        private string helpStringField;
        
        private int ruleIDField;
        
        private int categoryField;
        
        private bool categoryFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string HelpString {
            get {
                return this.helpStringField;
            }
            set {
                this.helpStringField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int RuleID {
            get {
                return this.ruleIDField;
            }
            set {
                this.ruleIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Category {
            get {
                return this.categoryField;
            }
            set {
                this.categoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CategorySpecified {
            get {
                return this.categoryFieldSpecified;
            }
            set {
                this.categoryFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class TopologyRule : Rule {
        
        private string nameField;
        
        private string gUIDField;
        
        private esriTopologyRuleType topologyRuleTypeField;
        
        private int originClassIDField;
        
        private int originSubtypeField;
        
        private bool originSubtypeFieldSpecified;
        
        private int destinationClassIDField;
        
        private int destinationSubtypeField;
        
        private bool destinationSubtypeFieldSpecified;
        
        private bool triggerErrorEventsField;
        
        private bool allOriginSubtypesField;
        
        private bool allDestinationSubtypesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GUID {
            get {
                return this.gUIDField;
            }
            set {
                this.gUIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public esriTopologyRuleType TopologyRuleType {
            get {
                return this.topologyRuleTypeField;
            }
            set {
                this.topologyRuleTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int OriginClassID {
            get {
                return this.originClassIDField;
            }
            set {
                this.originClassIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int OriginSubtype {
            get {
                return this.originSubtypeField;
            }
            set {
                this.originSubtypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginSubtypeSpecified {
            get {
                return this.originSubtypeFieldSpecified;
            }
            set {
                this.originSubtypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DestinationClassID {
            get {
                return this.destinationClassIDField;
            }
            set {
                this.destinationClassIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DestinationSubtype {
            get {
                return this.destinationSubtypeField;
            }
            set {
                this.destinationSubtypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DestinationSubtypeSpecified {
            get {
                return this.destinationSubtypeFieldSpecified;
            }
            set {
                this.destinationSubtypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool TriggerErrorEvents {
            get {
                return this.triggerErrorEventsField;
            }
            set {
                this.triggerErrorEventsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool AllOriginSubtypes {
            get {
                return this.allOriginSubtypesField;
            }
            set {
                this.allOriginSubtypesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool AllDestinationSubtypes {
            get {
                return this.allDestinationSubtypesField;
            }
            set {
                this.allDestinationSubtypesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JunctionConnectivityRule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EdgeConnectivityRule))]
    public abstract class ConnectivityRule : Rule {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class JunctionConnectivityRule : ConnectivityRule {
        
        private int edgeClassIDField;
        
        private int edgeSubtypeCodeField;
        
        private int junctionClassIDField;
        
        private int subtypeCodeField;
        
        private int edgeMinimumCardinalityField;
        
        private bool edgeMinimumCardinalityFieldSpecified;
        
        private int edgeMaximumCardinalityField;
        
        private bool edgeMaximumCardinalityFieldSpecified;
        
        private int junctionMinimumCardinalityField;
        
        private bool junctionMinimumCardinalityFieldSpecified;
        
        private int junctionMaximumCardinalityField;
        
        private bool junctionMaximumCardinalityFieldSpecified;
        
        private bool isDefaultField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int EdgeClassID {
            get {
                return this.edgeClassIDField;
            }
            set {
                this.edgeClassIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int EdgeSubtypeCode {
            get {
                return this.edgeSubtypeCodeField;
            }
            set {
                this.edgeSubtypeCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int JunctionClassID {
            get {
                return this.junctionClassIDField;
            }
            set {
                this.junctionClassIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int SubtypeCode {
            get {
                return this.subtypeCodeField;
            }
            set {
                this.subtypeCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int EdgeMinimumCardinality {
            get {
                return this.edgeMinimumCardinalityField;
            }
            set {
                this.edgeMinimumCardinalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EdgeMinimumCardinalitySpecified {
            get {
                return this.edgeMinimumCardinalityFieldSpecified;
            }
            set {
                this.edgeMinimumCardinalityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int EdgeMaximumCardinality {
            get {
                return this.edgeMaximumCardinalityField;
            }
            set {
                this.edgeMaximumCardinalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EdgeMaximumCardinalitySpecified {
            get {
                return this.edgeMaximumCardinalityFieldSpecified;
            }
            set {
                this.edgeMaximumCardinalityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int JunctionMinimumCardinality {
            get {
                return this.junctionMinimumCardinalityField;
            }
            set {
                this.junctionMinimumCardinalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool JunctionMinimumCardinalitySpecified {
            get {
                return this.junctionMinimumCardinalityFieldSpecified;
            }
            set {
                this.junctionMinimumCardinalityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int JunctionMaximumCardinality {
            get {
                return this.junctionMaximumCardinalityField;
            }
            set {
                this.junctionMaximumCardinalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool JunctionMaximumCardinalitySpecified {
            get {
                return this.junctionMaximumCardinalityFieldSpecified;
            }
            set {
                this.junctionMaximumCardinalityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsDefault {
            get {
                return this.isDefaultField;
            }
            set {
                this.isDefaultField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class EdgeConnectivityRule : ConnectivityRule {
        
        private int fromClassIDField;
        
        private int fromEdgeSubtypeCodeField;
        
        private int toClassIDField;
        
        private int toEdgeSubtypeCodeField;
        
        private int defaultJunctionIDField;
        
        private int defaultJunctionSubtypeCodeField;
        
        private JunctionSubtype[] junctionSubtypesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int FromClassID {
            get {
                return this.fromClassIDField;
            }
            set {
                this.fromClassIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int FromEdgeSubtypeCode {
            get {
                return this.fromEdgeSubtypeCodeField;
            }
            set {
                this.fromEdgeSubtypeCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ToClassID {
            get {
                return this.toClassIDField;
            }
            set {
                this.toClassIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ToEdgeSubtypeCode {
            get {
                return this.toEdgeSubtypeCodeField;
            }
            set {
                this.toEdgeSubtypeCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DefaultJunctionID {
            get {
                return this.defaultJunctionIDField;
            }
            set {
                this.defaultJunctionIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DefaultJunctionSubtypeCode {
            get {
                return this.defaultJunctionSubtypeCodeField;
            }
            set {
                this.defaultJunctionSubtypeCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public JunctionSubtype[] JunctionSubtypes {
            get {
                return this.junctionSubtypesField;
            }
            set {
                this.junctionSubtypesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class JunctionSubtype {
        
        private int classIDField;
        
        private int subtypeCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ClassID {
            get {
                return this.classIDField;
            }
            set {
                this.classIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int SubtypeCode {
            get {
                return this.subtypeCodeField;
            }
            set {
                this.subtypeCodeField = value;
            }
        }
    }
}
