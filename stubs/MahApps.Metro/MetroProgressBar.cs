// Stand-in for MahApps.Metro's MetroProgressBar, which is not served here: a plain WPF
// ProgressBar under the package's XAML namespace, so the installer's pages build and run.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroProgressBar : ProgressBar
    {
    }
}
