/*
 * Exposes a fixed date in the year 1000, parsed again on every read.
 */
using System;
namespace Quatevia.Config {
    public class TimeConfig {
        //連線失敗時間記錄
        public static DateTime unConnectedTime { get { return Convert.ToDateTime("01/01/1000"); } }
    }
}
