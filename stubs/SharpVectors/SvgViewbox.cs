// Stand-in for SharpVectors.Converters.SvgViewbox (SharpVectors.Wpf, not served by the registry).
// The project only places it in XAML and never sets a source, so it is an empty Viewbox.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://sharpvectors.codeplex.com/svgc/", "SharpVectors.Converters")]

namespace SharpVectors.Converters
{
    public class SvgViewbox : Viewbox
    {
    }
}
