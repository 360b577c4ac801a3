/*
 * Flips the local z rotation between two fixed angles: z for the first half of each
 * duration-second cycle and z1 for the second half, with progress wrapping back below 1.
 */
using UnityEngine;

public class StickRotate : MonoBehaviour
{
    //Euler
    public float z;
    public float z1;

    public float duration;

    public float progress;
    private bool isSwitch;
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
            if (progress > 1f)
            {
                progress -= 1f;
            }

            // At exactly 0.5 neither branch runs, so the previous angle stays. Example: duration 2
            // holds z for 1 s, then z1 for 1 s.
            if(progress < 0.5f)
            {
                SwitchZ();
            }
            else if (progress > 0.5f)
            {
                SwitchZ1();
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
    void SwitchZ()
    {
        transform.localRotation = Quaternion.Euler(new Vector3(0,0,z));
    }
    void SwitchZ1()
    {
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, z1));
    }

}
