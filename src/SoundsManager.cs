/*
 * Stores the music and sound mute choices in PlayerPrefs as 0 or 1, copies them into static flags
 * read by Music, and updates the two toggle buttons to match. Awake creates any missing key with
 * 0, and Start loads the keys into the flags. Other methods spawn or remove music objects tagged
 * Music and play clips from a serialized AudioSource list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class SoundsManager :MonoBehaviour
{

	/// <summary>
	/// Set in Awake, so the most recently woken manager is the one stored.
	/// </summary>
	public static SoundsManager instance;

	public static bool b_soundsMute;
	public static bool b_musicMute;

	[SerializeField]
	private List<GameObject> lstPrefabMusics = new List<GameObject>();

	[SerializeField]
	private Sprite imgMusicOn;
	[SerializeField]
	private Sprite imgMusicOff;
	[SerializeField]
	private Sprite imgSoundOn;
	[SerializeField]
	private Sprite imgSoundOff;

	[SerializeField]
	private GameObject btnMusic;
	[SerializeField]
	private GameObject btnSound;
	[SerializeField]
	private List<AudioSource>lstSounds=new List<AudioSource>();

	/// <summary>
	/// Index into lstPrefabMusics, chosen in PlayMusic from the active scene.
	/// </summary>
	private int num;
	public GameObject music;

	void Awake()
	{
		instance=this;

		if (!PlayerPrefs.HasKey("b_musicMute")) {
			PlayerPrefs.SetInt("b_musicMute", 0);
		}
		if (!PlayerPrefs.HasKey("b_soundsMute")) {
			PlayerPrefs.SetInt("b_soundsMute",0);
		}

	}

	void Start() {
		SetStatusButtons();
	}

	void Update()
	{
		
	}



	public void btnMusic_Click ()
	{
		if (PlayerPrefs.GetInt("b_musicMute")==0)
		{ 
			PlayerPrefs.SetInt("b_musicMute",1);
		}
		else
		{
			PlayerPrefs.SetInt("b_musicMute",0);
		}

		SetStatusButtons ();
		// Existing Music components get the new state right away; disabled ones are skipped.
		foreach(GameObject obj in FindObjectsOfType(typeof(GameObject))) {
			if (obj.GetComponent<Music>() && obj.GetComponent<Music>().enabled)
			{
				obj.GetComponent<Music>().ActiveMusic();
			}

		}

	}

	public void btnSound_Click ()
	{
		if (PlayerPrefs.GetInt("b_soundsMute")==0)
		{ 
			PlayerPrefs.SetInt("b_soundsMute",1);
		}
		else
		{
			PlayerPrefs.SetInt("b_soundsMute",0);
		}

		SetStatusButtons ();

	}

	private void SetStatusButtons ()
	{

		// Any nonzero stored value counts as muted.
		if (PlayerPrefs.GetInt ("b_soundsMute") == 0) {
			b_soundsMute = false;
		}
		else
		{
			b_soundsMute = true;
		}

		if (PlayerPrefs.GetInt ("b_musicMute") == 0) {
			b_musicMute = false;
		}
		else
		{
			b_musicMute = true;
		}

		if (b_musicMute) {
			btnMusic.GetComponent<Image> ().sprite = imgMusicOff;
			// Child 0 shows the on state and child 1 the off state, so each button needs at least
			// two children.
			btnMusic.transform.GetChild(0).gameObject.SetActive(false);
			btnMusic.transform.GetChild(1).gameObject.SetActive(true);
		} else {
			btnMusic.GetComponent<Image> ().sprite = imgMusicOn;
			btnMusic.transform.GetChild(0).gameObject.SetActive(true);
			btnMusic.transform.GetChild(1).gameObject.SetActive(false);
		}

		if (b_soundsMute) {
			btnSound.GetComponent<Image> ().sprite = imgSoundOff;
			btnSound.transform.GetChild(0).gameObject.SetActive(false);
			btnSound.transform.GetChild(1).gameObject.SetActive(true);

		} else {
			btnSound.GetComponent<Image> ().sprite = imgSoundOn;
			btnSound.transform.GetChild(0).gameObject.SetActive(true);
			btnSound.transform.GetChild(1).gameObject.SetActive(false);
		}

	}

	public void PlayMusic ()
	{
		GameObject musicPlaying = GameObject.FindGameObjectWithTag("Music");
		if (musicPlaying==null) {


			// Scene 0 uses prefab 0 and scene 1 uses prefab 1; any other scene reuses the previous
			// num, which starts at 0.
			if (SceneManager.GetActiveScene()==SceneManager.GetSceneByBuildIndex(0))
			{
				num=0;

			}
			else if (SceneManager.GetActiveScene()==SceneManager.GetSceneByBuildIndex(1))
			{
				num=1;

			}

			GameObject gOMusic=Instantiate(lstPrefabMusics[num], transform.position, Quaternion.identity);
			music=gOMusic;
		}
		else
		{
			// An existing Music-tagged object is kept across scene loads and no second one is
			// spawned.
			DontDestroyOnLoad(musicPlaying);
		}
}

	public void TurnOffMusic ()
	{

		foreach(GameObject obj in FindObjectsOfType(typeof(GameObject))) {
			if (obj.tag == "Music")
			{
				// The object is only flagged here; each Music destroys itself in its own next
				// Update.
				obj.GetComponent<Music>().destroy=true;
			}

		}

	}

	public void DestroyMusic ()
	{
		foreach(GameObject obj in FindObjectsOfType(typeof(GameObject))) {
			if (obj.tag == "Music")
			{
				Destroy(obj.gameObject);
			}

		}

	}


	public void Sounds (string nameSound)
	{
		if (b_soundsMute==false) {
			
			// Sources are matched by object name, every match is checked, and a source that is
			// already playing is not restarted.
			for (int i=0; i<lstSounds.Count; i++) {
				if (lstSounds [i].name == nameSound) {


					if (!lstSounds [i].isPlaying)
						lstSounds [i].Play ();

				}
			}

		}

	}
		
	public void SoundBall ()
	{
		if (b_soundsMute==false) {

			// The list must hold at least six sources, and index 5 restarts even if it is already
			// playing.
			lstSounds [5].Play ();

		}
	}
	public void SoundCoins ()
	{
		if (b_soundsMute==false) {


			for (int i=0; i<lstSounds.Count; i++) {
				// Unlike Sounds, this restarts the BuyCoin source even while it is playing.
				if (lstSounds [i].name == "BuyCoin") {

				
					lstSounds [i].Play ();

			
				}
			}

		}
	

	}
}
