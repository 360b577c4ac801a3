using UnityEngine;

/// <summary>
/// On the main camera: VibrateForTime shakes it by shakeAmount for that many seconds, then puts it
/// back where it was.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public float shakeAmount;
    float shakeTime;
    Vector3 startPosition;

    public void VibrateForTime(float time)
    {
        if (shakeTime <= 0)
        {
            startPosition = transform.localPosition;
        }
        shakeTime = time;
    }

    void Update()
    {
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            transform.localPosition = startPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * shakeAmount;
            if (shakeTime <= 0)
            {
                transform.localPosition = startPosition;
            }
        }
    }
}
