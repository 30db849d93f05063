using System;
using System.IO;

namespace EvreRix.Models.Slider
{
    public enum SlideFormat
    {
        png,
        svg
    }

    public class Slide
    {
        public Uri ImageUri { get; }
        public SlideFormat SlideFormat { get; }
        public string Header { get; }
        public string Description { get; }
        public string Link { get; }

        /// <summary>
        /// An image whose name ends in .svg is drawn as SVG, any other as a bitmap.
        /// </summary>
        public Slide(string image, string header, string description, string link)
        {
            ImageUri = new Uri(image, UriKind.RelativeOrAbsolute);
            SlideFormat = Path.GetExtension(image).ToLower().Equals(".svg") ? SlideFormat.svg : SlideFormat.png;
            Header = header;
            Description = description;
            Link = link;
        }
    }
}
