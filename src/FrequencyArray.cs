using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks values at random, weighted by their Frequency.
/// </summary>
public class FrequencyArray<T>
{
    public class Element
    {
        public float Frequency;
        public T Value;
    }
    private Element[] List;
    private float[] FrequencyPosition;
    private float FrequencyLength;

    public FrequencyArray(Element[] List)
    {
        this.List = List;
        float Counter = 0;
        List<float> List2 = new List<float>();
        // The bounds start at 0. Example: weights 1, 2, 1 give 0, 1, 3, 4 and a total of 4.
        List2.Add(0);
        for (int i = 0; i < List.Length; i++)
        {
            Counter += List[i].Frequency;
            List2.Add(Counter + 0f);
        }

        FrequencyPosition = List2.ToArray();

        FrequencyLength = Counter;
    }

    public T GetRandomValue()
    {
        // Both ends can be drawn. With an empty list the total is 0, the loop is skipped and
        // default is returned.
        float getRandomValue = Random.Range(0f, FrequencyLength);
        for (int i = 0; i < List.Length; i++)
        {
            if (isBeetween(getRandomValue, FrequencyPosition[i], FrequencyPosition[i + 1]))
            {
                return List[i].Value;
            }
        }
        return default;
    }

    bool isBeetween(float param, float a, float b)
    {
        // Both ends count, so a draw exactly on a bound goes to the earlier element.
        return (param <= a && param >= b) || (param >= a && param <= b);
    }

}
