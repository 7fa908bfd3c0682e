/*
 * Drives frmMain end to end against a recorder whose records come from a temp file named by
 * VTMS_RECORDS. Each record is written as "seconds,speed,rpm,metres", with the seconds counted
 * from 1970. The tests open the port and fetch a chosen period or the last day, then check the
 * grid, the chart and the export name that result. Helpers from Ui answer the car-number prompt
 * and the file dialog. A port test must open the port before it asks for records and close it at
 * the end.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace VTMS.Tests {
    public class PortTests {
        /// <summary>
        /// Whole seconds from 1970-01-01 treat t as UTC, so the 2020-01-01 00:10 record is later
        /// shown as 08:10, eight hours ahead.
        /// </summary>
        static long Stamp(DateTime t) {
            return (long)(t - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>Fills the recorder's memory: one "seconds,speed,rpm,metres" line a record.</summary>
        static void Records(params string[] lines) {
            // Every test overwrites the same file and environment variable.
            string path = Path.Combine(Path.GetTempPath(), "vtms-records.txt");
            File.WriteAllLines(path, lines);
            Environment.SetEnvironmentVariable("VTMS_RECORDS", path);
        }

        /// <summary>Presses button with the car number typed in, and waits until the records are
        /// tabulated and the export dialog (cancelled) offers its file name, which it returns.</summary>
        static string Download(frmMain form, string button, string car, Action waiting = null) {
            // The export dialog is cancelled, so its proposed name is the only output captured.
            string offered = null;
            Ui.AnswerInputBox(car);
            Ui.AnswerFileDialog(null, name => offered = name);
            Ui.Click(form, button);
            Ui.WaitFor(() => {
                // Calls waiting on each poll while the status shows 等待資料接收中, so a test can prove
                // that state was reached.
                if (waiting != null && Ui.Status(form).Contains("等待資料接收中")) waiting();
                return offered != null;
            });
            return offered;
        }

        [Fact]
        public void OpenAndCloseThePortAlsoWhileARecordIsProcessed() {
            // The two records fall at 08:10 and 08:20 in the form's time.
            DateTime utc = new DateTime(2020, 1, 1);
            Records(Stamp(utc.AddMinutes(10)) + ",50,1500,2500", Stamp(utc.AddMinutes(20)) + ",60,1600,2600");
            using (frmMain form = Ui.Start()) {
                Ui.Click(form, "btnConnect");
                Assert.EndsWith("COM1 opened. (baudrate = 57600 bps)", Ui.Status(form));
                Assert.False(Ui.Get<Button>(form, "btnConnect").Enabled);
                Assert.True(Ui.Get<Button>(form, "btnDisconnect").Enabled);
                Ui.Click(form, "btnDisconnect");
                Assert.EndsWith("COM1 closed.", Ui.Status(form));
                Assert.True(Ui.Get<Button>(form, "btnConnect").Enabled);
                Assert.False(Ui.Get<Button>(form, "btnDisconnect").Enabled);
                // 關閉 pressed while DataProcess handles a record must not freeze the window.
                Ui.Click(form, "btnConnect");
                Ui.Get<TextBox>(form, "txtStartTime").Text = "2020/01/01 08:00:00";
                Ui.Get<TextBox>(form, "txtEndTime").Text = "2020/01/01 09:00:00";
                ToolStripStatusLabel status = Ui.Get<ToolStripStatusLabel>(form, "staMsg");
                bool pressed = false, returned = false;
                // Presses 關閉 from inside the status update the first time it shows "REC :", while
                // that record is still being handled.
                status.TextChanged += (s, e) => {
                    // Pressed keeps this to one press even though the status changes again.
                    if (pressed || !status.Text.Contains("REC :")) return;
                    pressed = true;
                    // A hung UI thread could never fail an assertion, so a background watchdog
                    // ends the process if the click has not returned within 10 seconds.
                    new System.Threading.Thread(() => {
                        System.Threading.Thread.Sleep(10000);
                        if (!returned) Environment.FailFast("關閉 froze while a record was processed");
                    }) { IsBackground = true }.Start();
                    Ui.Get<Button>(form, "btnDisconnect").PerformClick();
                    returned = true;
                };
                Ui.AnswerInputBox("CAR-1");
                Ui.Click(form, "btnGetAssignData");
                // Passes only if the close still completes after the press made mid-record.
                Ui.WaitFor(() => Ui.Status(form).EndsWith("COM1 closed."));
                Assert.True(Ui.Get<Button>(form, "btnConnect").Enabled);
            }
        }

        [Fact]
        public void ChosenPeriodIsFetchedCappedPlottedAndTabulated() {
            DateTime utc = new DateTime(2020, 1, 1);
            // The 02:00 UTC record shows as 10:00, outside the 08:00 to 09:00 window, so only two
            // records are expected.
            Records(Stamp(utc.AddMinutes(10)) + ",50,1500,2500", Stamp(utc.AddMinutes(20)) + ",200,3000,7640", Stamp(utc.AddHours(2)) + ",60,1600,9000");
            using (frmMain form = Ui.Start()) {
                Ui.Click(form, "btnConnect");
                Ui.Get<TextBox>(form, "txtStartTime").Text = "2020/01/01 08:00:00";
                Ui.Get<TextBox>(form, "txtEndTime").Text = "2020/01/01 09:00:00";
                bool waited = false;
                // The proposed name is the car number followed by the first and last record times,
                // 08:10:00 and 08:20:00.
                Assert.Equal("CAR-1_20200101081000-20200101082000", Download(form, "btnGetAssignData", "CAR-1", () => waited = true));
                Assert.True(waited);
                DataGridView grid = Ui.Grid(form);
                // The last grid row is left out of the count.
                Assert.Equal(2, grid.RowCount - 1);
                Assert.Equal(new object[] { "CAR-1", "2020/01/01 08:10:00", "50", "1500", 2.5 }, Cells(grid.Rows[0]));
                // Speed 200 is expected capped to 180, and 7640 metres is expected as 7.6.
                Assert.Equal(new object[] { "CAR-1", "2020/01/01 08:20:00", "180", "3000", 7.6 }, Cells(grid.Rows[1]));
                Chart chart = Ui.Get<Chart>(form, "chtVTMS");
                Assert.Equal(new DateTime(2020, 1, 1, 8, 10, 0).ToOADate(), chart.Series[0].Points[0].XValue);
                Assert.Equal(180, chart.Series[0].Points[1].YValues[0]);
                Assert.Equal(7.6, chart.Series[1].Points[1].YValues[0]);
                // Two points show the 10:00 record was plotted nowhere.
                Assert.Equal(2, chart.Series[1].Points.Count);
                Ui.Click(form, "btnDisconnect");
            }
        }

        static object[] Cells(DataGridViewRow row) {
            object[] values = new object[row.Cells.Count];
            for (int i = 0; i < values.Length; i++) values[i] = row.Cells[i].Value;
            return values;
        }

        [Fact]
        public void ChosenPeriodWithThePortClosedOrAnUnparsableTimeSendsNothing() {
            using (frmMain form = Ui.Start()) {
                string message = null;
                // The message box is answered with OK, and its text is captured from the private
                // field msgbox_text.
                Ui.Answer(f => f.GetType().Name == "MessageBoxForm", f => {
                    message = Ui.Get<string>(f, "msgbox_text");
                    f.DialogResult = DialogResult.OK;
                });
                Ui.Click(form, "btnGetAssignData");
                Assert.Equal("COM port is closed.", message);
                Ui.Click(form, "btnConnect");
                Ui.Get<TextBox>(form, "txtStartTime").Text = "yesterday";
                Ui.AnswerInputBox("CAR-1");
                Ui.Click(form, "btnGetAssignData");
                // Text such as "yesterday" cannot be parsed as a time, and the test expects the
                // error to be reported in the status.
                Assert.Contains("FormatException", Ui.Status(form));
                // The grid should still hold 99 rows, none of them from the recorder.
                Assert.Equal(99, Ui.Grid(form).RowCount - 1);
                Ui.Click(form, "btnDisconnect");
            }
        }

        [Fact]
        public void LastDayBringsTheRecordsOfTheDayEndingEightHoursAgoUnlessCancelled() {
            // The window is taken to run from 32 to 8 hours ago, so the record at 20 hours ago
            // falls inside it and the one at 40 hours ago falls outside.
            DateTime inside = DateTime.Now.AddHours(-20), outside = DateTime.Now.AddHours(-40);
            // Inside is cut to a whole second so that the time shown in the grid, which comes from
            // whole seconds, matches it exactly.
            inside = inside.AddTicks(-(inside.Ticks % TimeSpan.TicksPerSecond));
            Records(Stamp(inside) + ",40,1200,1000", Stamp(outside) + ",30,1100,900");
            using (frmMain form = Ui.Start()) {
                Ui.Click(form, "btnConnect");
                // Cancelling the car-number prompt must leave the grid unchanged, as the 99-row
                // check confirms after waiting.
                Ui.AnswerInputBox(null);
                Ui.Click(form, "btnGet24hrData");
                Ui.Pump(2500);
                Assert.Equal(99, Ui.Grid(form).RowCount - 1);
                Download(form, "btnGet24hrData", "CAR-2");
                DataGridView grid = Ui.Grid(form);
                Assert.Equal(1, grid.RowCount - 1);
                // The expected grid time is the record time plus eight hours, the same shift that
                // Stamp and the form produce.
                Assert.Equal(inside.AddHours(8).ToString("yyyy/MM/dd HH:mm:ss"), grid.Rows[0].Cells[1].Value);
                Ui.Click(form, "btnDisconnect");
            }
        }

        [Fact]
        public void RequestFrameHoldsCommandLengthTimesAndChecksum() {
            using (frmMain form = Ui.Start()) {
                DateTime start = new DateTime(2019, 8, 31, 16, 0, 0);
                string data = (string)Ui.Call(form, "DateToTimeStamp", start);
                Assert.Equal("80996A5D", data);
                data += (string)Ui.Call(form, "DateToTimeStamp", start.AddHours(1));
                // The expected frame holds the command 45 and the two concatenated times verbatim,
                // plus the length and checksum bytes around them.
                Assert.Equal("C4D745080080996A5D90A76A5D2B04040404", Ui.Call(form, "BuildPacket", "45", data));
            }
        }
    }
}
