/*
 * Extension that animates a progress bar toward a value. It takes half a second when the value
 * reaches Maximum and ten seconds otherwise, so progress creeps forward until completion fills the
 * bar quickly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace EvreRix.View
{
    public static class ProgressbarHelper
    {
        public static void SetPercent(this ProgressBar progressBar, double percentage)
        {
            DoubleAnimation animation;
            if (percentage == progressBar.Maximum)
            {
                animation = new DoubleAnimation(percentage, TimeSpan.FromSeconds(0.5));
            }
            else
            {
                animation = new DoubleAnimation(percentage, TimeSpan.FromSeconds(10.0));
            }
            // A new animation on Value replaces any running one.
            progressBar.BeginAnimation(ProgressBar.ValueProperty, animation);
        }
    }
}
