using System.Collections.Generic;
using RouteFinderParser.Enums;
using RouteFinderParser.Other;

namespace RouteFinderParser.Models
{
    /// <summary>
    /// The caller sets these values, and FullRequest turns them into the planner's form fields.
    /// </summary>
    public class RouteFinderRequest
    {
        //Required params
        public string Departure { get; set; }
        public string DepartureCountryCode { get; set; }
        public string Destination { get; set; }
        public string DestinationCountryCode { get; set; }
        public string MinimumAltitude { get; set; }
        public string MaximumAltitude { get; set; }
        public AirwayLevel Level { get; set; }
        public string AiracCycle { get; set; }

        //Optional params
        public bool UseSids { get; set; }
        public bool UseStars { get; set; }
        /// <summary>
        /// Matches the fixed "easet" value of "Y" that is always sent.
        /// </summary>
        bool EaSet { get { return true; } }
        public bool RNAV { get; set; }
        public bool TACAN { get; set; }
        public bool NATS { get; set; }
        /// <summary>
        /// Mirrors the fixed "k" value sent with every request.
        /// </summary>
        string K { get { return "1270001530"; } }

        /// <summary>
        /// Builds a new dictionary on every read. Each key is added once, so the keys never repeat.
        /// </summary>
        internal Dictionary<string, string> FullRequest
        {
            get
            {
                Dictionary<string, string> x = new Dictionary<string, string>();
                x.Add("id1", Departure);
                x.Add("ic1", DepartureCountryCode);
                x.Add("id2", Destination);
                x.Add("ic2", DestinationCountryCode);
                x.Add("minalt", MinimumAltitude);
                x.Add("maxalt", MaximumAltitude);
                // The level is sent as the enum name: Both, Low or High.
                x.Add("lvl", Level.ToString());
                x.Add("dbid", AiracCycle);
                x.Add("usesid", Utilities.boolToYN(UseSids));
                x.Add("usestar", Utilities.boolToYN(UseStars));
                x.Add("easet", "Y");
                x.Add("rnav", Utilities.boolToYN(RNAV));
                x.Add("tacan", Utilities.boolToYN(TACAN));
                x.Add("nats", Utilities.boolToYN(NATS));
                x.Add("k", "1270001530");
                return x;
            }
        }
    }
}
