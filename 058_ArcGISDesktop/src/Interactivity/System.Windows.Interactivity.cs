// The transformation picker's view model names this namespace in a using line and uses none of its types;
// the behaviours it once held come from Microsoft.Xaml.Behaviors (stubs/).
namespace System.Windows.Interactivity
{
}
