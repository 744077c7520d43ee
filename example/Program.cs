using System;
using System.Threading.Tasks;
using RouteFinderParser;
using RouteFinderParser.Enums;
using RouteFinderParser.Models;

namespace Example
{
    /// <summary>
    /// Usage: Example DEPARTURE DESTINATION PLANNER_ADDRESS. Prints the route the planner computed.
    /// </summary>
    class Program
    {
        static async Task Main(string[] args)
        {
            // Country codes are left blank, so they are read from the page.
            RouteFinderRequest request = new RouteFinderRequest()
            {
                Departure = args[0],
                Destination = args[1],
                MinimumAltitude = "FL100",
                MaximumAltitude = "FL330",
                Level = AirwayLevel.High,
                AiracCycle = "2513",
                UseSids = true,
                UseStars = true,
                RNAV = true
            };

            RouteInfo route = await new RouteFinder(new Uri(args[2])).FindRoute(request);

            Console.WriteLine(route.Summary);
            Console.WriteLine(route.RouteOverview);
            Console.WriteLine(route.ATCRoute);
            foreach (Leg leg in route.Legs)
            {
                Console.WriteLine("{0,-6}{1,-8}{2,4}{3,6}  {4}  {5}", leg.Id, leg.Frequency, leg.Track, leg.Distance, leg.Coordinates, leg.NameRemarks);
            }
        }
    }
}
