/*
 * Adds benchmark-comparison child rows beneath matching layers in the contents tree. The static
 * constructor merges a XAML resource dictionary into the application resources once per type. Each
 * instance subscribes to the created event, so publishing a layer raises ChildrenStaleEvent and
 * prompts the tree to reload that layer's children. LoadChildrenAsync runs LoadChildrenSync on
 * QueuedTask, which reads the layer definition and adds a header and an item child only when the
 * template id matches.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Models;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons
{
    public class TOCLoader : ITOCMapMemberChildLoader
    {
        static TOCLoader()
        {
            // Any failure is swallowed so that an exception here cannot leave the type
            // uninitialized and unusable.
            try
            {
                var resource = Application.LoadComponent(new Uri("/ArcGIS.Desktop.BusinessAnalyst;component/Views/TOCResources.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                Application.Current.Resources.MergedDictionaries.Add(resource);
            }
            catch (Exception)
            {
            }
        }

        public TOCLoader()
        {
            BenchmarkComparisonsCreatedEvent.Subscribe(OnBenchmarkComparisonsCreated);
        }

        private void OnBenchmarkComparisonsCreated(BenchmarkComparisonsEvent args)
        {
            // A null payload is ignored and raises no stale event.
            if (args == null) return;
            RaiseChildrenStaleEvent(args.Layer);
        }

        private void LoadChildrenSync(TOCMapMemberViewModel mapMemberVM)
        {
            var mapMember = mapMemberVM.Model as ArcGIS.Desktop.Mapping.Layer;
            if (mapMember == null) return;
            // Runs on the QueuedTask thread started by LoadChildrenAsync. A non-layer model, a
            // missing definition or a missing template all leave the children untouched.
            var definition = mapMember.GetDefinition();
            if (definition == null) return;
            CIMLayerTemplate rasterColormap = definition.LayerTemplate;
            if (rasterColormap == null) return;

            // The comparison is ordinal and case-sensitive, so only an exact template id match
            // gets children.
            if (!string.Equals(rasterColormap.LayerTemplateId, CIMIO.BenchmarkComparisonsLayer)) return;

            // The header is added before the item, which fixes their order under the layer.
            mapMemberVM.Children.Add(new BenchmarkComparisonsHeaderTOCViewModel(mapMember, mapMemberVM.TOCControlViewModel, mapMemberVM.Root, mapMemberVM));
            mapMemberVM.Children.Add(new BenchmarkComparisonsItemTOCViewModel(mapMember, mapMemberVM.TOCControlViewModel, mapMemberVM.Root, mapMemberVM));

            if (mapMemberVM is TOCLayerViewModel)
                mapMemberVM.ExpanderVisibility = Visibility.Visible;
        }

        public event EventHandler<ChildrenStaleEventArgs> ChildrenStaleEvent;

        private void RaiseChildrenStaleEvent(ArcGIS.Desktop.Mapping.MapMember mapMember)
        {
            this.ChildrenStaleEvent?.Invoke(this, new ChildrenStaleEventArgs(mapMember));
        }

        public Task LoadChildrenAsync(TOCMapMemberViewModel mapMemberVM)
        {
            return QueuedTask.Run(() => LoadChildrenSync(mapMemberVM));
        }
    }      
}
