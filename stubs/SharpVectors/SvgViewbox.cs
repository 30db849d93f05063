// Stand-in for SharpVectors' SvgViewbox, which is not served here. An SVG renderer is not
// rebuilt: this is an empty Viewbox that keeps the Source it is given and draws nothing.
using System;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://sharpvectors.codeplex.com/svgc/", "SharpVectors.Converters")]

namespace SharpVectors.Converters
{
    public class SvgViewbox : Viewbox
    {
        public Uri Source { get; set; }
    }
}
