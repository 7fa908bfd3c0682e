/*
 * Runs the application's message loop around one main window, frmMain.
 */
using System;
using System.Windows.Forms;

namespace VTMS {
    static class Program {
        [STAThread]
        static void Main() {
            System.Windows.Forms.Application.Run(new frmMain());
        }
    }
}
