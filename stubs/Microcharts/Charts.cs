// Stand-in for the NuGet package Microcharts (namespace Microcharts), written from the program's callers.
// The charts hold what the callers set; nothing is drawn, because the renderer is not rebuilt.
using System.Collections.Generic;
using SkiaSharp;

namespace Microcharts
{
    public class ChartEntry
    {
        public ChartEntry(float value)
        {
            Value = value;
        }

        public float Value { get; }
        public SKColor Color { get; set; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
    }

    public abstract class Chart
    {
        public IEnumerable<ChartEntry> Entries { get; set; }
    }

    public class BarChart : Chart
    {
    }

    public class RadialGaugeChart : Chart
    {
    }
}
