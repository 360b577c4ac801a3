/*
 * Each frame, matches this object's audio volume to the shared music mute flag and destroys the
 * object once its destroy flag is set.
 */
using UnityEngine;
using System.Collections.Generic;



public class Music : MonoBehaviour {

	public bool destroy;
	public List<AudioClip> lstAudio=new List<AudioClip>();
	public bool isActiveMusic;

	void Start () {
	}

	void Update () {
		if (destroy) {
			Destroy(gameObject);
		}
		// Only an object named exactly "Music" follows the menu volume every frame.
		if (name == "Music")
		{
			if (SoundsManager.b_musicMute) {
				GetComponent<AudioSource>().volume = 0f;
			}
			else
			{	
				GetComponent<AudioSource>().volume = GameMenu.instance.volumeMusic;
			}
		}
	}

	/// <summary>
	/// Volume becomes 1 only when music is unmuted and isActiveMusic is true, otherwise 0.
	/// </summary>
	public void ActiveMusic ()
	{
		if (SoundsManager.b_musicMute) {
			GetComponent<AudioSource>().volume = 0f;
		}
		else
		{
			if (isActiveMusic) {
				GetComponent<AudioSource>().volume = 1f;
			}
			else
			{

				GetComponent<AudioSource>().volume = 0f;
			}
		}

	}

}
