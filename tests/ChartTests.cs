/*
 * Drives frmMain through the Ui helpers, which start the form, click its buttons, read its
 * controls and call its private handlers. The tests check what the chart shows: the first data
 * load, zooming by button, wheel and the scroll bar's reset, a click on a point, and resizing.
 * Each test starts its own form and disposes it at the end.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace VTMS.Tests {
    public class ChartTests {
        /// <summary>
        /// Reads the X axis's zoom view and label interval from the first chart area of chtVTMS.
        /// </summary>
        static ChartArea Area(Form form) {
            return Ui.Get<Chart>(form, "chtVTMS").ChartAreas[0];
        }

        [Fact]
        public void StartFillsGridChartPortListAndPeriod() {
            using (frmMain form = Ui.Start()) {
                DataGridView grid = Ui.Grid(form);
                Assert.Equal(new[] { "車號", "時間", "車速(KM/h)", "轉速(RPM)", "里程(KM)" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                // RowCount minus one leaves out the grid's trailing new row, so 99 data rows are
                // expected, matching the 99 points in each of the two series.
                Assert.Equal(99, grid.RowCount - 1);
                Chart chart = Ui.Get<Chart>(form, "chtVTMS");
                Assert.Equal(99, chart.Series[0].Points.Count);
                Assert.Equal(99, chart.Series[1].Points.Count);
                Assert.Equal(new object[] { "COM1" }, Ui.Get<ComboBox>(form, "cboCOM").Items.Cast<object>());
                Assert.Equal("57600,n,8,1", Ui.Get<ComboBox>(form, "cboBaudrate").SelectedItem);
                DateTime start = DateTime.Parse(Ui.Get<TextBox>(form, "txtStartTime").Text);
                DateTime end = DateTime.Parse(Ui.Get<TextBox>(form, "txtEndTime").Text);
                Assert.Equal(60, (end - start).TotalMinutes);
                Assert.True(Math.Abs((DateTime.Now - end).TotalSeconds) < 60);
            }
        }

        [Fact]
        public void ZoomHalvesAndDoublesTheViewAroundItsCentreWithinItsLimits() {
            using (frmMain form = Ui.Start()) {
                Axis x = Area(form).AxisX;
                // Setting iScale and Interval to 8 gives the zoom a known start: each zoom in
                // halves the interval and the visible span about the same centre.
                form.iScale = 8;
                x.Interval = 8;
                double min = x.ScaleView.ViewMinimum, max = x.ScaleView.ViewMaximum, centre = (min + max) / 2;
                Ui.Click(form, "btnZoomIn");
                Ui.Click(form, "btnZoomIn");
                Assert.Equal(2, x.Interval);
                Assert.Equal((max - min) / 4, x.ScaleView.ViewMaximum - x.ScaleView.ViewMinimum, 9);
                Assert.Equal(centre, (x.ScaleView.ViewMinimum + x.ScaleView.ViewMaximum) / 2, 9);
                // At 2 a further zoom in changes nothing.
                Ui.Click(form, "btnZoomIn");
                Assert.Equal(2, x.Interval);
                // The wheel: down zooms out, up zooms in.
                Ui.Call(form, "frmMain_MouseWheel", form, new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
                // One wheel notch down doubles the interval from 2 to 4 and the span to half the
                // original, about the same centre.
                Assert.Equal(4, x.Interval);
                Assert.Equal((max - min) / 2, x.ScaleView.ViewMaximum - x.ScaleView.ViewMinimum, 9);
                Assert.Equal(centre, (x.ScaleView.ViewMinimum + x.ScaleView.ViewMaximum) / 2, 9);
                Ui.Click(form, "btnZoomOut");
                // From 4 the first zoom out reaches 8 with the original span, and the second
                // leaves both there.
                Ui.Click(form, "btnZoomOut");
                Assert.Equal(8, x.Interval);
                Assert.Equal(max - min, x.ScaleView.ViewMaximum - x.ScaleView.ViewMinimum, 9);
                Ui.Call(form, "frmMain_MouseWheel", form, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
                Assert.Equal(4, x.Interval);
            }
        }

        [Fact]
        public void ZoomResetOnTheScrollBarRestoresTheInterval() {
            using (frmMain form = Ui.Start()) {
                Chart chart = Ui.Get<Chart>(form, "chtVTMS");
                form.iScale = 8;
                Ui.Click(form, "btnZoomIn");
                Assert.Equal(2, Area(form).AxisX.Interval);
                // Ui.Get reads the event's delegate so the test raises the reset as the chart
                // would, without a mouse click on the button.
                EventHandler<ScrollBarEventArgs> clicked = Ui.Get<EventHandler<ScrollBarEventArgs>>(chart, "AxisScrollBarClicked");
                clicked(chart, new ScrollBarEventArgs(ScrollBarButtonType.ZoomReset));
                Assert.Equal(8, Area(form).AxisX.Interval);
            }
        }

        [Fact]
        public void ClickOnAPointShowsItsTimeSpeedAndMileage() {
            using (frmMain form = Ui.Start()) {
                Chart chart = Ui.Get<Chart>(form, "chtVTMS");
                int x = chart.Width / 2, y = 0, index = -1;
                // Walks down the middle column until HitTest finds a point; the loop's increment
                // runs once more after the hit, so y - 1 is the row that hit.
                for (; y < chart.Height && index < 0; y++) index = chart.HitTest(x, y).PointIndex;
                Assert.True(index >= 0);
                Ui.Call(chart, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, y - 1, 0));
                Ui.Pump(100);
                DataGridViewRow row = Ui.Grid(form).Rows[index];
                string time = DateTime.FromOADate(chart.Series[0].Points[index].XValue).ToString("yyyy/MM/dd HH:mm:ss");
                // The first cell, put after today's date, must end with the point's full
                // timestamp, so it holds either the full date and time or the time of a point from
                // today.
                Assert.EndsWith(time, DateTime.Today.ToString("yyyy/MM/dd ") + row.Cells[1].Value);
                Assert.EndsWith(string.Format("Time={0}, Speed={1}, Mileage={2}", time, row.Cells[2].Value, row.Cells[4].Value), Ui.Status(form));
            }
        }

        [Fact]
        public void ResizeKeepsTheControlsDistanceToTheEdges() {
            using (frmMain form = Ui.Start()) {
                Control[] controls = { Ui.Get<TabControl>(form, "tabCtrl"), Ui.Get<Chart>(form, "chtVTMS"), Ui.Grid(form) };
                System.Drawing.Size[] before = controls.Select(c => c.Size).ToArray();
                // Growing the form by 100 by 50 must grow each of the three controls by exactly
                // that, so they keep their distance to all four edges.
                form.Size = new System.Drawing.Size(form.Width + 100, form.Height + 50);
                Ui.Pump(100);
                for (int i = 0; i < controls.Length; i++) {
                    Assert.Equal(new System.Drawing.Size(before[i].Width + 100, before[i].Height + 50), controls[i].Size);
                }
            }
        }
    }
}
