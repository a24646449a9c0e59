using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Project.Templates
{
    /// <summary>
    /// A project template: the products a new project of it makes and the processing options it
    /// starts with. A project stores its template by id (ProjectTemplateJsonConverter). The
    /// templates of the workspace engine are registered with <see cref="Register"/>.
    /// </summary>
    internal abstract class Drone2MapTemplate
    {
        private static readonly List<Drone2MapTemplate> _templates = new List<Drone2MapTemplate>();

        protected readonly List<TemplateOutputInfo> _outputs = new List<TemplateOutputInfo>();
        protected readonly List<string> _exampleUsage = new List<string>();
        private bool _outputsLoaded;

        public virtual string Id { get; protected set; }

        public string Label { get; protected set; }

        public Drone2MapTemplateEnum TemplateType { get; protected set; } = Drone2MapTemplateEnum.Custom;

        public bool IsInspectionTemplate { get; protected set; }

        [JsonIgnore]
        public virtual bool SupportsPreProcessingInputs => true;

        public IReadOnlyList<string> ExampleUsage => _exampleUsage;

        /// <summary>
        /// What the template makes, as the template pages show it.
        /// </summary>
        public IReadOnlyList<TemplateOutputInfo> Outputs
        {
            get
            {
                if (!_outputsLoaded)
                {
                    _outputsLoaded = true;
                    LoadOutputs();
                }
                return _outputs;
            }
        }

        protected virtual void LoadOutputs()
        {
        }

        /// <summary>
        /// Makes the template known to FromId and FromTemplateEnum (a second template of an id
        /// replaces the first).
        /// </summary>
        public static void Register(Drone2MapTemplate template)
        {
            if (template == null)
                return;
            lock (_templates)
            {
                _templates.RemoveAll(x => x.Id == template.Id);
                _templates.Add(template);
            }
        }

        public static IReadOnlyList<Drone2MapTemplate> Templates
        {
            get
            {
                lock (_templates)
                    return _templates.ToList();
            }
        }

        /// <summary>
        /// The registered template of the id; null for an id that no template has.
        /// </summary>
        public static Drone2MapTemplate FromId(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
                return null;
            lock (_templates)
                return _templates.FirstOrDefault(x => string.Equals(x.Id, id, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The registered template of the kind (the first registered one).
        /// </summary>
        public static Drone2MapTemplate FromTemplateEnum(Drone2MapTemplateEnum templateType)
        {
            lock (_templates)
                return _templates.FirstOrDefault(x => x.TemplateType == templateType);
        }

        public override string ToString() => Label ?? Id;
    }
}
