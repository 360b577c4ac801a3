/*
 * Runs the rating popup. Star buttons fill the first N stars and a fill bar, and RateOnStore opens
 * the store page only for a rating of 4 or 5. The "Rated" flag set by btnRate_Click hides the rate
 * animation on later starts.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Rate : MonoBehaviour
{
    public Sprite goldStar;
    public Sprite grayStar;
    public List<GameObject> lstStars = new List<GameObject>();
    public GameObject _Scale;

    public  SpineAnimController AnimRate;
    int numStars;
    void Start()
    {
        if (PlayerPrefs.GetInt("Rated") == 1)
        {
            AnimRate.gameObject.SetActive(false);

            transform.GetChild(3).gameObject.SetActive(true);
        }
    }


    void Update()
    {
    }
    public void AnimClick()
    {
        AnimRate.PlayAnim("click", false, false, 0f, null);
    }
    public void btnStar_Click(int num)
    {
        // All stars are reset to gray first, so choosing fewer stars after more clears the extra
        // ones. For example, num 3 gives three gold stars and a fill of 0.6.
        lstStars.ForEach(s => s.GetComponent<Image>().sprite = grayStar);
        for (int i = 0; i < num; i++)
        {
            lstStars[i].GetComponent<Image>().sprite = goldStar;
        }
        _Scale.GetComponent<Image>().fillAmount = num / 5f;
        numStars = num;
    }
    
    public void btnRate_Click()
    {
        PlayerPrefs.SetInt("Rated",1);
        // Setting numStars to 5 lets a following RateOnStore call pass the four-star check.
        numStars = 5;
    }
    public void RateOnStore()
    {
        // numStars starts at 0, so nothing opens until at least four stars are picked.
        if(numStars < 4)
        {
            return;
        }
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.draneza.magicloop");
    }
}
