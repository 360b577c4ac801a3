using UnityEngine;

/// <summary>
/// The mission number of a mission panel, saved as "MissionActive" when the panel is shown.
/// </summary>
public class MissionID : MonoBehaviour
{
    public int ID;
}
