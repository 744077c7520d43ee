/*
 * Result of a route query. FindRoute copies the airport codes, country codes and levels from the
 * request, and ParseHtml reads the names, fix count, distance, route strings, summary and legs
 * from the planner's page.
 */
using System.Collections.Generic;

namespace RouteFinderParser.Models
{
    public class RouteInfo
    {
        public string DepartureICAO { get; set; }
        public string DepartureName { get; set; }
        public string DepartureCountryCode { get; set; }
        public string DestinationIcao { get; set; }
        public string DestinationName { get; set; }
        public string DestinationCountryCode { get; set; }
        public string MinflightLevel { get; set; }
        public string MaxflightLevel { get; set; }
        public string Summary { get; set; }
        public string RouteOverview { get; set; }
        public string Fixes { get; set; }
        public string TotalDistance { get; set; }

        /// <summary>
        /// Stays null when the page's table has no rows after its header.
        /// </summary>
        public List <Leg> Legs { get; set; }
        public string ATCRoute { get; set; }

    }
}
