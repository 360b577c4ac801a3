using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    [Fact]
    public void C3_BezierEndPointsMiddleAndDerivative()
    {
        Vector3 p0 = new Vector3(0, 0, 0), p1 = new Vector3(1, 2, 0), p2 = new Vector3(3, 2, 0), p3 = new Vector3(4, 0, 0);
        Assert.Equal(p0, Bezier.GetPoint(p0, p1, p2, p3, -1f));
        Assert.Equal(p3, Bezier.GetPoint(p0, p1, p2, p3, 2f));
        Assert.Equal((p0 + 3 * p1 + 3 * p2 + p3) / 8, Bezier.GetPoint(p0, p1, p2, p3, .5f));
        Assert.Equal(3 * (p1 - p0), Bezier.GetFirstDerivative(p0, p1, p2, p3, 0f));
        Assert.Equal(3 * (p3 - p2), Bezier.GetFirstDerivative(p0, p1, p2, p3, 1f));
    }
}
