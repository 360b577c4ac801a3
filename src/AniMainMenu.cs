using UnityEngine;
using UnityEngine.UI;


public class AniMainMenu : MonoBehaviour {

    public SpineAnimController AnimManiMeunu;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// "in" and "idle" are started one after the other in the same call; nothing here waits for
    /// "in" to finish.
    /// </summary>
    void animtext()
    {
        AnimManiMeunu.PlayAnim("in", false, false);
        Debug.Log("00");
        AnimManiMeunu.PlayAnim("idle", false, false);
    }
    public void tatAnim()
    {
        AnimManiMeunu.PlayAnim("out", false, false);
    }
}
