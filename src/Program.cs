/*
 * Entry point that runs MainForm on a single-threaded apartment thread.
 */
using System;
using System.Windows.Forms;

namespace ComFly_030 {
    static class Program {

        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
