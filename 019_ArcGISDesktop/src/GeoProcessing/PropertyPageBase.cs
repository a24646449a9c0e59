/*
 * Shared base for tool property pages. InitializeAsync reads a ToolGeneralViewModel.property_data
 * from the first element of Data, keeps its props in _toolProperties for subclasses and returns
 * their parameter-initialization task. Uninitialize writes the selected page's ID back to that
 * data and releases the reference.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Input;

namespace ArcGIS.Desktop.GeoProcessing;

internal abstract class PropertyPageBase : Page
{
    protected ToolProperties _toolProperties;

    public static ICommand LearnMoreCmd => new RelayCommand(()=> 
    {
        FrameworkApplication.ShowHelpTopic("120000935");
    }, ()=>true, false, false); 
    public ToolInfo ToolInfo => _toolProperties?.ToolInfo;
    protected override System.Threading.Tasks.Task InitializeAsync()
    {
        if (((object[])Data)[0] is ToolGeneralViewModel.property_data data && data.props != null)
        {
            _toolProperties = data.props;
        }
        else
        {
            IsValid = false;
            return System.Threading.Tasks.Task.CompletedTask;
        }
        // If InitializeParametersAsync throws before returning a task, the page is marked invalid
        // and _toolProperties is cleared, so subclasses see null.
        try
        {
            return _toolProperties.InitializeParametersAsync();
        }
        catch
        {
            IsValid = false;
            _toolProperties = null;
        }
        return System.Threading.Tasks.Task.CompletedTask;
    }

    protected override void Uninitialize() 
    {
        base.Uninitialize();
        try
        {
            if (IsSelected)
            {
                (((object[])Data)[0] as ToolGeneralViewModel.property_data).active_page_id = this.ID;
            }

        }
        catch { }
        _toolProperties = null;
    }
}
