/*
 * Reads lines from a device over a serial port on a background thread and passes them to
 * LoadDataCompleted subscribers. LoadDataAsync runs readData on a BackgroundWorker, then either
 * shows the error in a message box or raises the event with the lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Windows.Forms;

namespace ComFly_030 {
    public class Altimeter {

        public event EventHandler<LoadDataCompletedEventArgs> LoadDataCompleted;

        public void LoadDataAsync(string portName) {
            var worker = new BackgroundWorker();
            worker.DoWork += (sender, e) => e.Result = readData(portName);
            worker.RunWorkerCompleted += (sender, e) => {
                if (e.Error != null)
                    MessageBox.Show("Не удалось прочитать порт " + portName + ": " + e.Error.Message);
                else
                    LoadDataCompleted?.Invoke(this, new LoadDataCompletedEventArgs((string[])e.Result));
            };
            worker.RunWorkerAsync();
        }

        private string[] readData(string portName) {
            var lines = new List<string>();
            using (var port = new SerialPort(portName, 9600, Parity.None, 8, StopBits.One)) {
                port.ReadTimeout = 1000;
                port.Open();
                port.WriteLine("READ");
                // Reading ends at the first one-second silence. The filter swallows that timeout
                // only once a line has arrived, so a device that never answers reaches e.Error and
                // the message box.
                try {
                    while (true)
                        lines.Add(port.ReadLine().Trim());
                }
                catch (TimeoutException) when (lines.Count > 0) {
                }
            }
            return lines.ToArray();
        }
    }
}
