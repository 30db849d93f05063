/*
 * Loads the installer's slide show from the manifest once, at construction, and holds the timer
 * that advances it. Callers wire one Tick handler with SetTimerEventHander, start and stop the
 * timer, and move CurrentSlide themselves. GetCurrentSlide turns that index into a slide.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using SharedSources;

namespace EvreRix.Models.Slider
{
    /// <summary>
    /// The slides named in the installer manifest: InstallerImages gives Slides_count and
    /// Change_Interval (seconds), and each section Slide1 … SlideN an Image, Header, Description
    /// and Link.
    /// </summary>
    public class CustomSlider
    {
        /// <summary>
        /// A DispatcherTimer raises Tick on the thread that created it, so a slider built on the UI
        /// thread can update controls from its handler.
        /// </summary>
        private readonly DispatcherTimer timer = new DispatcherTimer();

        public List<Slide> Slides { get; } = new List<Slide>();
        public int CurrentSlide { get; set; }
        public int SlidesCount => Slides.Count;
        public DoubleAnimation SliderAnimation { get; } = new DoubleAnimation(0.0, 1.0, TimeSpan.FromSeconds(1.0));

        public CustomSlider()
        {
            try
            {
                // If the count or interval fails to parse, the catch below leaves the slider with
                // no slides; a failure inside the loop keeps the slides added so far.
                int slidesCount = int.Parse(InstallerManifestHelper.LoadParamFromManifest(InstallerManifestHelper.InstallerImagesSection, InstallerManifestHelper.SlidesCountKey, "0"));
                // Parsed with the invariant culture, so "2.5" means two and a half seconds on any
                // system locale.
                timer.Interval = TimeSpan.FromSeconds(double.Parse(InstallerManifestHelper.LoadParamFromManifest(InstallerManifestHelper.InstallerImagesSection, InstallerManifestHelper.ChangeIntervalKey, "10"), CultureInfo.InvariantCulture));

                for (int i = 1; i <= slidesCount; i++)
                {
                    // Section names are the prefix plus the 1-based index, so a count of 3 reads
                    // the sections ending in 1, 2 and 3.
                    string section = InstallerManifestHelper.SlideSection + i;
                    Slides.Add(new Slide(InstallerManifestHelper.LoadParamFromManifest(section, InstallerManifestHelper.SlideImageKey, ""),
                        InstallerManifestHelper.LoadParamFromManifest(section, InstallerManifestHelper.SlideHeaderKey, ""),
                        InstallerManifestHelper.LoadParamFromManifest(section, InstallerManifestHelper.SlideDescriptionKey, ""),
                        InstallerManifestHelper.LoadParamFromManifest(section, InstallerManifestHelper.SlideLinkKey, "")));
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public Slide GetCurrentSlide()
        {
            // An out-of-range index gives null rather than throwing. This includes any index when
            // no slides loaded.
            return CurrentSlide >= 0 && CurrentSlide < Slides.Count ? Slides[CurrentSlide] : null;
        }

        /// <summary>
        /// The handler is subscribed once, however often the page is loaded.
        /// </summary>
        public void SetTimerEventHander(EventHandler handler)
        {
            // Removing first is harmless when the handler is not yet attached, and it stops the
            // same delegate from being added twice.
            timer.Tick -= handler;
            timer.Tick += handler;
        }

        public void StartTimer()
        {
            timer.Start();
        }

        public void StopTimer()
        {
            timer.Stop();
        }
    }
}
