// Stand-in for Steema TeeChart (TeeChart.Lite.dll): the Line and FastLine series styles.
namespace Steema.TeeChart.Styles
{
    /// <summary>A series drawn as a polyline.</summary>
    public class Line : Series
    {
    }

    /// <summary>A series drawn as a polyline (the fast variant; drawn the same way here).</summary>
    public class FastLine : Series
    {
    }
}
