/*
 * Checks frmMain's file and print buttons: import from a comma-separated text file, export back to
 * one, and printing through page setup and a preview. Dialogs are answered by Ui helpers armed
 * before the click that opens them.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace VTMS.Tests {
    public class FileTests {
        /// <summary>
        /// Two records of six comma-separated parts, the last empty after the trailing comma: car,
        /// time, speed, rpm and mileage.
        /// </summary>
        static readonly string[] Lines = {
            "CAR,2020/01/01 08:00:00,50,1500,2.5,",
            "CAR,2020/01/01 08:01:40,60,1600,2.6,",
        };

        static void Import(frmMain form, string path) {
            Ui.AnswerFileDialog(path);
            Ui.Click(form, "btnImport");
        }

        [Fact]
        public void ImportTakesLinesOfSixPartsAndSetsTheLabelInterval() {
            string path = Path.Combine(Path.GetTempPath(), "vtms-import.txt");
            // The middle line has three parts, so the import skips it and keeps two rows.
            File.WriteAllLines(path, new[] { Lines[0], "CAR,2020/01/01 08:00:50,55", Lines[1] });
            using (frmMain form = Ui.Start()) {
                Import(form, path);
                DataGridView grid = Ui.Grid(form);
                Assert.Equal(2, grid.RowCount - 1);
                Assert.Equal("2020/01/01 08:01:40", grid.Rows[1].Cells[1].Value);
                Chart chart = Ui.Get<Chart>(form, "chtVTMS");
                Assert.Equal(2, chart.Series[0].Points.Count);
                Assert.Equal(60, chart.Series[0].Points[1].YValues[0]);
                Assert.Equal(2.6, chart.Series[1].Points[1].YValues[0]);
                // The two records are 100 seconds apart, and the import sets both iScale and the X
                // label interval to 4 for them.
                Assert.Equal(4, form.iScale);
                Assert.Equal(4, chart.ChartAreas[0].AxisX.Interval);
            }
        }

        [Fact]
        public void ExportWritesEachRowWithACommaAfterEachFieldAndNothingWhenEmpty() {
            string path = Path.Combine(Path.GetTempPath(), "vtms-export.txt");
            File.WriteAllLines(path, Lines);
            using (frmMain form = Ui.Start()) {
                Import(form, path);
                File.Delete(path);
                string offered = null;
                Ui.AnswerFileDialog(path, name => offered = name);
                Ui.Click(form, "btnExport");
                // The offered file name joins the first row's car with the first and last times
                // written as digits.
                Assert.Equal("CAR_20200101080000-20200101080140", offered);
                Assert.Equal(Lines, File.ReadAllLines(path));
                Ui.Grid(form).Rows.Clear();
                bool opened = false;
                // With no rows, export must open no file dialog: the armed answer would set
                // opened, so after half a second of messages it is stopped unused.
                System.Windows.Forms.Timer answer = Ui.AnswerFileDialog(null, name => opened = true);
                Ui.Click(form, "btnExport");
                Ui.Pump(500);
                answer.Stop();
                Assert.False(opened);
            }
        }

        [Fact]
        public void PrintShowsPageSetupThenAPreviewOfTheWindow() {
            using (frmMain form = Ui.Start()) {
                bool setUp = false;
                PreviewPageInfo[] pages = null;
                // The preview answer is armed inside the page setup answer, since the preview
                // opens only once page setup has closed with OK.
                Ui.Answer(f => f.Text == "Page Setup", f => {
                    setUp = true;
                    f.DialogResult = DialogResult.OK;
                    Ui.Answer(p => p is PrintPreviewDialog, p => {
                        PrintDocument document = ((PrintPreviewDialog)p).Document;
                        Assert.True(document.DefaultPageSettings.Landscape);
                        // Printing into a PreviewPrintController collects the rendered pages as
                        // images without a printer.
                        PreviewPrintController preview = new PreviewPrintController();
                        document.PrintController = preview;
                        document.Print();
                        pages = preview.GetPreviewPageInfo();
                        p.Close();
                    });
                });
                Ui.Click(form, "btnPrint");
                Assert.True(setUp);
                Assert.Single(pages);
                // The window's own face, stretched into the margins, fills the page's centre.
                Bitmap page = new Bitmap(pages[0].Image);
                Assert.Equal(form.BackColor.ToArgb(), page.GetPixel(page.Width / 2, page.Height / 2).ToArgb());
            }
        }
    }
}
