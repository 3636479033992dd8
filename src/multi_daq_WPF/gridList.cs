/*
 * Plain property holder for one measurement record, with its scalar values kept mostly as strings
 * and three lists meant to be read index by index per device; nothing here sets or checks them.
 */
using System.Collections.Generic;

namespace multi_daq
{
    public class gridList
    {
        public string Id { get; set; }
        public string Date { get; set; }
        public string Comment { get; set; }
        public int nmb_device { get; set; }
        public string Sum { get; set; }
        public string Unit { get; set; }
        public string Freq { get; set; }
        public List<string> devices { get; set; }
        public List<string> maxes { get; set; }
        public List<string> calib_date { get; set; }
    }
}
