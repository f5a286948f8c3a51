// Stand-in for System.Windows.Forms.DataVisualization.Charting, whose Mono build throws on the first
// ChartAreas.Add or Series.Add; compiled in off Windows only. It holds the members MainForm calls and
// draws each series' points as a line scaled to the control.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting {
    public enum SeriesChartType { Line }

    public class ChartArea {
    }

    public class DataPointCollection {

        internal static event Action changed;

        internal double[] values = new double[0];

        public void DataBindY(double[] yValue) {
            values = yValue;
            changed?.Invoke();
        }
    }

    public class Series {

        public SeriesChartType ChartType { get; set; }

        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class Chart : Control {

        public List<ChartArea> ChartAreas { get; } = new List<ChartArea>();

        public List<Series> Series { get; } = new List<Series>();

        public Chart() {
            BackColor = Color.White;
            ResizeRedraw = true;
            DataPointCollection.changed += Invalidate;
        }

        protected override void OnPaint(PaintEventArgs e) {
            foreach (var v in Series.Select(s => s.Points.values).Where(v => v.Length > 1)) {
                double min = v.Min(), range = Math.Max(v.Max() - min, 1);
                e.Graphics.DrawLines(Pens.Blue, v.Select((y, i) => new PointF(i * (Width - 1f) / (v.Length - 1), (float)((Height - 1) * (1 - (y - min) / range)))).ToArray());
            }
        }
    }
}
