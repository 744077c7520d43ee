/*
 * One row of the planner's leg table, with every column kept as the text parsed from the page.
 */
namespace RouteFinderParser.Models
{
    public class Leg
    {
        public string Id { get; set; }
        public string Frequency { get; set; }
        public string Track { get; set; }
        public string Distance { get; set; }
        /// <summary>
        /// ParseHtml fills this with degrees, minutes and seconds of latitude, then of longitude,
        /// each followed by its °, ' or '' mark.
        /// </summary>
        public string Coordinates { get; set; }
        public string NameRemarks { get; set; }
    }
}
