/*
 * Toggles a notification setting stored as the PlayerPrefs int "_Notification" and shows its state
 * on one button. Start and each click call SetStatusButtons, which reads the stored value back, so
 * the button follows what is saved rather than the public field.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notification : MonoBehaviour
{
    [SerializeField]
    Sprite imgNotificationOn;

    [SerializeField]
    Sprite imgNotificationOff;

    public bool _Notification;

    public GameObject btn_Notification;

    void Start()
    {
        SetStatusButtons();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void btn_NotificationClick()
    {
        // A key that was never written reads as 0, so the first click stores 1.
        if (PlayerPrefs.GetInt("_Notification") == 0)
        {
            PlayerPrefs.SetInt("_Notification", 1);
        }
        else
        {
            PlayerPrefs.SetInt("_Notification", 0);
        }
        SetStatusButtons();
    }

    /// <summary>
    /// Any nonzero stored value counts as on. On shows imgNotificationOff and child 1, off shows
    /// imgNotificationOn and child 0, so the button needs at least two children.
    /// </summary>
    void SetStatusButtons()
    {
        if (PlayerPrefs.GetInt("_Notification") == 0)
        {
            _Notification = false;
        }
        else
        {
            _Notification = true;
        }

        if (_Notification)
        {
            btn_Notification.GetComponent<Image>().sprite = imgNotificationOff;
            btn_Notification.transform.GetChild(0).gameObject.SetActive(false);
            btn_Notification.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            btn_Notification.GetComponent<Image>().sprite = imgNotificationOn;
            btn_Notification.transform.GetChild(0).gameObject.SetActive(true);
            btn_Notification.transform.GetChild(1).gameObject.SetActive(false);
        }
    }



}
