// Stand-in for the NuGet package Microcharts (namespace Microcharts), written from the program's callers.
// The charts hold what the callers set; nothing is drawn, because the renderer is not rebuilt.
using System;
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
        public SKColor BackgroundColor { get; set; }
        public float LabelTextSize { get; set; }
        public bool IsAnimated { get; set; }
        public TimeSpan AnimationDuration { get; set; }
        public float MinValue { get; set; }
        public float MaxValue { get; set; }
    }

    public class BarChart : Chart
    {
    }

    public class DonutChart : Chart
    {
    }

    public class RadialGaugeChart : Chart
    {
    }

    public class LineChart : Chart
    {
        public LineMode LineMode { get; set; }
        public float LineSize { get; set; }
        public PointMode PointMode { get; set; }
        public float PointSize { get; set; }
        public Orientation LabelOrientation { get; set; }
        public Orientation ValueLabelOrientation { get; set; }
    }

    public enum LineMode
    {
        Straight
    }

    public enum PointMode
    {
        Circle
    }

    public enum Orientation
    {
        Horizontal
    }
}
