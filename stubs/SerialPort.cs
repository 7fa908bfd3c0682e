// Stand-in for System.IO.Ports.SerialPort and the travel recorder at its other end (a device):
// Mono's SerialPort never raises DataReceived and cannot open a pseudo-terminal. VTMS.csproj
// compiles this file into VTMS.exe where the OS is not Windows; on Windows the framework's own
// port is used. There is one port, COM1. The recorder's memory is the text file named by the
// environment variable VTMS_RECORDS (records.txt in the working folder when unset), one record a
// line: seconds since 1970, speed, rpm, metres. A request frame
// C4 D7 | 45 | length | start, end | checksum | 04 04 04 is answered on a worker thread with a
// line of status 0, a pause, one line "seconds,speed,rpm,metres,1" a record from start to end, and
// a line of status 2, in pieces of a few dozen bytes, each raising DataReceived. As on the
// framework's port, a handler runs under a lock that Close waits for once the port reads closed.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace System.IO.Ports {
    public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    public class SerialDataReceivedEventArgs : EventArgs {
    }

    public class SerialPort : System.ComponentModel.Component {
        private const int Piece = 32;
        private readonly object sync = new object();
        private readonly object raising = new object();
        private readonly List<byte> input = new List<byte>();
        private int session;
        private bool open;

        public SerialPort(System.ComponentModel.IContainer container) {
            container.Add(this);
            this.PortName = "COM1";
            this.BaudRate = 9600;
        }

        public event SerialDataReceivedEventHandler DataReceived;

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public bool IsOpen { get { lock (this.sync) return this.open; } }

        public int BytesToRead {
            get { lock (this.sync) return this.input.Count; }
        }

        public static string[] GetPortNames() {
            return new string[] { "COM1" };
        }

        public void Open() {
            if (this.PortName != "COM1") throw new IOException("The port '" + this.PortName + "' does not exist.");
            lock (this.sync) {
                if (this.open) throw new InvalidOperationException("The port is already open.");
                this.open = true;
                this.session++;
            }
        }

        /// <summary>Closing ends any answer under way, then waits for a handler under way to return.</summary>
        public void Close() {
            lock (this.sync) {
                this.open = false;
                this.session++;
                this.input.Clear();
            }
            lock (this.raising) {
            }
        }

        public int Read(byte[] buffer, int offset, int count) {
            lock (this.sync) {
                int n = Math.Min(count, this.input.Count);
                this.input.CopyTo(0, buffer, offset, n);
                this.input.RemoveRange(0, n);
                return n;
            }
        }

        /// <summary>A frame whose length, checksum and ends hold gets an answer; others none.</summary>
        public void Write(byte[] buffer, int offset, int count) {
            int s;
            lock (this.sync) {
                if (!this.open) throw new InvalidOperationException("The port is closed.");
                s = this.session;
            }
            if (count < 10 || buffer[offset] != 0xC4 || buffer[offset + 1] != 0xD7 || buffer[offset + 2] != 0x45) return;
            int length = buffer[offset + 3] | buffer[offset + 4] << 8;
            if (length != 8 || count != length + 10) return;
            int sum = 0;
            for (int i = 2; i < 5 + length; i++) sum += buffer[offset + i];
            if ((sum & 0xFFFF) != (buffer[offset + 5 + length] | buffer[offset + 6 + length] << 8)) return;
            for (int i = 7 + length; i < 10 + length; i++) {
                if (buffer[offset + i] != 0x04) return;
            }
            long start = BitConverter.ToUInt32(buffer, offset + 5);
            long end = BitConverter.ToUInt32(buffer, offset + 9);
            Thread worker = new Thread(() => this.Answer(s, start, end));
            worker.IsBackground = true;
            worker.Start();
        }

        private void Answer(int s, long start, long end) {
            StringBuilder records = new StringBuilder();
            string path = Environment.GetEnvironmentVariable("VTMS_RECORDS");
            if (string.IsNullOrEmpty(path)) path = "records.txt";
            if (File.Exists(path)) {
                foreach (string line in File.ReadAllLines(path)) {
                    string[] field = line.Split(',');
                    long seconds;
                    if (field.Length < 4 || !long.TryParse(field[0].Trim(), out seconds)) continue;
                    if (seconds >= start && seconds <= end) {
                        records.AppendFormat("{0},{1},{2},{3},1\r\n", seconds, field[1].Trim(), field[2].Trim(), field[3].Trim());
                    }
                }
            }
            if (!this.Send(s, "0,0,0,0,0\r\n")) return;
            for (int i = 0; i < 20; i++) {
                Thread.Sleep(100);
                lock (this.sync) if (this.session != s) return;
            }
            this.Send(s, records.ToString() + "0,0,0,0,2\r\n");
        }

        private bool Send(int s, string text) {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            for (int i = 0; i < bytes.Length; i += Piece) {
                lock (this.sync) {
                    if (this.session != s) return false;
                    for (int j = i; j < Math.Min(i + Piece, bytes.Length); j++) this.input.Add(bytes[j]);
                }
                lock (this.raising) {
                    if (this.DataReceived != null) this.DataReceived(this, new SerialDataReceivedEventArgs());
                }
            }
            return true;
        }
    }
}
