/*
 * Checks the cubic Bézier helpers and the weighted random picker as plain functions, with no scene
 * or time stepping.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    [Fact]
    public void C3_BezierEndPointsMiddleAndDerivative()
    {
        Vector3 p0 = new Vector3(0, 0, 0), p1 = new Vector3(1, 2, 0), p2 = new Vector3(3, 2, 0), p3 = new Vector3(4, 0, 0);
        // t outside 0..1 is clamped, so −1 gives p0 and 2 gives p3.
        Assert.Equal(p0, Bezier.GetPoint(p0, p1, p2, p3, -1f));
        Assert.Equal(p3, Bezier.GetPoint(p0, p1, p2, p3, 2f));
        // At t = 0.5 the weights are 1/8, 3/8, 3/8 and 1/8.
        Assert.Equal((p0 + 3 * p1 + 3 * p2 + p3) / 8, Bezier.GetPoint(p0, p1, p2, p3, .5f));
        // End tangents point along the first and last control legs, scaled by 3.
        Assert.Equal(3 * (p1 - p0), Bezier.GetFirstDerivative(p0, p1, p2, p3, 0f));
        Assert.Equal(3 * (p3 - p2), Bezier.GetFirstDerivative(p0, p1, p2, p3, 1f));
    }

    static FrequencyArray<string> Weighted(params (string value, float weight)[] elements)
    {
        var list = new FrequencyArray<string>.Element[elements.Length];
        for (int i = 0; i < list.Length; i++)
            list[i] = new FrequencyArray<string>.Element { Value = elements[i].value, Frequency = elements[i].weight };
        return new FrequencyArray<string>(list);
    }

    [Fact]
    public void C3_FrequencyArrayPicksInProportionToWeightsAndEmptyListGivesDefault()
    {
        // A fixed seed makes the 8000 draws give the same counts on each run.
        Random.InitState(1);
        FrequencyArray<string> picks = Weighted(("a", 1), ("b", 2), ("c", 1));
        var counts = new System.Collections.Generic.Dictionary<string, int> { ["a"] = 0, ["b"] = 0, ["c"] = 0 };
        for (int i = 0; i < 8000; i++) counts[picks.GetRandomValue()]++;
        // Weights 1:2:1 out of a total of 4 expect 2000, 4000 and 2000, each within ±200.
        Assert.InRange(counts["a"], 1800, 2200);
        Assert.InRange(counts["b"], 3800, 4200);
        Assert.InRange(counts["c"], 1800, 2200);
        // With no elements, GetRandomValue returns default(string), which is null.
        Assert.Null(Weighted().GetRandomValue());
    }
}
