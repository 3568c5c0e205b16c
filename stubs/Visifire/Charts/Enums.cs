// Stand-in for the enumerations of the Visifire WPF chart library (Visifire.Charts): only the
// members UCTrackProfile uses.
namespace Visifire.Charts
{
    public enum RenderAs
    {
        Spline
    }

    public enum ChartValueTypes
    {
        DateTime
    }

    public enum ZoomingMode
    {
        XY
    }

    public enum IntervalTypes
    {
        Minutes
    }

    public enum MarkerTypes
    {
        None
    }
}
