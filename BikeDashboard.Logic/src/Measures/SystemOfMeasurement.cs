/*
 * Names the unit systems from which Speed picks a default unit.
 */
namespace BikeDashboard.Logic.Measures
{
    public enum SystemOfMeasurement
    {
        Metric,
        Imperial,
        Nautical
    }
}
