using UnityEngine;

/// <summary>
/// Keeps the rotation the switch trap starts with, so a hint replay can put it back.
/// </summary>
public class SwitchTrap : MonoBehaviour
{
    Quaternion startRotation;

    void Awake()
    {
        startRotation = transform.localRotation;
    }

    public void ResetRotate()
    {
        transform.localRotation = startRotation;
    }
}
