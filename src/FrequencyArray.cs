/*
 * Picks values at random in proportion to their weights: the constructor stores running totals of
 * the weights, and GetRandomValue draws a number up to the total and returns the element whose
 * range holds it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FrequencyArray<T>
{
    public class Element
    {
        public float Frequency;
        public T Value;
    }
    private Element[] elements;
    private float[] FrequencyPosition;
    private float FrequencyLength;

    public FrequencyArray(Element[] elements)
    {
        this.elements = elements;
        // Example: weights 1, 2, 1 give positions 0, 1, 3, 4 and a total of 4.
        float Counter = 0;
        List<float> positions = new List<float>();
        positions.Add(0);
        for (int i = 0; i < elements.Length; i++)
        {
            Counter += elements[i].Frequency;
            positions.Add(Counter);
        }

        FrequencyPosition = positions.ToArray();

        FrequencyLength = Counter;
    }

    public T GetRandomValue()
    {
        float value = Random.Range(0f, FrequencyLength);
        for (int i = 0; i < elements.Length; i++)
        {
            // Bounds are inclusive, so a draw on a shared edge goes to the earlier element; an
            // empty array returns default.
            if (isBetween(value, FrequencyPosition[i], FrequencyPosition[i + 1]))
            {
                return elements[i].Value;
            }
        }
        return default;
    }

    bool isBetween(float param, float a, float b)
    {
        return (param <= a && param >= b) || (param >= a && param <= b);
    }

}
