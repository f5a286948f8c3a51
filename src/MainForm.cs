/*
 * Builds the window and shows a device's flight on it. The top panel holds the port picker, the
 * load and save buttons, a height label and four channel labels, with a line chart filling the
 * rest. Loading asks Altimeter to read the chosen port. On completion the first four lines become
 * channel settings and the remaining lines become a FlightGraph, which feeds the chart and labels.
 * Save is enabled only after a load, since saveCSV needs graph.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace ComFly_030 {
    class MainForm : Form {

        private ComboBox portBox = new ComboBox { Width = 150 };

        private Button loadButton = new Button { Text = "Загрузить", AutoSize = true };

        private Button saveButton = new Button { Text = "Сохранить CSV", AutoSize = true, Enabled = false };

        private Label heightLabel = new Label { AutoSize = true };

        private Label[] channelLabels = new Label[4];

        private Chart chart = new Chart { Dock = DockStyle.Fill };

        private Altimeter altimeter = new Altimeter();

        private FlightGraph graph;

        public MainForm() {
            Text = "ComFly_030";
            Width = 900;
            Height = 600;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            // Ports are listed once, at construction. The box stays editable, so LoadDataAsync
            // gets whatever text it shows.
            portBox.Items.AddRange(SerialPort.GetPortNames());
            panel.Controls.AddRange(new Control[] { portBox, loadButton, saveButton, heightLabel });
            // A flow break after the height label and after each channel label puts every channel
            // on its own row.
            panel.SetFlowBreak(heightLabel, true);
            for (int i = 0; i < channelLabels.Length; i++) {
                channelLabels[i] = new Label { AutoSize = true, Text = "Канал " + (i + 1) };
                panel.Controls.Add(channelLabels[i]);
                panel.SetFlowBreak(channelLabels[i], true);
            }
            chart.ChartAreas.Add(new ChartArea());
            chart.Series.Add(new Series { ChartType = SeriesChartType.Line });
            Controls.Add(chart);
            // The Fill chart is added before the Top panel, so the panel takes the top edge and
            // the chart fills only the space below it.
            Controls.Add(panel);
            loadButton.Click += (sender, e) => altimeter.LoadDataAsync(portBox.Text);
            saveButton.Click += saveCSV;
            altimeter.LoadDataCompleted += onLoadDataCompleted;
        }

        private void onLoadDataCompleted(object sender, LoadDataCompletedEventArgs e) {
            // The four settings lines are skipped here; the loop below reads them as e.data[0..3].
            graph = new FlightGraph(e.data.Skip(4).ToArray());
            chart.Series[0].Points.DataBindY(graph.points);
            heightLabel.Text = "Наибольшая высота: " + graph.maxHeight.ToString("F1") + "м, наименьшая: " + graph.minHeight.ToString("F1") + "м";
            int[] outputs = { graph.output1, graph.output2, graph.output3, graph.output4 };
            for (int i = 0; i < channelLabels.Length; i++) {
                // An output of -1 means the channel did not fire. Any other value indexes
                // graph.points, so the label shows the height at that record.
                channelLabels[i].Text = "Канал " + (i + 1) + ": " + new ChannelSettings(e.data[i].Split(' ')).getSelectedOption()
                    + (outputs[i] == -1 ? ", не сработал" : ", сработал на высоте " + graph.points[outputs[i]].ToString("F1") + "м");
            }
            saveButton.Enabled = true;
        }

        private void saveCSV(object sender, EventArgs e) {
            using (var dialog = new SaveFileDialog { Filter = "CSV|*.csv" }) {
                if (dialog.ShowDialog() == DialogResult.OK)
                    File.WriteAllText(dialog.FileName, graph.ToCSV(), Encoding.UTF8);
            }
        }
    }
}
