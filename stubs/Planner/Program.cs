// A stand-in for the online flight route planner, which can't be reached from here. It is not the
// real planner: it routes from one airport of points.txt to another through the VORs of the same
// table that lie inside the box the two airports span, nearest to the departure first, and answers
// with a page in the layout RouteFinder parses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Stubs
{
    public static class Planner
    {
        const double EarthRadiusNm = 3440.065;

        record Point(string Id, string Frequency, double Lat, double Lon, string CountryCode, string Name);

        public static void Main(string[] args)
        {
            HttpListener listener = Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
            Console.WriteLine("Planner stand-in listening on " + listener.Prefixes.First());
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on 127.0.0.1 at the given port and answers every request until the listener is
        /// stopped.
        /// </summary>
        public static HttpListener Start(int port)
        {
            List<Point> points = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "points.txt"))
                .Where(line => line.Trim() != "")
                .Select(line => line.Split(';'))
                .Select(f => new Point(f[0], f[1], double.Parse(f[2], CultureInfo.InvariantCulture),
                                       double.Parse(f[3], CultureInfo.InvariantCulture), f[4], f[5]))
                .ToList();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    string form = new StreamReader(context.Request.InputStream).ReadToEnd();
                    byte[] page = Encoding.UTF8.GetBytes(Page(points, HttpUtility.ParseQueryString(form)));
                    context.Response.ContentType = "text/html; charset=utf-8";
                    context.Response.OutputStream.Write(page, 0, page.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }

        static string Page(List<Point> points, System.Collections.Specialized.NameValueCollection form)
        {
            // Only id1 and id2 are read here; the altitude, airway level, AIRAC cycle, SID, STAR
            // and navaid fields are ignored, so they never change this stub's route, whereas the
            // real planner takes these form fields as routing options.
            Point from = points.FirstOrDefault(p => p.Frequency == "" && p.Id == form["id1"]);
            Point to = points.FirstOrDefault(p => p.Frequency == "" && p.Id == form["id2"]);
            if (from == null || to == null)
            {
                return "<html><body>No route: unknown airport " + HttpUtility.HtmlEncode(from == null ? form["id1"] : form["id2"]) + "</body></html>";
            }

            List<Point> route = points
                .Where(p => p.Frequency != ""
                            && p.Lat >= Math.Min(from.Lat, to.Lat) && p.Lat <= Math.Max(from.Lat, to.Lat)
                            && p.Lon >= Math.Min(from.Lon, to.Lon) && p.Lon <= Math.Max(from.Lon, to.Lon))
                .OrderBy(p => Distance(from, p))
                .Prepend(from)
                .Append(to)
                .ToList();

            StringBuilder rows = new StringBuilder("ID    FREQ    TRK  DIST  Coords                     Name/Remarks\n");
            int total = 0;
            for (int i = 0; i < route.Count; i++)
            {
                Point p = route[i];
                int track = i == 0 ? 0 : (int)Math.Round(Track(route[i - 1], p)) % 360;
                int distance = i == 0 ? 0 : (int)Math.Round(Distance(route[i - 1], p));
                total += distance;
                rows.AppendFormat("{0,-6}{1,-8}{2,3}  {3,4}  {4} {5}  {6}\n", p.Id, p.Frequency, track, distance,
                                  Dms(p.Lat, 'N', 'S', 2), Dms(p.Lon, 'E', 'W', 3), p.Name);
            }

            string overview = string.Join(" ", route.Select(p => p.Id));
            return "<html><head><title>Computed route</title></head><body>\n"
                + "<p>Computed route from <b>" + from.Name + "</b> (" + from.Id + ", " + from.CountryCode + ") to <b>"
                + to.Name + "</b> (" + to.Id + ", " + to.CountryCode + "): " + route.Count + " fixes, " + total + " nautical miles</p>\n"
                + "<br><tt>" + overview + "</tt>\n"
                + "<br><tt>" + overview.Replace(" ", " DCT ") + "</tt>\n"
                + "<pre>" + rows + "</pre>\n</body></html>\n";
        }

        /// <summary>
        /// Great-circle distance in nautical miles.
        /// </summary>
        static double Distance(Point a, Point b)
        {
            double dLat = Radians(b.Lat - a.Lat), dLon = Radians(b.Lon - a.Lon);
            double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Radians(a.Lat)) * Math.Cos(Radians(b.Lat)) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * EarthRadiusNm * Math.Asin(Math.Sqrt(h));
        }

        /// <summary>
        /// Initial great-circle course from a to b in degrees, 0 to 360.
        /// </summary>
        static double Track(Point a, Point b)
        {
            double dLon = Radians(b.Lon - a.Lon);
            double y = Math.Sin(dLon) * Math.Cos(Radians(b.Lat));
            double x = Math.Cos(Radians(a.Lat)) * Math.Sin(Radians(b.Lat)) - Math.Sin(Radians(a.Lat)) * Math.Cos(Radians(b.Lat)) * Math.Cos(dLon);
            return (Math.Atan2(y, x) * 180 / Math.PI + 360) % 360;
        }

        static double Radians(double degrees) => degrees * Math.PI / 180;

        /// <summary>
        /// Writes N43°40'38'' from 43.6772: hemisphere and degrees, then minutes, then seconds.
        /// </summary>
        static string Dms(double value, char positive, char negative, int degreeDigits)
        {
            int seconds = (int)Math.Round(Math.Abs(value) * 3600);
            return (value < 0 ? negative : positive) + (seconds / 3600).ToString("D" + degreeDigits)
                + "°" + (seconds / 60 % 60).ToString("D2") + "'" + (seconds % 60).ToString("D2") + "''";
        }
    }
}
