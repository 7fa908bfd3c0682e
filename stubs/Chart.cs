// Stand-in for the framework's chart control (System.Windows.Forms.DataVisualization), a renderer
// that Mono does not implement: its Chart.BeginInit throws NotImplementedException. VTMS.csproj
// compiles this file into VTMS.exe where the OS is not Windows; on Windows the framework's own
// chart is used. It holds only the types and members that frmMain uses. It draws each series as a
// line over the visible X range, a left and a right Y axis, time labels and a legend, hit-tests
// the drawn points, and while zoomed shows a zoom reset button on the X axis's scroll bar.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace System.Windows.Forms.DataVisualization.Charting {
    public enum AreaAlignmentOrientations { None, Vertical, Horizontal, All }
    public enum AxisType { Primary, Secondary }
    public enum ChartColorPalette { None, Bright }
    public enum ChartElementType { Nothing, DataPoint }
    public enum DateTimeIntervalType { Auto, Seconds }
    public enum ScrollBarButtonType { ZoomReset }
    public enum SeriesChartType { Line }

    public class Chart : System.Windows.Forms.Control, System.ComponentModel.ISupportInitialize {
        /// <summary>
        /// Palette is stored but never read in this stub: series take these four colours in turn by
        /// index, where the framework's chart colours them from the set palette.
        /// </summary>
        private static readonly Color[] colors = { Color.Green, Color.Blue, Color.Purple, Color.Teal };
        private const int ScrollBarHeight = 14;
        private string painted;
        private bool resetClicked;

        public Chart() {
            this.ChartAreas = new ChartAreaCollection(this);
            this.Series = new List<Series>();
            this.Legends = new List<Legend>();
            this.BackColor = Color.White;
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            System.Windows.Forms.Application.Idle += this.OnIdle;
        }

        public ChartAreaCollection ChartAreas { get; private set; }
        public List<Series> Series { get; private set; }
        public List<Legend> Legends { get; private set; }
        public ChartColorPalette Palette { get; set; }
        public event EventHandler<ScrollBarEventArgs> AxisScrollBarClicked;

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>The index of the drawn point within 6 px of (x, y), nearest first.</summary>
        public HitTestResult HitTest(int x, int y) {
            HitTestResult result = new HitTestResult();
            Frame f = new Frame(this);
            double best = 36;
            foreach (Series s in this.Series) {
                for (int i = 0; i < s.Points.Count; i++) {
                    PointF p = f.Map(s, s.Points[i]);
                    double d = (p.X - x) * (p.X - x) + (p.Y - y) * (p.Y - y);
                    if (d <= best && f.Plot.Contains((int)p.X, (int)p.Y)) {
                        best = d;
                        result.ChartElementType = ChartElementType.DataPoint;
                        result.PointIndex = i;
                    }
                }
            }
            return result;
        }

        protected override void Dispose(bool disposing) {
            System.Windows.Forms.Application.Idle -= this.OnIdle;
            base.Dispose(disposing);
        }

        // Points and views change without telling the control, so it repaints when they differ
        // from what was last drawn.
        private void OnIdle(object sender, EventArgs e) {
            if (this.IsHandleCreated && this.State() != this.painted) this.Invalidate();
        }

        private string State() {
            string s = DataPointCollection.Changes.ToString();
            foreach (ChartArea a in this.ChartAreas) {
                s += ";" + a.AxisX.Interval + "," + a.AxisX.ScaleView.Size + "," + a.AxisX.ScaleView.Position;
            }
            return s;
        }

        private Rectangle ResetButton(Frame f) {
            return new Rectangle(f.Plot.Left, f.Plot.Bottom - ScrollBarHeight, ScrollBarHeight, ScrollBarHeight);
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            Frame f = new Frame(this);
            if (f.Area == null || !f.Area.AxisX.ScaleView.IsZoomed || !this.ResetButton(f).Contains(e.Location)) return;
            this.resetClicked = true;
            // The framework's ScrollBarEventArgs has IsHandled, by which a handler can stop the
            // chart's own zoom reset; this stub has none, so the view is cleared after every
            // handler returns.
            if (this.AxisScrollBarClicked != null) this.AxisScrollBarClicked(this, new ScrollBarEventArgs(ScrollBarButtonType.ZoomReset));
            f.Area.AxisX.ScaleView.Size = double.NaN;
            f.Area.AxisX.ScaleView.Position = double.NaN;
            this.Invalidate();
        }

        // A click on the reset button is no click on the chart's points.
        protected override void OnMouseClick(MouseEventArgs e) {
            if (this.resetClicked) this.resetClicked = false;
            else base.OnMouseClick(e);
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            this.painted = this.State();
            Graphics g = e.Graphics;
            Frame f = new Frame(this);
            if (f.Area == null) return;
            Brush text = Brushes.Black;
            g.DrawRectangle(Pens.Gray, f.Plot);
            // Y axes: speed on the left, the secondary (mileage) on the right.
            for (int k = 0; k < 2; k++) {
                Axis axis = k == 0 ? f.Area.AxisY : f.Area.AxisY2;
                for (double v = f.YMin[k]; v <= f.YMax[k] + f.YStep[k] / 1000; v += f.YStep[k]) {
                    float py = f.MapY(k, v);
                    string label = Math.Round(v, 6).ToString(CultureInfo.CurrentCulture);
                    SizeF size = g.MeasureString(label, this.Font);
                    if (k == 0) {
                        g.DrawLine(Pens.Gainsboro, f.Plot.Left, py, f.Plot.Right, py);
                        g.DrawString(label, this.Font, text, f.Plot.Left - size.Width - 3, py - size.Height / 2);
                    } else {
                        g.DrawString(label, this.Font, text, f.Plot.Right + 3, py - size.Height / 2);
                    }
                }
                if (!string.IsNullOrEmpty(axis.Title)) {
                    System.Drawing.Drawing2D.GraphicsState state = g.Save();
                    g.TranslateTransform(k == 0 ? 2 : this.Width - 2, f.Plot.Top + f.Plot.Height / 2);
                    g.RotateTransform(k == 0 ? -90 : 90);
                    SizeF size = g.MeasureString(axis.Title, this.Font);
                    g.DrawString(axis.Title, this.Font, text, -size.Width / 2, 0);
                    g.Restore(state);
                }
            }
            // X axis: a label every Interval seconds, turned upright when they would overlap.
            string format = string.IsNullOrEmpty(f.Area.AxisX.LabelStyle.Format) ? "HH:mm:ss" : f.Area.AxisX.LabelStyle.Format;
            for (double t = Math.Ceiling(f.XMin / f.XStep - 1e-9) * f.XStep; t <= f.XMax + 1e-9; t += f.XStep) {
                float px = f.MapX(t);
                string label = DateTime.FromOADate(t).ToString(format);
                SizeF size = g.MeasureString(label, this.Font);
                g.DrawLine(Pens.Gray, px, f.Plot.Bottom, px, f.Plot.Bottom + 4);
                if (f.Plot.Width * f.XStep / (f.XMax - f.XMin) > size.Width + 2) {
                    g.DrawString(label, this.Font, text, px - size.Width / 2, f.Plot.Bottom + 5);
                } else {
                    System.Drawing.Drawing2D.GraphicsState state = g.Save();
                    g.TranslateTransform(px + size.Height / 2, f.Plot.Bottom + 5);
                    g.RotateTransform(90);
                    g.DrawString(label, this.Font, text, 0, 0);
                    g.Restore(state);
                }
            }
            // The series, clipped to the plot area.
            g.SetClip(f.Plot);
            for (int k = 0; k < this.Series.Count; k++) {
                Series s = this.Series[k];
                PointF[] points = new PointF[s.Points.Count];
                for (int i = 0; i < points.Length; i++) points[i] = f.Map(s, s.Points[i]);
                // ChartType is never read in this stub: every series is drawn as a line, where the
                // framework's chart draws each series by its ChartType.
                using (Pen pen = new Pen(colors[k % colors.Length], Math.Max(1, s.BorderWidth))) {
                    if (points.Length > 1) g.DrawLines(pen, points);
                    else if (points.Length == 1) g.DrawEllipse(pen, points[0].X - 2, points[0].Y - 2, 4, 4);
                }
            }
            g.ResetClip();
            // The X axis's scroll bar while zoomed: the view's place in the whole data, and the
            // zoom reset button at its left end.
            if (f.Area.AxisX.ScaleView.IsZoomed) {
                Rectangle bar = new Rectangle(f.Plot.Left, f.Plot.Bottom - ScrollBarHeight, f.Plot.Width, ScrollBarHeight);
                g.FillRectangle(Brushes.Gainsboro, bar);
                double span = Math.Max(f.DataMax, f.XMax) - Math.Min(f.DataMin, f.XMin);
                if (span > 0) {
                    float x0 = (float)((f.XMin - Math.Min(f.DataMin, f.XMin)) / span * (bar.Width - ScrollBarHeight));
                    float w = (float)((f.XMax - f.XMin) / span * (bar.Width - ScrollBarHeight));
                    g.FillRectangle(Brushes.DarkGray, bar.Left + ScrollBarHeight + x0, bar.Top + 2, Math.Max(w, 4), bar.Height - 4);
                }
                Rectangle reset = this.ResetButton(f);
                g.FillRectangle(Brushes.White, reset);
                g.DrawRectangle(Pens.Gray, reset);
                g.DrawRectangle(Pens.Black, reset.Left + 3, reset.Top + 3, reset.Width - 6, reset.Height - 6);
            }
            // The legend: each series' colour and name, top right.
            float lx = this.Width - 8;
            for (int k = this.Series.Count - 1; k >= 0; k--) {
                SizeF size = g.MeasureString(this.Series[k].Name, this.Font);
                lx -= size.Width;
                g.DrawString(this.Series[k].Name, this.Font, text, lx, 4);
                using (Pen pen = new Pen(colors[k % colors.Length], 3)) g.DrawLine(pen, lx - 22, 4 + size.Height / 2, lx - 4, 4 + size.Height / 2);
                lx -= 34;
            }
        }

        /// <summary>The plot area and the axes' ranges as they are drawn now.</summary>
        private class Frame {
            public readonly ChartArea Area;
            public readonly Rectangle Plot;
            public double XMin, XMax, XStep, DataMin = double.MaxValue, DataMax = double.MinValue;
            public readonly double[] YMin = new double[2], YMax = new double[2], YStep = new double[2];

            public Frame(Chart chart) {
                // Only the first area is laid out here, and every series is drawn in it whatever
                // its ChartArea name, where the framework's chart draws each series in the area it
                // names.
                this.Area = chart.ChartAreas.Count > 0 ? chart.ChartAreas[0] : null;
                int font = chart.Font.Height;
                this.Plot = new Rectangle(6 * font, 2 * font, Math.Max(1, chart.Width - 12 * font), Math.Max(1, chart.Height - 7 * font));
                if (this.Area == null) return;
                double[] low = { double.MaxValue, double.MaxValue }, high = { double.MinValue, double.MinValue };
                foreach (Series s in chart.Series) {
                    int k = s.YAxisType == AxisType.Secondary ? 1 : 0;
                    for (int i = 0; i < s.Points.Count; i++) {
                        DataPoint p = s.Points[i];
                        this.DataMin = Math.Min(this.DataMin, p.XValue);
                        this.DataMax = Math.Max(this.DataMax, p.XValue);
                        low[k] = Math.Min(low[k], p.YValues[0]);
                        high[k] = Math.Max(high[k], p.YValues[0]);
                    }
                }
                if (this.DataMin > this.DataMax) this.DataMin = this.DataMax = DateTime.Today.ToOADate();
                AxisScaleView view = this.Area.AxisX.ScaleView;
                this.XMin = view.IsZoomed ? view.Position : this.DataMin;
                this.XMax = view.IsZoomed ? view.Position + view.Size : this.DataMax;
                if (this.XMax <= this.XMin) this.XMax = this.XMin + 1.0 / 86400;
                double seconds = this.Area.AxisX.Interval > 0 ? this.Area.AxisX.Interval : Nice((this.XMax - this.XMin) * 86400 / 10);
                this.XStep = seconds / 86400;
                while ((this.XMax - this.XMin) / this.XStep * font > this.Plot.Width * 2) this.XStep *= 2;
                for (int k = 0; k < 2; k++) {
                    Axis axis = k == 0 ? this.Area.AxisY : this.Area.AxisY2;
                    if (low[k] > high[k]) low[k] = high[k] = 0;
                    double min = !double.IsNaN(axis.Minimum) ? axis.Minimum : axis.IsStartedFromZero ? Math.Min(0, low[k]) : low[k];
                    double step = axis.Interval > 0 ? axis.Interval : Nice((Math.Max(high[k], min) - min) / 5);
                    this.YMin[k] = min;
                    this.YMax[k] = min + Math.Max(1, Math.Ceiling((high[k] - min) / step - 1e-9)) * step;
                    while ((this.YMax[k] - min) / step * font > this.Plot.Height) step *= 2;
                    this.YStep[k] = step;
                }
            }

            /// <summary>1, 2 or 5 times a power of ten, at least value.</summary>
            private static double Nice(double value) {
                if (!(value > 0)) return 1;
                double p = Math.Pow(10, Math.Floor(Math.Log10(value)));
                return value <= p ? p : value <= 2 * p ? 2 * p : value <= 5 * p ? 5 * p : 10 * p;
            }

            public float MapX(double x) {
                return (float)(this.Plot.Left + (x - this.XMin) / (this.XMax - this.XMin) * this.Plot.Width);
            }

            public float MapY(int k, double y) {
                return (float)(this.Plot.Bottom - (y - this.YMin[k]) / (this.YMax[k] - this.YMin[k]) * this.Plot.Height);
            }

            public PointF Map(Series s, DataPoint p) {
                return new PointF(this.MapX(p.XValue), this.MapY(s.YAxisType == AxisType.Secondary ? 1 : 0, p.YValues[0]));
            }
        }
    }

    public class ChartAreaCollection : System.Collections.ObjectModel.Collection<ChartArea> {
        private readonly Chart chart;

        internal ChartAreaCollection(Chart chart) {
            this.chart = chart;
        }

        protected override void InsertItem(int index, ChartArea item) {
            item.Chart = this.chart;
            base.InsertItem(index, item);
        }
    }

    public class ChartArea {
        public ChartArea() {
            this.AxisX = new Axis(this);
            this.AxisY = new Axis(this);
            this.AxisY2 = new Axis(this);
            // The cursor settings are kept but not used in this stub: it draws no cursor and
            // offers no drag selection to zoom, which the framework's chart gives when they are
            // enabled.
            this.CursorX = new Cursor();
        }

        internal Chart Chart { get; set; }
        public string Name { get; set; }
        public AreaAlignmentOrientations AlignmentOrientation { get; set; }
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public Axis AxisY2 { get; private set; }
        public Cursor CursorX { get; private set; }
    }

    public class Axis {
        internal Axis(ChartArea area) {
            this.Area = area;
            this.IsStartedFromZero = true;
            this.Minimum = double.NaN;
            this.LabelStyle = new LabelStyle();
            this.ScaleView = new AxisScaleView(this);
        }

        internal ChartArea Area { get; private set; }
        public double Interval { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public LabelStyle LabelStyle { get; private set; }
        public string Title { get; set; }
        public double Minimum { get; set; }
        public bool IsStartedFromZero { get; set; }
        public AxisScaleView ScaleView { get; private set; }
    }

    public class LabelStyle {
        public string Format { get; set; }
    }

    /// <summary>The visible part of an axis: Position to Position + Size once Size is set, else all
    /// the data.</summary>
    public class AxisScaleView {
        private readonly Axis axis;

        internal AxisScaleView(Axis axis) {
            this.axis = axis;
            this.Size = double.NaN;
            this.Position = double.NaN;
        }

        public double Size { get; set; }
        public double Position { get; set; }
        internal bool IsZoomed { get { return !double.IsNaN(this.Size) && !double.IsNaN(this.Position); } }
        public double ViewMinimum { get { return this.IsZoomed ? this.Position : this.DataRange(true); } }
        public double ViewMaximum { get { return this.IsZoomed ? this.Position + this.Size : this.DataRange(false); } }

        private double DataRange(bool minimum) {
            double v = double.NaN;
            Chart chart = this.axis.Area.Chart;
            if (chart == null) return v;
            foreach (Series s in chart.Series) {
                for (int i = 0; i < s.Points.Count; i++) {
                    double x = s.Points[i].XValue;
                    if (double.IsNaN(v) || (minimum ? x < v : x > v)) v = x;
                }
            }
            return v;
        }
    }

    public class Cursor {
        public bool IsUserEnabled { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
        public int LineWidth { get; set; }
    }

    public class Legend {
        public string Name { get; set; }
    }

    public class Series {
        public Series() {
            this.Points = new DataPointCollection();
            this.YValuesPerPoint = 1;
        }

        public string Name { get; set; }
        public string ChartArea { get; set; }
        public SeriesChartType ChartType { get; set; }
        public string Legend { get; set; }
        public int BorderWidth { get; set; }
        public AxisType YAxisType { get; set; }
        public int YValuesPerPoint { get; set; }
        public DataPointCollection Points { get; private set; }
    }

    public class DataPointCollection {
        internal static int Changes;
        private readonly List<DataPoint> points = new List<DataPoint>();

        public int Count { get { return this.points.Count; } }
        public DataPoint this[int index] { get { return this.points[index]; } }

        /// <summary>x is a DateTime (kept as an OLE date) or a number; each y a number or a numeric
        /// string.</summary>
        public int AddXY(object xValue, params object[] yValue) {
            DataPoint p = new DataPoint();
            p.XValue = xValue is DateTime ? ((DateTime)xValue).ToOADate() : Convert.ToDouble(xValue, CultureInfo.CurrentCulture);
            p.YValues = new double[yValue.Length];
            for (int i = 0; i < yValue.Length; i++) p.YValues[i] = Convert.ToDouble(yValue[i], CultureInfo.CurrentCulture);
            this.points.Add(p);
            Changes++;
            return this.points.Count - 1;
        }

        public void Clear() {
            this.points.Clear();
            Changes++;
        }
    }

    public class DataPoint {
        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    /// <summary>
    /// This stub's result holds only the element type and point index, where the framework's
    /// HitTestResult also gives the series, axis, chart area and object hit.
    /// </summary>
    public class HitTestResult {
        public HitTestResult() {
            this.ChartElementType = ChartElementType.Nothing;
            this.PointIndex = -1;
        }

        public ChartElementType ChartElementType { get; set; }
        public int PointIndex { get; set; }
    }

    public class ScrollBarEventArgs : EventArgs {
        public ScrollBarEventArgs(ScrollBarButtonType buttonType) {
            this.ButtonType = buttonType;
        }

        public ScrollBarButtonType ButtonType { get; private set; }
    }
}
