/*
 * Airway level for a request; FullRequest posts the member's name, such as "High", not its number.
 */
namespace RouteFinderParser.Enums
{
    public enum AirwayLevel
    {
        Both = 0,
        Low = 1,
        High = 2
    }
}
