/*
 * Decodes one channel's configuration from binary-digit strings into integer fields and turns them
 * into one display label, checked in a fixed priority so only the first matching trigger is
 * reported.
 */
using System;

namespace ComFly_030 {
    public class ChannelSettings {

        public bool isActuationApogee { get; set; }

        public int heightActuation { get; set; }

        public int timeAfterLanding { get; set; }

        public int timeAfterReedSwitch { get; set; }

        public int timeAfterStart { get; set; }

        public int timeSupplyVoltage { get; set; }

        public ChannelSettings() {

        }

        /// <summary>
        /// Needs at least twelve elements, read in pairs 0-1 through 10-11 in field order; a
        /// shorter array throws IndexOutOfRangeException.
        /// </summary>
        public ChannelSettings(string[] settings) {
            isActuationApogee = parseOption(settings[0], settings[1]) == 1;
            // The raw value is divided and then truncated by the cast: a raw 100 gives 7.62,
            // stored as 7.
            heightActuation = (int)getHeight(parseOption(settings[2], settings[3]));
            timeAfterLanding = parseOption(settings[4], settings[5]);
            timeAfterReedSwitch = parseOption(settings[6], settings[7]);
            timeAfterStart = parseOption(settings[8], settings[9]);
            timeSupplyVoltage = parseOption(settings[10], settings[11]);
        }

        private int parseOption(string optionBegin, string optionEnd) {
            // Both halves are joined before base-2 parsing, so "10" and "1" give "101", which is
            // 5; any character other than 0 or 1 makes Convert throw.
            return Convert.ToInt32(optionBegin + optionEnd, 2);
        }

        private double getHeight(int P) {
            return P / 13.125;
        }

        public string getSelectedOption() {

            // A zero supply time outranks every other setting, including apogee.
            if (timeSupplyVoltage == 0) {
                return "отключен";
            }

            if (isActuationApogee) {
                return "в апогее";
            }
            else if (heightActuation != 0) {
                return "на высоте " + heightActuation + "м";
            }
            else if (timeAfterLanding != 0) {
                return "через " + timeAfterLanding + "сек после преземления";
            }
            else if (timeAfterReedSwitch != 0) {
                return "через " + timeAfterReedSwitch + "сек после сработки геркона";
            }
            else if (timeAfterStart != 0) {
                return "через " + timeAfterStart + "сек после старта";
            }
            else {
                return "отключен";
            }
        }
    }
}
