using UnityEngine;

/// <summary>
/// A line of the map drawn by a LineRenderer or a SpriteRenderer. LineColor lights it, ResetColor
/// gives back the colour it started with.
/// </summary>
public class MapLine : MonoBehaviour
{
    public Color lightColor = Color.white;
    Color oldColor;

    void Awake()
    {
        if (GetComponent<LineRenderer>() != null)
        {
            oldColor = GetComponent<LineRenderer>().startColor;
        }
        else
        {
            oldColor = GetComponent<SpriteRenderer>().color;
        }
    }

    public void LineColor()
    {
        SetColor(lightColor);
    }

    public void ResetColor()
    {
        SetColor(oldColor);
    }

    void SetColor(Color color)
    {
        if (GetComponent<LineRenderer>() != null)
        {
            GetComponent<LineRenderer>().startColor = color;
            GetComponent<LineRenderer>().endColor = color;
        }
        else
        {
            GetComponent<SpriteRenderer>().color = color;
        }
    }
}
