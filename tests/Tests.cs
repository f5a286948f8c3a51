/*
 * xUnit tests for Altimeter, FlightGraph and ChannelSettings. record builds 32-digit binary
 * records, and channel builds the byte strings that ChannelSettings parses. The serial test runs a
 * bash script that serves stubs/flight.txt on a temp path and checks that the raised lines match
 * the file. The other tests assert heights, firing indices, CSV text and the chosen channel
 * option.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace ComFly_030 {
    public class Tests {

        private static string record(int P, string channels = "0000") {
            // For example, record(100000) gives 17 binary digits padded to 19, then the nine fixed
            // digits and four flags, 32 characters in all.
            return Convert.ToString(P, 2).PadLeft(19, '0') + "000101000" + channels;
        }

        private static ChannelSettings channel(params int[] values) {
            // Each value becomes its high and low byte as 8-digit binary strings, so 1969 yields
            // "00000111" and "10110001".
            return new ChannelSettings(values.SelectMany(v => new[] { v >> 8, v & 255 }).Select(b => Convert.ToString(b, 2).PadLeft(8, '0')).ToArray());
        }

        [Fact]
        public void loadDataAsyncRaisesLoadDataCompletedWithTheDevicesLines() {
            string root = AppDomain.CurrentDomain.BaseDirectory + "/../../../../", pty = Path.GetTempPath() + "ttyFlyTest";
            File.Delete(pty);
            var start = new ProcessStartInfo("bash", root + "stubs/altimeter.sh " + root + "stubs/flight.txt " + pty) { UseShellExecute = false };
            start.EnvironmentVariables.Remove("LD_PRELOAD");
            var device = Process.Start(start);
            try {
                // Waits up to 50 times 100 ms for the script to create the path before reading it.
                for (int i = 0; i < 50 && !File.Exists(pty); i++)
                    Thread.Sleep(100);
                var done = new ManualResetEventSlim();
                string[] data = null;
                var altimeter = new Altimeter();
                altimeter.LoadDataCompleted += (sender, e) => { data = e.data; done.Set(); };
                altimeter.LoadDataAsync(pty);
                // With no UI synchronization context the event arrives on another thread, so the
                // test waits on the reset event and fails after ten seconds instead of hanging.
                Assert.True(done.Wait(10000));
                Assert.Equal(File.ReadAllLines(root + "stubs/flight.txt"), data);
            }
            finally {
                device.Kill();
            }
        }

        [Fact]
        public void heightsStartFromTheFirstAcceptedRecordAndRejectedRecordsGetZero() {
            // The records with a leading '2' and with all ones are expected to read 0. Heights are
            // relative to the first accepted record, 100000, so 99000 gives a positive height and
            // 101000 a negative one.
            var graph = new FlightGraph(new[] { "2" + record(100000).Substring(1), record(100000), record(99000), record(101000), new string('1', 32) });
            Assert.Equal(new[] { 0, 0, 86.2, -85.3, 0 }, graph.points.Select(p => Math.Round(p, 1)));
            Assert.Equal(new[] { graph.points[2], graph.points[3] }, new[] { graph.maxHeight, graph.minHeight });
        }

        [Fact]
        public void eachChannelTakesItsOwnFirstFiring() {
            // The expected values show the flags run from channel 4 down to channel 1. "0101"
            // fires channels 3 and 1 at index 1, "0010" fires channel 2 at index 2, and channel 4
            // stays at -1.
            var graph = new FlightGraph(new[] { record(100000), record(99000, "0101"), record(99000, "0010") });
            Assert.Equal(new[] { 1, 2, 1, -1 }, new[] { graph.output1, graph.output2, graph.output3, graph.output4 });
        }

        [Fact]
        public void toCSVWritesTheHeaderThenOneLinePerParsedRecordUpToLength() {
            // The record with a leading '2' is left out of the CSV, and ToCSV(1) stops after the
            // first record.
            var graph = new FlightGraph(new[] { record(100000, "1000"), "2" + record(1).Substring(1), record(99000, "0001") });
            string nl = Environment.NewLine, first = "Давление;Температура;Канал 1;Канал 2;Канал 3;Канал 4" + nl + "100000;20;0;0;0;1" + nl;
            Assert.Equal(first + "99000;20;1;0;0;0" + nl, graph.ToCSV());
            Assert.Equal(first, graph.ToCSV(1));
        }

        [Fact]
        public void channelSettingsParsePairsAsBinaryAndTheFirstOptionSetWins() {
            // Changing only the first value to 1 gives the apogee option, zeroing the second and
            // third values gives the delayed option, and a last value of 0 gives "disabled".
            Assert.Equal("на высоте 150м", channel(0, 1969, 3, 4, 5, 2).getSelectedOption());
            Assert.Equal("в апогее", channel(1, 1969, 3, 4, 5, 2).getSelectedOption());
            Assert.Equal("через 4сек после сработки геркона", channel(0, 0, 0, 4, 5, 2).getSelectedOption());
            Assert.Equal("отключен", channel(1, 1969, 3, 4, 5, 0).getSelectedOption());
        }
    }
}
