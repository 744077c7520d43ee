/*
 * Describes one route query and turns it into the form fields the planner expects. The required
 * strings are posted as given, and the optional switches go out as Y or N through
 * Utilities.boolToYN. Two further fields, easet and k, carry fixed values. RouteFinder reads
 * FullRequest to build the body of its POST.
 */
using System.Collections.Generic;
using RouteFinderParser.Enums;
using RouteFinderParser.Other;

namespace RouteFinderParser.Models
{
    public class RouteFinderRequest
    {
        //Required params
        public string Departure { get; set; }
        public string DepartureCountryCode { get; set; }
        public string Destination { get; set; }
        public string DestinationCountryCode { get; set; }
        public string MinimumAltitude { get; set; }
        public string MaximumAltitude { get; set; }
        /// <summary>
        /// Stays at Both when never set, because that member is zero.
        /// </summary>
        public AirwayLevel Level { get; set; }
        public string AiracCycle { get; set; }

        //Optional params
        public bool UseSids { get; set; }
        public bool UseStars { get; set; }
        bool EaSet { get { return true; } }
        public bool RNAV { get; set; }
        public bool TACAN { get; set; }
        public bool NATS { get; set; }
        string K { get { return "1270001530"; } }

        /// <summary>
        /// Builds a new dictionary on each read, keyed by the planner's form field names; every key
        /// is distinct, so Dictionary.Add never throws here. Level is sent as its enum name, so
        /// High goes out as "High" and not "2".
        /// </summary>
        internal Dictionary<string, string> FullRequest
        {
            get
            {
                Dictionary<string, string> fields = new Dictionary<string, string>();
                fields.Add("id1", Departure);
                fields.Add("ic1", DepartureCountryCode);
                fields.Add("id2", Destination);
                fields.Add("ic2", DestinationCountryCode);
                fields.Add("minalt", MinimumAltitude);
                fields.Add("maxalt", MaximumAltitude);
                fields.Add("lvl", Level.ToString());
                fields.Add("dbid", AiracCycle);
                fields.Add("usesid", Utilities.boolToYN(UseSids));
                fields.Add("usestar", Utilities.boolToYN(UseStars));
                fields.Add("easet", "Y");
                fields.Add("rnav", Utilities.boolToYN(RNAV));
                fields.Add("tacan", Utilities.boolToYN(TACAN));
                fields.Add("nats", Utilities.boolToYN(NATS));
                fields.Add("k", "1270001530");
                return fields;
            }
        }
    }
}
