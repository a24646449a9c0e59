/*
 * Code-behind for a MetroWindow whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
   /// <summary>
   /// Interaction logic for AddNewRelationshipTypeView.xaml
   /// </summary>
   internal partial class AddNewRelationshipTypeView : MetroWindow
   {
      public AddNewRelationshipTypeView()
      {
         InitializeComponent();
      }
   }
}
