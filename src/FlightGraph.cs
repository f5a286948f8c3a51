/*
 * Turns 32-character binary records into heights and finds the first record at which each of four
 * channel flags is set, all in the constructor. Characters 0-18 hold pressure, 19-26 an 8-bit
 * value and 28-31 the flags, with channel 1 in the last character. ToCSV writes the raw fields
 * back out as semicolon-separated text.
 */
using System;
using System.Linq;
using System.Text;

namespace ComFly_030 {
    class FlightGraph {

        /// <summary>
        /// An all-ones record keeps height 0 and never sets a channel index or the reference
        /// pressure.
        /// </summary>
        private const string BAD_DATA = "11111111111111111111111111111111";

        public double[] points { get; private set; }

        public double maxHeight { get; private set; }

        public double minHeight { get; private set; }

        public int output1 { get; private set; }

        public int output2 { get; private set; }

        public int output3 { get; private set; }

        public int output4 { get; private set; }

        public string[] data { get; private set; }

        /// <summary>
        /// Reference pressure; stays 0 until an accepted record with a non-zero pressure arrives.
        /// </summary>
        private double Pnull;

        public FlightGraph(string[] data) {
            this.data = data;
            // -1 means the flag was never seen; any other value is an index into points and data.
            output1 = output2 = output3 = output4 = -1;
            points = new double[data.Length];
            for (int i = 0; i < data.Length; i++) {
                // Rejected records still fill their slot with 0, so points stays aligned with
                // data.
                if (!isParsable(data[i])) {
                    points[i] = 0;
                    continue;
                }
                if (data[i] == BAD_DATA) {
                    points[i] = 0;
                    continue;
                }
                int P = Convert.ToInt32(data[i].Substring(0, 19), 2);
                int t = Convert.ToInt32(data[i].Substring(19, 8), 2);

                // Each channel's first firing is its own; a channel that never fires stays -1.
                if (output1 == -1 && data[i][31] == '1') {
                    output1 = i;
                }
                if (output2 == -1 && data[i][30] == '1') {
                    output2 = i;
                }
                if (output3 == -1 && data[i][29] == '1') {
                    output3 = i;
                }
                if (output4 == -1 && data[i][28] == '1') {
                    output4 = i;
                }
                // The first accepted record sets the ground pressure.
                if (Pnull == 0)
                    Pnull = P;
                points[i] = getHeight(P, t);
            }

            // Zero slots take part in both extremes, and an empty input makes Max throw
            // InvalidOperationException.
            maxHeight = points.Max();
            minHeight = points.Min();
        }

        private bool isBinary(string s) {
            foreach (var item in s) {
                if (item != '0' && item != '1') {
                    return false;
                }
            }
            return true;
        }

        private bool isParsable(string record) {
            // Only characters 0-26 are checked; a flag character other than '1' just counts as
            // unset.
            return record.Length >= 32 && isBinary(record.Substring(0, 19)) && isBinary(record.Substring(19, 8));
        }

        private double getHeight(double P, double t) {
            if (P == 0)
                return 0;
            // The reference record gives ln(1) = 0; lower pressure gives a positive height, higher
            // pressure a negative one.
            return 8576.481276459337 * Math.Log(this.Pnull / P);
        }

        /// <summary>
        /// Leaves out a short or unparseable record.
        /// </summary>
        public string ToCSV(int length = -1) {
            // -1 exports every record; a length above data.Length throws IndexOutOfRangeException.
            length = length == -1 ? this.data.Length : length;
            StringBuilder StrB = new StringBuilder();
            StrB.Append("Давление;Температура;Канал 1;Канал 2;Канал 3;Канал 4" + Environment.NewLine);
            for (int i = 0; i < length; i++) {
                string input = this.data[i];
                // Unlike the constructor, all-ones records pass this check and are written out.
                if (!isParsable(input))
                    continue;
                int P = Convert.ToInt32(input.Substring(0, 19), 2);
                int t = Convert.ToInt32(input.Substring(19, 8), 2);
                StrB.Append(P + ";");
                StrB.Append(t + ";");
                StrB.Append(input[31] + ";");
                StrB.Append(input[30] + ";");
                StrB.Append(input[29] + ";");
                StrB.Append(input[28] + Environment.NewLine);
            }

            return StrB.ToString();
        }
    }
}
