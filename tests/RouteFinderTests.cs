using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using RouteFinderParser;
using RouteFinderParser.Enums;
using RouteFinderParser.Models;
using Xunit;

namespace RouteFinderParser.Tests
{
    public class RouteFinderTests
    {
        static readonly Uri Planner = StartPlanner();

        static Uri StartPlanner()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Stubs.Planner.Start(port);
            return new Uri("http://127.0.0.1:" + port + "/free/autoroute_rtx.php");
        }

        /// <summary>
        /// Level, AIRAC cycle and the SID, STAR and navaid flags keep their defaults; a null code
        /// leaves that country code to be read from the page, as the first test's CA and US show.
        /// </summary>
        static Task<RouteInfo> Find(string departure, string destination, string departureCode = null, string destinationCode = null)
        {
            return new RouteFinder(Planner).FindRoute(new RouteFinderRequest()
            {
                Departure = departure,
                DepartureCountryCode = departureCode,
                Destination = destination,
                DestinationCountryCode = destinationCode,
                MinimumAltitude = "FL100",
                MaximumAltitude = "FL330"
            });
        }

        [Fact]
        public async Task FindsRouteBetweenTwoAirports()
        {
            RouteInfo route = await Find("CYUL", "KBOS");

            Assert.Equal("MONTREAL/TRUDEAU INTL", route.DepartureName);
            Assert.Equal("BOSTON/LOGAN INTL", route.DestinationName);
            Assert.Equal("CA", route.DepartureCountryCode);
            Assert.Equal("US", route.DestinationCountryCode);
            // Fixes and TotalDistance are kept as strings; 221 is the sum of the leg distances 100
            // + 64 + 57.
            Assert.Equal("4", route.Fixes);
            Assert.Equal("221", route.TotalDistance);
            Assert.Equal("CYUL MPV CON KBOS", route.RouteOverview);
            Assert.Equal("CYUL DCT MPV DCT CON DCT KBOS", route.ATCRoute);
            Assert.Equal("Computed route from MONTREAL/TRUDEAU INTL (CYUL, CA) to BOSTON/LOGAN INTL (KBOS, US): 4 fixes, 221 nautical miles.", route.Summary);

            string[][] expected =
            {
                new[] { "CYUL", "", "0", "0", "N45° 28' 14'' W073° 44' 27''", "MONTREAL/TRUDEAU INTL" },
                new[] { "MPV", "110.80", "146", "100", "N44° 05' 03'' W072° 26' 58''", "MONTPELIER" },
                new[] { "CON", "112.90", "144", "64", "N43° 13' 11'' W071° 34' 32''", "CONCORD" },
                new[] { "KBOS", "", "154", "57", "N42° 21' 51'' W071° 00' 19''", "BOSTON/LOGAN INTL" }
            };
            Assert.Equal(expected.Length, route.Legs.Count);
            for (int i = 0; i < expected.Length; i++)
            {
                Leg leg = route.Legs[i];
                Assert.Equal(expected[i], new[] { leg.Id, leg.Frequency, leg.Track, leg.Distance, leg.Coordinates, leg.NameRemarks });
            }
        }

        [Fact]
        public async Task KeepsCountryCodesGivenInTheRequest()
        {
            RouteInfo route = await Find("CYYZ", "KJFK", "XX", "YY");

            Assert.Equal("XX", route.DepartureCountryCode);
            Assert.Equal("YY", route.DestinationCountryCode);
            // The given code also replaces the page's code inside the summary text.
            Assert.Contains("(CYYZ, XX)", route.Summary);
        }

        [Theory]
        [InlineData("ZZZZ", "KBOS", null)]
        [InlineData("CYUL", "ZZZZ", "CA")]
        public async Task UnknownAirportThrows(string departure, string destination, string departureCode)
        {
            await Assert.ThrowsAsync<InvalidOperationException>(() => Find(departure, destination, departureCode));
        }

        [Fact]
        public void FullRequestSendsThePlannersFormFields()
        {
            Dictionary<string, string> form = new RouteFinderRequest()
            {
                Departure = "CYUL",
                DepartureCountryCode = "CA",
                Destination = "KBOS",
                DestinationCountryCode = "US",
                MinimumAltitude = "FL100",
                MaximumAltitude = "FL330",
                Level = AirwayLevel.Low,
                AiracCycle = "2513",
                UseStars = true,
                TACAN = true
            }.FullRequest;

            // Unset flags give N and true ones Y, the level is sent by its enum name, and easet is
            // Y although the request sets no property for it.
            Assert.Equal(new Dictionary<string, string>
            {
                ["id1"] = "CYUL", ["ic1"] = "CA", ["id2"] = "KBOS", ["ic2"] = "US",
                ["minalt"] = "FL100", ["maxalt"] = "FL330", ["lvl"] = "Low", ["dbid"] = "2513",
                ["usesid"] = "N", ["usestar"] = "Y", ["easet"] = "Y", ["rnav"] = "N",
                ["tacan"] = "Y", ["nats"] = "N", ["k"] = "1270001530"
            }, form);
        }
    }
}
