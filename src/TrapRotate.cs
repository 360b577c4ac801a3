using UnityEngine;

public class TrapRotate : MonoBehaviour
{
    public float duration;

    public float progress;

    bool goingForward = true;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (goingForward)
        {
            
            progress += Time.deltaTime / duration;
            // Turns 2.99 degrees per 1/60 s at any frame rate. Example: duration 1 gives about
            // 179 degrees a second.
            transform.Rotate(0, 0, 2.99f * 60 * Time.deltaTime / duration);
            if (progress > 1f)
            {
                // Progress wraps but does not drive the rotation.
                progress -= 1f;
            }
        }
        else
        {
            progress -= Time.deltaTime / duration;
            if (progress < 0f)
            {
                progress = -progress;
                goingForward = true;
            }
        }
    }
}
