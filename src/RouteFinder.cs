/*
 * Asks an online route planner for a route and turns its HTML answer into a RouteInfo. FindRoute
 * posts the request's form fields, seeds a RouteInfo with the request's own values and hands the
 * page to ParseHtml. ParseHtml fills in any blank country codes, the fix count, the distance,
 * airport names, both route strings, a summary and one Leg per row of the first pre block. Parsing
 * depends on fixed text markers and element order in the page, so a page without them throws.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using HtmlAgilityPack;
using System.Linq;
using RouteFinderParser.Enums;
using RouteFinderParser.Models;
using RouteFinderParser.Other;
using System.Text;

namespace RouteFinderParser
{

    public class RouteFinder
    {

        /// <summary>
        /// Default planner address; the constructor that takes a Uri replaces it.
        /// </summary>
        Uri url = new Uri("http://rfinder.asalink.net/free/autoroute_rtx.php");

        public RouteFinder() { }

        /// <summary>
        /// Posts to the planner at this address instead of the default one.
        /// </summary>
        public RouteFinder(Uri url) { this.url = url; }

        /// <summary>
        /// The request's values are set before parsing, so ParseHtml only fills the country codes
        /// the request left blank.
        /// </summary>
        public async Task<RouteInfo> FindRoute(RouteFinderRequest requestParams)
        {
            string routeHtml = await DownloadHtmlAsync(requestParams);

            RouteInfo result = new RouteInfo()
            {
                DepartureICAO = requestParams.Departure,
                DepartureCountryCode = requestParams.DepartureCountryCode,
                DestinationIcao = requestParams.Destination,
                DestinationCountryCode = requestParams.DestinationCountryCode,
                MinflightLevel = requestParams.MinimumAltitude,
                MaxflightLevel = requestParams.MaximumAltitude
            };

            await ParseHtml(routeHtml, result);

            return result;
        }

        /// <summary>
        /// Creates and disposes a new HttpClient on each call, and reads the body as text whatever
        /// the status code.
        /// </summary>
        private async Task<string> DownloadHtmlAsync(RouteFinderRequest requestParams)
        {
            string result = string.Empty;
            var content = new FormUrlEncodedContent(requestParams.FullRequest);
            using (HttpClient client = new HttpClient())
            {
                using (HttpResponseMessage response = await client.PostAsync(url, content))
                {
                    result = await response.Content.ReadAsStringAsync();
                }
            }
            return result;
        }

        /// <summary>
        /// Fills and returns the same RouteInfo it is given. Lookups use First, indexing and
        /// substring offsets, so missing text throws instead of leaving a field empty.
        /// </summary>
        private async Task<RouteInfo> ParseHtml(string html, RouteInfo info)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);

            //Parse Country Codes
            if (string.IsNullOrWhiteSpace(info.DepartureCountryCode))
            {
                // Takes the first body descendant in document order whose text contains ") to ";
                // for "... (KBOS, US) to ..." the offsets below give "US".
                string countryCodeLine = doc.DocumentNode.SelectSingleNode("//body").Descendants().Where(x => x.InnerText.Contains(") to "))
                                                             .Select(text => text.InnerText)
                                                             .First();

                // The departure code is read from after the first comma and its space up to the
                // first closing parenthesis of that line.
                int start = countryCodeLine.IndexOf(",") + 2;
                int stop = countryCodeLine.IndexOf(")");

                info.DepartureCountryCode = countryCodeLine.Substring(start, stop - start);
            }

            string legLine = doc.DocumentNode.SelectSingleNode("//body").Descendants()
                                                .Where(x => x.InnerText.Contains("): "))
                                                .Select(text => text.InnerText)
                                                .First();

            if (string.IsNullOrWhiteSpace(info.DestinationCountryCode))
            {
                // The line can hold the departure too, so the code is read from the last comma
                // before "): " up to it.
                int stop = legLine.IndexOf("): ");
                // LastIndexOf searches backwards from stop. In "(KALB, US): 12 fixes" it finds the
                // comma before US, and +2 skips the comma and the space.
                int start = legLine.LastIndexOf(",", stop) + 2;

                info.DestinationCountryCode = legLine.Substring(start, stop - start);
            }

            // With "): 12 fixes, 345 nautical", begin lands on the 1 and Fixes becomes "12".
            int begin = legLine.IndexOf("): ") + 3;
            int end = legLine.IndexOf(" fixes" );

            info.Fixes = legLine.Substring(begin, end - begin);

            // The first "s," ends the word fixes, and +3 steps past it and the space, so
            // TotalDistance becomes "345".
            begin = legLine.IndexOf("s,") + 3;
            end = legLine.IndexOf(" nautical");

            info.TotalDistance = legLine.Substring(begin, end - begin);

            // Bold elements whose text holds a slash are taken in page order: the first is the
            // departure name and the second the destination name. Fewer than two throws.
            List<HtmlNode> airportNodes = doc.DocumentNode.SelectNodes("//b")
                                            .Where(x => x.InnerText.Contains("/"))
                                            .ToList();

            info.DepartureName = airportNodes[0].InnerText;
            info.DestinationName = airportNodes[1].InnerText;

            // Cleared so it stays null if no row follows the header.
            info.Legs = null;

            //Routes

            HtmlNodeCollection ttList = doc.DocumentNode.SelectNodes("//tt");

            info.RouteOverview = ttList[0].InnerText;
            info.ATCRoute = ttList[1].InnerText;

            //Summary

            info.Summary = string.Format("Computed route from {0} ({1}, {2}) to {3} ({4}, {5}): {6} fixes, {7} nautical miles.",
                                            info.DepartureName,
                                            info.DepartureICAO,
                                            info.DepartureCountryCode,
                                            info.DestinationName,
                                            info.DestinationIcao,
                                            info.DestinationCountryCode,
                                            info.Fixes,
                                            info.TotalDistance);

            // Only the first pre element is read. Splitting on \n leaves any \r at the end of a
            // line, and the token pattern never matches it.
            List<string> routeLegLines = doc.DocumentNode.SelectSingleNode("//pre").InnerText
                                .Split(new string[] { "\n" }, StringSplitOptions.None).ToList();

            //remove the header row - already parsed in the previous step
            routeLegLines.RemoveAt(0);

            List<Leg> legs = new List<Leg>();

            //example leg line:
            //AVIDN        N4630.0W07900.0   348   46     93  N43°30' 36'' W077°54' 93''
            //ALB .. PSB   992 ROCKY_HILL, CT USA ..   FEPUG V497 .. WP V8 LRP

            foreach (string legLine2Parse in routeLegLines)
            {
                if (!string.IsNullOrWhiteSpace(legLine2Parse))
                {
                    Leg newLeg = new Leg();

                    // A token is a run of capital letters, digits, dots, question marks or
                    // slashes, plus its trailing whitespace. Any other character, such as °,
                    // quotes, commas or underscores, ends a token and is dropped, so a coordinate
                    // pair arrives as six tokens.
                    MatchCollection collection = Regex.Matches(legLine2Parse, @"([A-Z0-9\.?\/?]+)(?:\s*)");
                    int counter = 0;

                    // Token 0 is always the id; whether token 1 is a frequency decides where the
                    // later columns start.
                    newLeg.Id = collection[counter].ToString().Trim();

                    //Frequency can be blank
                    if (collection[1].ToString().Contains('.'))
                    {
                        // A dot marks token 1 as a frequency, such as 112.30, so the track is
                        // token 2; without a dot the track is token 1.
                        newLeg.Frequency = collection[1].ToString().Trim();
                        counter = counter + 2;
                    }
                    else
                    {
                        newLeg.Frequency = "";
                        counter++;
                    }

                    //Just bloody parse it again
                    newLeg.Track = collection[counter].ToString().Trim();
                    counter = counter + 1;

                    newLeg.Distance = collection[counter].ToString().Trim();
                    counter = counter + 1;

                    // Uses the six tokens from the current index and puts back the marks the
                    // pattern dropped. A line with too few tokens throws here.
                    newLeg.Coordinates = collection[counter].ToString().Trim() + "° " + collection[counter + 1].ToString().Trim() + "' " + collection[counter + 2].ToString().Trim() + "'' " +
                                    collection[counter + 3].ToString().Trim() + "° " + collection[counter + 4].ToString().Trim() + "' " + collection[counter + 5].ToString().Trim() + "''";
                    counter = counter + 6;

                    StringBuilder sb = new StringBuilder();
                    // The remaining tokens keep their own trailing whitespace, so their spacing
                    // follows the source line.
                    for (int i = counter; i < collection.Count; i++)
                    {
                        sb.Append(collection[i].ToString());
                    }

                    newLeg.NameRemarks = sb.ToString().TrimEnd();

                    legs.Add(newLeg);
                }//we have valid lef
                // Set on each pass, so a table with only blank rows still gives an empty list and
                // not null.
                info.Legs = legs;
            }

            return info;
        }
    }
}
