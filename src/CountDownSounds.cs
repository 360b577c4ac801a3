using UnityEngine;

/// <summary>
/// Applies the global sound mute to this AudioSource once in Start; later mute changes do not reach
/// it.
/// </summary>
public class CountDownSounds : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if(SoundsManager.b_soundsMute)
        {
            GetComponent<AudioSource>().volume = 0;
        }
        else
        {
            GetComponent<AudioSource>().volume = 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
