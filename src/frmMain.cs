/*
 * Windows Forms front end that asks a serial-connected device for records over a time window,
 * collects the comma-separated lines it sends back, and shows them as a speed and mileage line
 * chart and a five-column grid, with export to and import from comma-separated text files. The
 * serial port's DataReceived handler runs off the UI thread, buffers text up to the last newline
 * and passes each complete chunk to DataProcess on the UI thread through BeginInvoke. A request
 * clears the chart, grid and buffers, then writes a packet built by DateToTimeStamp, BuildPacket
 * and HexToByte. Load has to run first, because chartDemo creates the grid columns and the
 * seconds-based X axis that later plotting and iScale depend on.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Data;
using System.IO;
using System.Threading;
using System.IO.Ports;
using System.Text;

namespace VTMS {
    public class frmMain : System.Windows.Forms.Form {
        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tabChart;
        private System.Windows.Forms.DataVisualization.Charting.Chart chtVTMS;
        private System.Windows.Forms.TabPage tabData;
        private System.Windows.Forms.DataGridView dataVTMS;
        private System.Windows.Forms.StatusStrip staBar;
        private System.Windows.Forms.ToolStripStatusLabel staMsg;
        private System.Windows.Forms.ToolStripStatusLabel staTime;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cboCOM;
        private System.Windows.Forms.Button btnDisconnect;
        private System.Windows.Forms.ComboBox cboBaudrate;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnZoomOut;
        private System.Windows.Forms.Button btnZoomIn;
        private System.IO.Ports.SerialPort COM;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnGetAssignData;
        private System.Windows.Forms.TextBox txtEndTime;
        private System.Windows.Forms.TextBox txtStartTime;
        private System.Windows.Forms.Button btnGet24hrData;
        private System.Windows.Forms.Button btnPrint;

        /// <summary>
        /// Sizes captured once in frmMain_Load, before any resize; frmMain_Resize adds the form's
        /// growth since then to each of these.
        /// </summary>
        public double frmMain_w;
        public double frmMain_h;
        public double tabCtrl_w;
        public double tabCtrl_h;
        public double chtVTMS_w;
        public double chtVTMS_h;
        public double chtMileage_w;
        public double chtMileage_h;
        public double dataVTMS_w;
        public double dataVTMS_h;
        /// <summary>
        /// Set when a status "0" line arrives; sysTime_Tick uses the gap to datEnd to show how long
        /// the wait has lasted.
        /// </summary>
        public System.DateTime datStart;
        public System.DateTime datEnd;
        /// <summary>
        /// Raw reply lines with status "1", kept as whole strings until a status "2" line plots
        /// them; cleared by the two request handlers.
        /// </summary>
        public ArrayList arrData = new ArrayList();
        /// <summary>
        /// True from a status "0" line until a "1" or "2" line; while true, each timer tick reports
        /// the elapsed wait.
        /// </summary>
        public bool blnRec = false;
        /// <summary>
        /// Text after the last newline received so far, carried over to the next DataReceived event
        /// so that a line split across reads is rejoined.
        /// </summary>
        public string strRec = string.Empty;
        public System.Windows.Forms.Timer sysTime = new System.Windows.Forms.Timer();
        /// <summary>
        /// X-axis label interval in seconds, derived from the plotted time span; zoomOut will not
        /// widen the interval beyond this value, and a zoom reset restores it.
        /// </summary>
        public int iScale = 0;
        /// <summary>
        /// Entered through InputBox before each request and written into the first grid column of
        /// every row added by DataProcess.
        /// </summary>
        public string strCarNumber = string.Empty;

        /// <summary>
        /// Delegate types used with BeginInvoke to run showMsg and DataProcess on the UI thread.
        /// </summary>
        public delegate void display(string msg);
        public delegate void process(string str);

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Events are wired here, after InitializeComponent has created the controls and the serial
        /// port they belong to.
        /// </summary>
        public frmMain() {
            InitializeComponent();
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.frmMain_MouseWheel);
            this.chtVTMS.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chtVTMS_MouseClick);
            this.COM.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.COM_DataReceived);
            this.sysTime.Tick += new System.EventHandler(this.sysTime_Tick);
            this.chtVTMS.AxisScrollBarClicked += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.ScrollBarEventArgs>(this.chtVTMS_AxisScrollBarClicked);
        }

        /// <summary>
        /// Runs once a second after frmMain_Load starts the timer, refreshing the clock and, during
        /// a wait, the elapsed-seconds message.
        /// </summary>
        private void sysTime_Tick(object sender, System.EventArgs e) {
            this.staTime.Text = System.DateTime.Now.ToString("HH:mm:ss");
            //-- update time --
            if (this.blnRec) {
                this.datEnd = System.DateTime.Now;
                // Duration() makes the span positive even if datStart were later than the current
                // time.
                System.TimeSpan ts = this.datEnd.Subtract(this.datStart).Duration();
                string msg = string.Format("等待資料接收中...{0}秒", ts.TotalSeconds.ToString("0"));
                this.BeginInvoke(new display(showMsg), new object[] { msg });
            }
        }

        /// <summary>
        /// Called on a serial-port worker thread, not the UI thread, so chart and grid work is
        /// handed off through BeginInvoke.
        /// </summary>
        private void COM_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e) {
            int n = COM.BytesToRead;
            byte[] buf = new byte[n];

            COM.Read(buf, 0, buf.Length);
            // Bytes are decoded with the system's default code page and appended to the leftover
            // text of earlier reads.
            strRec += Encoding.Default.GetString(buf);
            int idx = strRec.LastIndexOf('\n');
            if (idx != -1) {
                // Example: with strRec "A\nB\nC", idx is 3, "A\nB\n" is processed now and "C"
                // stays in strRec until its newline arrives.
                string strData = strRec.Substring(0, idx + 1);
                strRec = strRec.Substring(idx + 1);
                // This thread waits until DataProcess finishes, so chunks are processed in arrival
                // order, but not once the port reads closed: Close waits for this handler to return.
                System.IAsyncResult ar = this.BeginInvoke(new process(this.DataProcess), new object[] { strData });
                while (!ar.AsyncWaitHandle.WaitOne(100) && COM.IsOpen) { }
            }
        }

        /// <summary>
        /// Each line is comma-separated, and field 4 is a status flag. "0" starts the wait timer,
        /// "1" queues a record in arrData, and "2" plots and tabulates every queued record, then
        /// offers to export. Lines with fewer than five fields are skipped. Any exception ends
        /// processing of the rest of the chunk and is shown in the status bar.
        /// </summary>
        private void DataProcess(string str) {
            try {
                // Splitting on both characters yields empty strings between "\r" and "\n"; the
                // empty check below skips them.
                char[] delimiterChars = { '\r', '\n' };
                string[] strArr = str.Split(delimiterChars);
                foreach (string s in strArr) {
                    // Lets the UI repaint and handle input between lines, since a large chunk can
                    // take a while to plot.
                    System.Windows.Forms.Application.DoEvents();
                    if (s == string.Empty) continue;
                    string[] item = s.Split(',');
                    if (item.Length >= 5) {
                        if (item[4] == "0") {
                            this.datStart = DateTime.Now;
                            this.datEnd = this.datStart;
                            this.blnRec = true;
                        } else if (item[4] == "1") {
                            this.arrData.Add(s);//-- add read data to arrData --
                            this.blnRec = false;
                            string msg = string.Format("REC : {0}", s);
                            this.BeginInvoke(new display(showMsg), new object[] { msg });
                        } else if (item[4] == "2") {
                            this.blnRec = false;
                            this.BeginInvoke(new display(showMsg), new object[] { "資料處理中" });
                            System.DateTime date1 = DateTime.Now;
                            System.DateTime date2 = DateTime.Now;
                            bool blnPlotted = false;
                            // Field 0 is seconds since 1970 and is shifted by TimeStampToDate;
                            // field 1 is speed, field 2 goes to the RPM column and field 3 is
                            // divided by 1000 for mileage.
                            foreach (object o in this.arrData) {
                                string[] v = o.ToString().Split(',');
                                if (v.Length >= 5) {
                                    DateTime dat = TimeStampToDate(double.Parse(v[0]));
                                    //-- 超時處理 --
                                    if (double.Parse(v[1]) > 180) v[1] = "180";
                                    //-- 速度 --
                                    this.chtVTMS.Series[0].Points.AddXY(dat, v[1]);
                                    //-- 里程 --
                                    double d = Math.Round(double.Parse(v[3]) / 1000, 1);
                                    this.chtVTMS.Series[1].Points.AddXY(dat, d);
                                    // Series 0 and series 1 each receive one point per record, so
                                    // a point index matches across both, which chtVTMS_MouseClick
                                    // relies on.
                                    this.dataVTMS.Rows.Add(new object[] { this.strCarNumber, dat.ToString("yyyy/MM/dd HH:mm:ss"), v[1], v[2], d });
                                    // date1 keeps the first record's time and date2 the last, so
                                    // their difference is the span used for the axis interval.
                                    if (!blnPlotted) {
                                        date1 = dat;
                                        blnPlotted = true;
                                    }
                                    date2 = dat;
                                }
                            }
                            TimeSpan ts = date2 - date1;
                            // Aims for about 25 labels across the data: a 1000-second span gives
                            // an interval of 40 seconds, and spans of 25 seconds or less use 1.
                            if (ts.TotalSeconds > 25) this.iScale = (int)(ts.TotalSeconds / 25); else this.iScale = 1;
                            this.chtVTMS.ChartAreas[0].AxisX.Interval = this.iScale;
                            this.BeginInvoke(new display(showMsg), new object[] { "資料處理完畢" });
                            // The export dialog only opens when at least one record was plotted.
                            if (blnPlotted) exportFile();
                        }
                    }
                }
            }
            catch (Exception ex) {
                this.BeginInvoke(new display(showMsg), new object[] { ex.ToString() });
            }
        }

        /// <summary>
        /// Records baseline sizes before any resize, fills the port list, picks a default baud
        /// rate, draws demo data and starts the clock.
        /// </summary>
        private void frmMain_Load(object sender, System.EventArgs e) {
            //-- resize 前的長寬 --
            this.frmMain_w = this.Width;
            this.frmMain_h = this.Height;
            this.tabCtrl_w = this.tabCtrl.Width;
            this.tabCtrl_h = this.tabCtrl.Height;
            this.chtVTMS_w = this.chtVTMS.Width;
            this.chtVTMS_h = this.chtVTMS.Height;
            this.dataVTMS_w = this.dataVTMS.Width;
            this.dataVTMS_h = this.dataVTMS.Height;
            GetComPortName();
            if (this.cboCOM.Items.Count > 0) this.cboCOM.SelectedIndex = 0;
            // Index 5 selects the "57600,n,8,1" entry in the list set up in InitializeComponent.
            this.cboBaudrate.SelectedIndex = 5;
            // Must run before any data arrives, because it is where the grid gets its five columns
            // and the X axis gets its seconds interval type and time label format.
            chartDemo();
            this.staTime.Text = System.DateTime.Now.ToString("HH:mm:ss");
            this.sysTime.Interval = 1000;
            this.sysTime.Start();
            // The range boxes default to the last hour and are read by btnGetAssignData_Click.
            this.txtStartTime.Text = System.DateTime.Now.AddMinutes(-60).ToString("yyyy/MM/dd HH:mm:ss");
            this.txtEndTime.Text = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        }

        /// <summary>
        /// Each control grows or shrinks by the same pixel difference as the form. Example: if the
        /// form becomes 200 px wider than on load, the tab control, chart and grid each become 200
        /// px wider than their baseline.
        /// </summary>
        private void frmMain_Resize(object sender, System.EventArgs e) {
            //-- 依視窗比例自動調整物件大小 --
            this.tabCtrl.Width = System.Convert.ToInt32(this.tabCtrl_w + (this.Width - this.frmMain_w));
            this.tabCtrl.Height = System.Convert.ToInt32(this.tabCtrl_h + (this.Height - this.frmMain_h));
            this.chtVTMS.Width = System.Convert.ToInt32(this.chtVTMS_w + (this.Width - this.frmMain_w));
            this.chtVTMS.Height = System.Convert.ToInt32(this.chtVTMS_h + (this.Height - this.frmMain_h));
            this.dataVTMS.Width = System.Convert.ToInt32(this.dataVTMS_w + (this.Width - this.frmMain_w));
            this.dataVTMS.Height = System.Convert.ToInt32(this.dataVTMS_h + (this.Height - this.frmMain_h));
        }

        /// <summary>
        /// Hit-tests the click and, on a data point, reports its time, speed and the mileage at the
        /// same index of the second series.
        /// </summary>
        private void chtVTMS_MouseClick(object sender, MouseEventArgs e) {
            try {
                System.Windows.Forms.DataVisualization.Charting.Chart chart = sender as System.Windows.Forms.DataVisualization.Charting.Chart;
                System.Windows.Forms.DataVisualization.Charting.HitTestResult result = chart.HitTest(e.X, e.Y);
                if ((result.ChartElementType == System.Windows.Forms.DataVisualization.Charting.ChartElementType.DataPoint) && (result.PointIndex != -1)) {
                    // Chart X values of DateTime points are stored as OLE Automation dates, so
                    // FromOADate turns them back into times.
                    System.DateTime tmpDate = System.DateTime.FromOADate(chart.Series[0].Points[result.PointIndex].XValue);
                    double yv1 = chart.Series[0].Points[result.PointIndex].YValues[0];
                    double yv2 = chart.Series[1].Points[result.PointIndex].YValues[0];
                    string msg = string.Format("Time={0}, Speed={1}, Mileage={2}", tmpDate.ToString("yyyy/MM/dd HH:mm:ss"), yv1, yv2);
                    this.BeginInvoke(new display(showMsg), new object[] { msg });
                }
            }
            catch (Exception ex) {
                this.BeginInvoke(new display(showMsg), new object[] { ex.ToString() });
            }
        }

        /// <summary>
        /// Wheel down zooms out and wheel up zooms in; any exception is ignored.
        /// </summary>
        private void frmMain_MouseWheel(object sender, MouseEventArgs e) {
            try {
                if (tabCtrl.SelectedIndex > 1) return;
                if (e.Delta < 0) this.zoomOut();
                if (e.Delta > 0) this.zoomIn();
            }
            catch {
                //do nothing
            }
        }

        private void btnZoomIn_Click(object sender, System.EventArgs e) {
            zoomIn();
        }

        private void btnZoomOut_Click(object sender, System.EventArgs e) {
            zoomOut();
        }

        /// <summary>
        /// Applies the selected port and baud rate and opens the port, toggling the buttons so only
        /// one of connect and disconnect is active.
        /// </summary>
        private void btnConnect_Click(object sender, System.EventArgs e) {
            try {
                if (this.cboCOM.SelectedIndex < 0) return;
                if (this.cboBaudrate.SelectedIndex < 0) return;
                this.COM.PortName = this.cboCOM.SelectedItem.ToString();
                // The baud entry is "rate,parity,data,stop", so only the part before the first
                // comma is parsed, e.g. "57600,n,8,1" gives 57600.
                this.COM.BaudRate = int.Parse(this.cboBaudrate.SelectedItem.ToString().Split(',')[0]);
                // Closing first lets new settings take effect on an already open port.
                if (this.COM.IsOpen) this.COM.Close();
                this.COM.Open();
                this.btnConnect.Enabled = false;
                this.btnDisconnect.Enabled = true;
                string msg = string.Format("{0} opened. (baudrate = {1} bps)", this.COM.PortName, this.COM.BaudRate);
                this.BeginInvoke(new display(showMsg), new object[] { msg });
            }
            catch (Exception ex) {
                // On any failure the port is closed and the buttons return to the disconnected
                // state.
                if (this.COM.IsOpen) this.COM.Close();
                this.btnConnect.Enabled = true;
                this.btnDisconnect.Enabled = false;
                this.BeginInvoke(new display(showMsg), new object[] { ex.ToString() });
            }
        }

        private void btnDisconnect_Click(object sender, System.EventArgs e) {
            if (this.COM.IsOpen) this.COM.Close();
            this.btnConnect.Enabled = true;
            this.btnDisconnect.Enabled = false;
            string msg = string.Format("{0} closed.", this.COM.PortName);
            this.BeginInvoke(new display(showMsg), new object[] { msg });
        }

        /// <summary>
        /// Requests a 24-hour window that ends eight hours before now, after asking for the car
        /// number.
        /// </summary>
        private void btnGet24hrData_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (!this.COM.IsOpen) {
                    System.Windows.Forms.MessageBox.Show("COM port is closed.");
                    return;
                }
                System.Windows.Forms.DialogResult dr = frmMain.InputBox("", "請輸入車號", ref this.strCarNumber);
                if (dr == System.Windows.Forms.DialogResult.Cancel) return;
                System.DateTime dat = System.DateTime.Now;
                // Both window ends are shifted back eight hours before encoding; TimeStampToDate
                // adds eight hours to received stamps.
                System.DateTime dat2 = dat.AddHours(-8);
                System.DateTime dat1 = dat2.AddHours(-24);
                // Two 8-hex-digit stamps are concatenated, so the packet data is 16 hex characters
                // (8 bytes).
                string str = DateToTimeStamp(dat1);
                str += DateToTimeStamp(dat2);
                string psk = BuildPacket("45", str);
                // Chart, grid, queued records and leftover serial text are all cleared before the
                // request is written, so the reply is not mixed with earlier data.
                this.chtVTMS.Series[0].Points.Clear();
                this.chtVTMS.Series[1].Points.Clear();
                this.dataVTMS.Rows.Clear();
                this.arrData.Clear();
                this.strRec = string.Empty;
                byte[] buf = new byte[psk.Length / 2];
                HexToByte(ref buf, psk);
                this.COM.Write(buf, 0, buf.Length);
                string msg = string.Format("Get 24hr Data. ({0} ~ {1})", dat1.ToString("yyyy/MM/dd HH:mm:ss"), dat2.ToString("yyyy/MM/dd HH:mm:ss"));
                this.BeginInvoke(new display(showMsg), new object[] { msg });
            }
            catch (Exception ex) {
                this.BeginInvoke(new display(showMsg), new object[] { ex.ToString() });
            }
        }

        /// <summary>
        /// Same request as btnGet24hrData_Click, but the window comes from the two text boxes,
        /// parsed with the current culture's date rules; a parse failure lands in the catch and is
        /// shown in the status bar.
        /// </summary>
        private void btnGetAssignData_Click(object sender, EventArgs e) {
            try {
                if (!this.COM.IsOpen) {
                    System.Windows.Forms.MessageBox.Show("COM port is closed.");
                    return;
                }
                System.Windows.Forms.DialogResult dr = frmMain.InputBox("", "請輸入車號", ref this.strCarNumber);
                if (dr == System.Windows.Forms.DialogResult.Cancel) return;
                System.DateTime dat = System.DateTime.Parse(this.txtStartTime.Text);
                System.DateTime dat1 = dat.AddHours(-8);
                dat = System.DateTime.Parse(this.txtEndTime.Text);
                System.DateTime dat2 = dat.AddHours(-8);
                string str = DateToTimeStamp(dat1);
                str += DateToTimeStamp(dat2);
                string psk = BuildPacket("45", str);
                this.chtVTMS.Series[0].Points.Clear();
                this.chtVTMS.Series[1].Points.Clear();
                this.dataVTMS.Rows.Clear();
                this.arrData.Clear();
                this.strRec = string.Empty;
                byte[] buf = new byte[psk.Length / 2];
                HexToByte(ref buf, psk);
                this.COM.Write(buf, 0, buf.Length);
                string msg = string.Format("Get assign Data. ({0} ~ {1})", dat1.ToString("yyyy/MM/dd HH:mm:ss"), dat2.ToString("yyyy/MM/dd HH:mm:ss"));
                this.BeginInvoke(new display(showMsg), new object[] { msg });
            }
            catch (Exception ex) {
                this.BeginInvoke(new display(showMsg), new object[] { ex.ToString() });
            }
        }

        private void btnExport_Click(object sender, System.EventArgs e) {
            exportFile();
        }

        private void btnImport_Click(object sender, System.EventArgs e) {
            importFile();
        }

        /// <summary>
        /// Builds a modal prompt with OK and Cancel; value is overwritten with the box's text
        /// whatever button closes it.
        /// </summary>
        public static DialogResult InputBox(string title, string promptText, ref string value) {
            Form form = new Form();
            Label label = new Label();
            TextBox textBox = new TextBox();
            Button buttonOk = new Button();
            Button buttonCancel = new Button();

            form.Text = title;
            label.Text = promptText;
            textBox.Text = value;
            buttonOk.Text = "OK";
            buttonCancel.Text = "Cancel";
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds(9, 20, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            buttonOk.SetBounds(228, 72, 75, 23);
            buttonCancel.SetBounds(309, 72, 75, 23);

            label.AutoSize = true;
            textBox.Anchor |= AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
            // Width is at least 300 px, or wide enough for the prompt label plus a 10 px margin.
            form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            DialogResult dialogResult = form.ShowDialog();
            value = textBox.Text;
            return dialogResult;
        }

        /// <summary>
        /// Lists the port names that SerialPort reports; the list is not refreshed after load.
        /// </summary>
        private void GetComPortName() {
            this.cboCOM.Items.Clear();
            string[] portNames = System.IO.Ports.SerialPort.GetPortNames();
            this.cboCOM.Items.AddRange(portNames);
        }

        /// <summary>
        /// Creates the grid columns and axis formatting that real data reuses, then fills 99 random
        /// demo points, all stamped one second apart from now.
        /// </summary>
        private void chartDemo() {
            int count = 100;
            Random random = new Random();
            double[] yValue1 = new double[count];
            double[] yValue2 = new double[count];
            double[] yValue3 = new double[count];
            this.dataVTMS.ColumnCount = 5;
            this.dataVTMS.Columns[0].Name = "車號";
            this.dataVTMS.Columns[1].Name = "時間";
            this.dataVTMS.Columns[2].Name = "車速(KM/h)";
            this.dataVTMS.Columns[3].Name = "轉速(RPM)";
            this.dataVTMS.Columns[4].Name = "里程(KM)";
            // Starting at 1 lets yValue3[i - 1] read the previous cumulative mileage; index 0
            // stays 0.
            for (int i = 1; i < count; i++) {
                System.DateTime dat1 = DateTime.Now.AddSeconds(i);
                yValue1[i] = Math.Round(random.NextDouble() * 40, 1);
                yValue2[i] = Math.Round(random.NextDouble() * 10000, 0);
                yValue3[i] = yValue3[i - 1] + Math.Round(random.NextDouble(), 1);
                this.chtVTMS.Series[0].Points.AddXY(dat1, yValue1[i]);
                this.chtVTMS.Series[1].Points.AddXY(dat1, yValue3[i]);
                this.dataVTMS.Rows.Add(new object[] { "BBB-8888", dat1.ToString("HH:mm:ss"), yValue1[i], yValue2[i], yValue3[i] });
            }
            this.chtVTMS.Series[0].BorderWidth = 3;
            this.chtVTMS.Series[1].BorderWidth = 3;
            // The seconds interval type is what gives iScale and the zoom intervals their unit.
            this.chtVTMS.ChartAreas[0].AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Seconds;
            this.chtVTMS.ChartAreas[0].AxisX.Interval = 4;
            this.chtVTMS.ChartAreas[0].AxisX.LabelStyle.Format = "HH:mm:ss";
            this.chtVTMS.ChartAreas[0].AxisY.Title = "KM/h";
            this.chtVTMS.ChartAreas[0].AxisY.Interval = 10;
            this.chtVTMS.ChartAreas[0].AxisY.Minimum = 0;
        }

        /// <summary>
        /// A zoom reset from the axis scroll bar restores the interval computed from the data span.
        /// </summary>
        private void chtVTMS_AxisScrollBarClicked(object sender, System.Windows.Forms.DataVisualization.Charting.ScrollBarEventArgs e) {
            if (e.ButtonType == System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonType.ZoomReset) {
                this.chtVTMS.ChartAreas[0].AxisX.Interval = this.iScale;
            }
        }

        /// <summary>
        /// Halves the visible X range around its middle and halves the label interval, but only
        /// while the interval is above 2. Example: a view of 0 to 100 gets size 50 and position 25,
        /// showing 25 to 75.
        /// </summary>
        private void zoomIn() {
            try {
                if (this.chtVTMS.ChartAreas[0].AxisX.Interval > 2) {
                    double viewMin = this.chtVTMS.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                    double viewMax = this.chtVTMS.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                    double size = (viewMax - viewMin) / 2;
                    this.chtVTMS.ChartAreas[0].AxisX.ScaleView.Size = size;
                    this.chtVTMS.ChartAreas[0].AxisX.ScaleView.Position = viewMin + (size / 2);
                    this.chtVTMS.ChartAreas[0].AxisX.Interval = this.chtVTMS.ChartAreas[0].AxisX.Interval / 2;
                }
            }
            catch (Exception e) {
                this.BeginInvoke(new display(showMsg), new object[] { e.ToString() });
            }
        }

        /// <summary>
        /// Reverses zoomIn: doubles the visible range around its middle and the interval, only
        /// while the interval is still below iScale. Example: a view of 25 to 75 gets size 100 and
        /// position 0, showing 0 to 100.
        /// </summary>
        private void zoomOut() {
            try {
                if (this.iScale > this.chtVTMS.ChartAreas[0].AxisX.Interval) {
                    double viewMin = this.chtVTMS.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                    double viewMax = this.chtVTMS.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                    double size = (viewMax - viewMin) * 2;
                    this.chtVTMS.ChartAreas[0].AxisX.ScaleView.Size = size;
                    this.chtVTMS.ChartAreas[0].AxisX.ScaleView.Position = viewMin - (size / 4);
                    this.chtVTMS.ChartAreas[0].AxisX.Interval = this.chtVTMS.ChartAreas[0].AxisX.Interval * 2;
                }
            }
            catch (Exception e) {
                this.BeginInvoke(new display(showMsg), new object[] { e.ToString() });
            }
        }

        /// <summary>
        /// Writes every grid row to a user-chosen text file, suggesting a name from the car number
        /// and the first and last times.
        /// </summary>
        private void exportFile() {
            System.IO.StreamWriter sw = null;
            try {
                // RowCount includes the blank new row the grid keeps for user entry, so fewer than
                // two means no data rows; the same reason makes the last data row RowCount - 2.
                if (this.dataVTMS.RowCount < 2) return;
                string strCar = this.dataVTMS[0, 0].Value.ToString();
                System.DateTime datFirst = System.DateTime.Parse(this.dataVTMS[1, 0].Value.ToString());
                System.DateTime datLast = System.DateTime.Parse(this.dataVTMS[1, this.dataVTMS.RowCount - 2].Value.ToString());
                string fileName = string.Format("{0}_{1}-{2}", strCar, datFirst.ToString("yyyyMMddHHmmss"), datLast.ToString("yyyyMMddHHmmss"));
                SaveFileDialog fd = new SaveFileDialog();
                fd.AddExtension = true;
                fd.InitialDirectory = System.Windows.Forms.Application.StartupPath;
                fd.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
                fd.FileName = fileName;
                System.Windows.Forms.DialogResult dr = fd.ShowDialog();
                if (dr != System.Windows.Forms.DialogResult.OK) return;
                if (fd.FileName == string.Empty) return;
                string path = fd.FileName;
                sw = new System.IO.StreamWriter(path);
                // Each cell is followed by a comma, so a five-column row splits into six fields on
                // import, which is the minimum importFile accepts.
                for (int i = 0; i < this.dataVTMS.RowCount - 1; i++) {
                    string str = string.Empty;
                    for (int j = 0; j < this.dataVTMS.ColumnCount; j++) {
                        str += this.dataVTMS[j, i].Value.ToString() + ',';
                    }
                    sw.WriteLine(str);
                }
                sw.Close();
                string msg = "export file to " + path;
                this.BeginInvoke(new display(showMsg), new object[] { msg });
            }
            catch (Exception ex) {
                this.BeginInvoke(new display(showMsg), new object[] { ex.ToString() });
            }
            finally {
                if (sw != null) sw.Close();
            }
        }

        /// <summary>
        /// Loads a file in exportFile's format, replacing the chart and grid contents and
        /// recomputing iScale by the same 25-label rule as DataProcess.
        /// </summary>
        private void importFile() {
            System.IO.StreamReader sr = null;
            try {
                System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();
                fd.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
                System.Windows.Forms.DialogResult dr = fd.ShowDialog();
                if (dr != System.Windows.Forms.DialogResult.OK) return;
                if (fd.FileName == string.Empty) return;
                string path = fd.FileName;
                sr = new System.IO.StreamReader(path);
                this.chtVTMS.Series[0].Points.Clear();
                this.chtVTMS.Series[1].Points.Clear();
                this.dataVTMS.Rows.Clear();
                System.DateTime date1 = DateTime.Now;
                System.DateTime date2 = DateTime.Now;
                bool blnPlotted = false;
                // Reads until Peek reports no more characters; lines with fewer than six comma
                // fields are skipped.
                while (sr.Peek() > 0) {
                    string[] str = sr.ReadLine().Split(',');
                    if (str.Length >= 6) {
                        DateTime dat = DateTime.Parse(str[1]);
                        this.chtVTMS.Series[0].Points.AddXY(dat, str[2]);
                        // Field 4 is the mileage already divided by 1000 at export, so it is
                        // plotted as stored.
                        this.chtVTMS.Series[1].Points.AddXY(dat, str[4]);
                        this.dataVTMS.Rows.Add(new object[] { str[0], str[1], str[2], str[3], str[4] });
                        if (!blnPlotted) {
                            date1 = dat;
                            blnPlotted = true;
                        }
                        date2 = dat;
                    }
                }
                TimeSpan ts = date2 - date1;
                if (ts.TotalSeconds > 25) this.iScale = (int)(ts.TotalSeconds / 25); else this.iScale = 1;
                this.chtVTMS.ChartAreas[0].AxisX.Interval = this.iScale;
            }
            catch (Exception ex) {
                this.BeginInvoke(new display(showMsg), new object[] { ex.ToString() });
            }
            finally {
                if (sr != null) sr.Close();
            }
        }

        /// <summary>
        /// Encodes seconds since 1970-01-01 as eight hex digits in reverse byte order. Example:
        /// 0x12345678 becomes "78563412".
        /// </summary>
        private string DateToTimeStamp(System.DateTime dat) {
            System.DateTime startTime = new DateTime(1970, 1, 1);
            TimeSpan ts = dat.Subtract(startTime);
            int n = Convert.ToInt32(ts.TotalSeconds);
            string str = Convert.ToString(n, 16).ToUpper();
            return str.Substring(6, 2) + str.Substring(4, 2) + str.Substring(2, 2) + str.Substring(0, 2);
        }

        /// <summary>
        /// Turns seconds since 1970-01-01 into a DateTime and adds eight hours, matching the eight
        /// hours the request handlers subtract.
        /// </summary>
        private System.DateTime TimeStampToDate(double stamp) {
            System.DateTime startTime = new DateTime(1970, 1, 1);
            return startTime.AddSeconds(stamp).AddHours(8);
        }

        /// <summary>
        /// Converts each pair of hex characters to one byte; the caller sizes bytBuf to half the
        /// string length.
        /// </summary>
        private void HexToByte(ref byte[] bytBuf, string strBuf) {
            for (int i = 0; i < strBuf.Length / 2; i++) {
                bytBuf[i] = Convert.ToByte(strBuf.Substring(i * 2, 2), 16);
            }
        }

        /// <summary>
        /// Frames a command: CMD, then the data length in bytes as two bytes low byte first, then
        /// DATA, then a 16-bit byte sum low byte first, between fixed leading and trailing bytes.
        /// </summary>
        private string BuildPacket(string CMD, string DATA) {
            int n = DATA.Length / 2;
            // Example: 16 hex characters of DATA give n = 8, "0008", and DLEN "0800".
            string DLEN = n.ToString("X4").Substring(2, 2) + n.ToString("X4").Substring(0, 2);
            int ichk = 0;
            string psk = CMD + DLEN + DATA;
            for (int i = 0; i < psk.Length; i += 2) {
                // The sum covers CMD, DLEN and DATA bytes; with ten bytes it is at most 2550, so
                // it fits in four hex digits.
                ichk += Convert.ToByte(psk.Substring(i, 2), 16);
            }
            string CRC = ichk.ToString("X4").Substring(2, 2) + ichk.ToString("X4").Substring(0, 2);
            psk = "C4D7" + psk + CRC + "040404";
            return psk;
        }

        /// <summary>
        /// Every status message is prefixed with the current time; callers reach it through
        /// BeginInvoke so it runs on the UI thread.
        /// </summary>
        private void showMsg(string msg) {
            this.staMsg.Text = DateTime.Now.ToString("HH:mm:ss  ") + msg;
        }

        /// <summary>
        /// Printing starts in landscape, lets the user adjust page settings, then shows a preview
        /// that prints through PrintImage.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e) {
            PrintDocument pd = new PrintDocument();
            pd.PrintPage += new PrintPageEventHandler(this.PrintImage);
            pd.DefaultPageSettings.Landscape = true;
            PageSetupDialog pageSetupDialog = new PageSetupDialog();
            pageSetupDialog.Document = pd;
            pageSetupDialog.ShowDialog();
            PrintPreviewDialog printPre = new PrintPreviewDialog();
            printPre.Document = pd;
            printPre.ShowDialog();
        }

        /// <summary>
        /// Captures the whole form, chart and controls included, into a bitmap and stretches it
        /// over the page's margin rectangle.
        /// </summary>
        private void PrintImage(Object o, System.Drawing.Printing.PrintPageEventArgs e) {
            //step1: the window's area in the bitmap
            int w = this.Width;
            int h = this.Height;
            Rectangle memoryImageArea = new Rectangle(0, 0, w, h);
            //step2: print area
            Rectangle printArea = e.MarginBounds;
            Bitmap memoryImage = new Bitmap(w, h);
            this.DrawToBitmap(memoryImage, memoryImageArea); //Dump image to bitmap
            e.Graphics.DrawImage(memoryImage, printArea); //print to host
            memoryImage.Dispose();
        }

        /// <summary>
        /// Disposes the component container, which holds the serial port created in
        /// InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control; the mileage series uses the secondary Y axis so its
        /// scale is separate from speed, and the X cursor allows drag selection on the chart.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tabChart = new System.Windows.Forms.TabPage();
            this.chtVTMS = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.tabData = new System.Windows.Forms.TabPage();
            this.dataVTMS = new System.Windows.Forms.DataGridView();
            this.staBar = new System.Windows.Forms.StatusStrip();
            this.staMsg = new System.Windows.Forms.ToolStripStatusLabel();
            this.staTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cboCOM = new System.Windows.Forms.ComboBox();
            this.btnDisconnect = new System.Windows.Forms.Button();
            this.cboBaudrate = new System.Windows.Forms.ComboBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnZoomIn = new System.Windows.Forms.Button();
            this.btnZoomOut = new System.Windows.Forms.Button();
            this.COM = new System.IO.Ports.SerialPort(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnGet24hrData = new System.Windows.Forms.Button();
            this.btnGetAssignData = new System.Windows.Forms.Button();
            this.txtEndTime = new System.Windows.Forms.TextBox();
            this.txtStartTime = new System.Windows.Forms.TextBox();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.tabCtrl.SuspendLayout();
            this.tabChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chtVTMS)).BeginInit();
            this.tabData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataVTMS)).BeginInit();
            this.staBar.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            //
            // tabCtrl
            //
            this.tabCtrl.Alignment = System.Windows.Forms.TabAlignment.Right;
            this.tabCtrl.Controls.Add(this.tabChart);
            this.tabCtrl.Controls.Add(this.tabData);
            this.tabCtrl.Location = new System.Drawing.Point(0, 84);
            this.tabCtrl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabCtrl.Multiline = true;
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(704, 332);
            this.tabCtrl.TabIndex = 1;
            //
            // tabChart
            //
            this.tabChart.Controls.Add(this.chtVTMS);
            this.tabChart.Location = new System.Drawing.Point(4, 4);
            this.tabChart.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabChart.Name = "tabChart";
            this.tabChart.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabChart.Size = new System.Drawing.Size(673, 324);
            this.tabChart.TabIndex = 0;
            this.tabChart.Text = "時速/里程";
            this.tabChart.UseVisualStyleBackColor = true;
            //
            // chtVTMS
            //
            this.chtVTMS.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            chartArea1.AlignmentOrientation = System.Windows.Forms.DataVisualization.Charting.AreaAlignmentOrientations.All;
            chartArea1.AxisY2.IsStartedFromZero = false;
            chartArea1.CursorX.IsUserEnabled = true;
            chartArea1.CursorX.IsUserSelectionEnabled = true;
            chartArea1.CursorX.LineWidth = 3;
            chartArea1.Name = "areaSpeed";
            this.chtVTMS.ChartAreas.Add(chartArea1);
            this.chtVTMS.Cursor = System.Windows.Forms.Cursors.Default;
            legend1.Name = "Legend1";
            this.chtVTMS.Legends.Add(legend1);
            this.chtVTMS.Location = new System.Drawing.Point(0, 0);
            this.chtVTMS.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chtVTMS.Name = "chtVTMS";
            this.chtVTMS.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.Bright;
            series1.BorderWidth = 3;
            series1.ChartArea = "areaSpeed";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.Legend = "Legend1";
            series1.Name = "車速值 (KM/h)";
            series1.YValuesPerPoint = 4;
            series2.BorderWidth = 3;
            series2.ChartArea = "areaSpeed";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series2.Legend = "Legend1";
            series2.Name = "里程 (KM)";
            series2.YAxisType = System.Windows.Forms.DataVisualization.Charting.AxisType.Secondary;
            series2.YValuesPerPoint = 32;
            this.chtVTMS.Series.Add(series1);
            this.chtVTMS.Series.Add(series2);
            this.chtVTMS.Size = new System.Drawing.Size(670, 328);
            this.chtVTMS.TabIndex = 0;
            //
            // tabData
            //
            this.tabData.Controls.Add(this.dataVTMS);
            this.tabData.Location = new System.Drawing.Point(4, 4);
            this.tabData.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabData.Name = "tabData";
            this.tabData.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabData.Size = new System.Drawing.Size(673, 324);
            this.tabData.TabIndex = 1;
            this.tabData.Text = "數據";
            this.tabData.UseVisualStyleBackColor = true;
            //
            // dataVTMS
            //
            this.dataVTMS.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataVTMS.Location = new System.Drawing.Point(0, 0);
            this.dataVTMS.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dataVTMS.Name = "dataVTMS";
            this.dataVTMS.RowTemplate.Height = 24;
            this.dataVTMS.Size = new System.Drawing.Size(673, 328);
            this.dataVTMS.TabIndex = 1;
            //
            // staBar
            //
            this.staBar.AutoSize = false;
            this.staBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.staMsg, this.staTime });
            this.staBar.Location = new System.Drawing.Point(0, 420);
            this.staBar.Name = "staBar";
            this.staBar.Size = new System.Drawing.Size(704, 22);
            this.staBar.SizingGrip = false;
            this.staBar.TabIndex = 6;
            //
            // staMsg
            //
            this.staMsg.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.staMsg.Name = "staMsg";
            this.staMsg.Size = new System.Drawing.Size(609, 17);
            this.staMsg.Spring = true;
            this.staMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // staTime
            //
            this.staTime.AutoSize = false;
            this.staTime.Name = "staTime";
            this.staTime.Size = new System.Drawing.Size(80, 17);
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.cboCOM);
            this.groupBox1.Controls.Add(this.btnDisconnect);
            this.groupBox1.Controls.Add(this.cboBaudrate);
            this.groupBox1.Controls.Add(this.btnConnect);
            this.groupBox1.Location = new System.Drawing.Point(0, 1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(191, 84);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "通訊埠設定";
            //
            // cboCOM
            //
            this.cboCOM.FormattingEnabled = true;
            this.cboCOM.Location = new System.Drawing.Point(8, 21);
            this.cboCOM.Name = "cboCOM";
            this.cboCOM.Size = new System.Drawing.Size(88, 24);
            this.cboCOM.TabIndex = 0;
            //
            // btnDisconnect
            //
            this.btnDisconnect.Enabled = false;
            this.btnDisconnect.Location = new System.Drawing.Point(136, 52);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Size = new System.Drawing.Size(48, 23);
            this.btnDisconnect.TabIndex = 3;
            this.btnDisconnect.Text = "關閉";
            this.btnDisconnect.UseVisualStyleBackColor = true;
            this.btnDisconnect.Click += new System.EventHandler(this.btnDisconnect_Click);
            //
            // cboBaudrate
            //
            this.cboBaudrate.FormattingEnabled = true;
            this.cboBaudrate.Items.AddRange(new object[] { "1200,n,8,1", "4800,n,8,1", "9600,n,8,1", "14400,n,8,1", "38400,n,8,1", "57600,n,8,1", "115200,n,8,1" });
            this.cboBaudrate.Location = new System.Drawing.Point(8, 52);
            this.cboBaudrate.Name = "cboBaudrate";
            this.cboBaudrate.Size = new System.Drawing.Size(121, 24);
            this.cboBaudrate.TabIndex = 1;
            //
            // btnConnect
            //
            this.btnConnect.Location = new System.Drawing.Point(135, 21);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(49, 23);
            this.btnConnect.TabIndex = 2;
            this.btnConnect.Text = "開啟";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            //
            // btnZoomIn
            //
            this.btnZoomIn.Location = new System.Drawing.Point(6, 21);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(75, 23);
            this.btnZoomIn.TabIndex = 0;
            this.btnZoomIn.Text = "放大圖表";
            this.btnZoomIn.UseVisualStyleBackColor = true;
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            //
            // btnZoomOut
            //
            this.btnZoomOut.Location = new System.Drawing.Point(6, 52);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(75, 23);
            this.btnZoomOut.TabIndex = 1;
            this.btnZoomOut.Text = "縮小圖表";
            this.btnZoomOut.UseVisualStyleBackColor = true;
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            //
            // groupBox2
            //
            this.groupBox2.Controls.Add(this.btnPrint);
            this.groupBox2.Controls.Add(this.btnGet24hrData);
            this.groupBox2.Controls.Add(this.btnGetAssignData);
            this.groupBox2.Controls.Add(this.txtEndTime);
            this.groupBox2.Controls.Add(this.txtStartTime);
            this.groupBox2.Controls.Add(this.btnImport);
            this.groupBox2.Controls.Add(this.btnExport);
            this.groupBox2.Controls.Add(this.btnZoomIn);
            this.groupBox2.Controls.Add(this.btnZoomOut);
            this.groupBox2.Location = new System.Drawing.Point(197, 1);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(507, 84);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "操作指令";
            //
            // btnPrint
            //
            this.btnPrint.Location = new System.Drawing.Point(456, 21);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(45, 53);
            this.btnPrint.TabIndex = 8;
            this.btnPrint.Text = "列印";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            //
            // btnGet24hrData
            //
            this.btnGet24hrData.Location = new System.Drawing.Point(87, 22);
            this.btnGet24hrData.Name = "btnGet24hrData";
            this.btnGet24hrData.Size = new System.Drawing.Size(61, 52);
            this.btnGet24hrData.TabIndex = 2;
            this.btnGet24hrData.Text = "前24小時資料";
            this.btnGet24hrData.UseVisualStyleBackColor = true;
            this.btnGet24hrData.Click += new System.EventHandler(this.btnGet24hrData_Click);
            //
            // btnGetAssignData
            //
            this.btnGetAssignData.Location = new System.Drawing.Point(308, 23);
            this.btnGetAssignData.Name = "btnGetAssignData";
            this.btnGetAssignData.Size = new System.Drawing.Size(61, 52);
            this.btnGetAssignData.TabIndex = 5;
            this.btnGetAssignData.Text = "指定日期時間";
            this.btnGetAssignData.UseVisualStyleBackColor = true;
            this.btnGetAssignData.Click += new System.EventHandler(this.btnGetAssignData_Click);
            //
            // txtEndTime
            //
            this.txtEndTime.Location = new System.Drawing.Point(154, 51);
            this.txtEndTime.Name = "txtEndTime";
            this.txtEndTime.Size = new System.Drawing.Size(148, 23);
            this.txtEndTime.TabIndex = 4;
            this.txtEndTime.Text = "2019/09/01 01:00:00";
            this.txtEndTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // txtStartTime
            //
            this.txtStartTime.Location = new System.Drawing.Point(154, 22);
            this.txtStartTime.Name = "txtStartTime";
            this.txtStartTime.Size = new System.Drawing.Size(148, 23);
            this.txtStartTime.TabIndex = 3;
            this.txtStartTime.Text = "2019/09/01 00:00:00";
            this.txtStartTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // btnImport
            //
            this.btnImport.Location = new System.Drawing.Point(375, 52);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 23);
            this.btnImport.TabIndex = 7;
            this.btnImport.Text = "匯入檔案";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            //
            // btnExport
            //
            this.btnExport.Location = new System.Drawing.Point(375, 23);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 6;
            this.btnExport.Text = "匯出檔案";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            //
            // frmMain
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(704, 442);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.staBar);
            this.Controls.Add(this.tabCtrl);
            this.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmMain";
            this.Text = "VTMS 資料分析    ver.1.0.1.0413";
            this.tabCtrl.ResumeLayout(false);
            this.tabChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chtVTMS)).EndInit();
            this.tabData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataVTMS)).EndInit();
            this.staBar.ResumeLayout(false);
            this.staBar.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
