using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Maritime.S100
{

    #region Feature

    /// <summary>
    /// A class which represents an S-101 feature which can contain associated information and an ordered list of attributes where attributes are
    /// a manage a name value pair whose attribute name is bound to a catalogue attribute.
    /// </summary>
    internal class S100FeatureModel : FeatureModel
    {
        /// <summary>
        /// Only one of FeatureDefinition and InformationDefinition is set, depending on which
        /// constructor was used.
        /// </summary>
        public FeatureDefinition FeatureDefinition;
        public InformationDefinition InformationDefinition;
        /// <summary>
        /// Filled and sorted by attribute code by GetS100FeatureModelAsync.
        /// </summary>
        public List<S100AttributeModel> Attributes { get; set; } = new List<S100AttributeModel>();
        public Inspector Inspector { get; private set; }

        public S100FeatureModel(FeatureDefinition featureDefinition, FeatureCatalog featureCatalog, Inspector inspector)
            : base(featureCatalog)
        {

            Inspector = inspector;
            FeatureDefinition = featureDefinition;
        }

        public S100FeatureModel(InformationDefinition informationDefinition, FeatureCatalog featureCatalog, Inspector inspector)
            : base(featureCatalog)
        {

            Inspector = inspector;
            InformationDefinition = informationDefinition;
        }
    }

    internal class S100FeatureAssocModel : FeatureModel
    {
        public FeatureAssociationDefinition FeatureAssociationDefinition { get; private set; }

        public S100FeatureAssocModel(FeatureAssociationDefinition featureAssociationDefinition, FeatureCatalog featureCatalog)
            : base(featureCatalog)
        {
            FeatureAssociationDefinition = featureAssociationDefinition;
        }
    }

    internal class S100AssocModel
    {
        public long OID { get; private set; }
        public S100FeatureAssocModel FeatureAssocModel { get; private set; }
        /// <summary>
        /// Two slots, one per end of the association.
        /// </summary>
        public S100FeatureModel[] AssociatedFeatureModel { get; private set; } = new S100FeatureModel[2];
    }


    #endregion Feature
}
