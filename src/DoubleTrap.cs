using UnityEngine;

/// <summary>
/// A fake double trap on a SplineWalker. oldProgress keeps where it started, so a hint replay can
/// put it back there.
/// </summary>
public class DoubleTrap : MonoBehaviour
{
    public float oldProgress;

    void Awake()
    {
        oldProgress = GetComponent<SplineWalker>().progress;
    }
}
