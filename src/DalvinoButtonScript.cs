/*
 * Each frame, on a left mouse press, converts the cursor to world space through the main camera
 * and invokes m_MyEvent if boxCollider2D contains that point.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class DalvinoButtonScript : MonoBehaviour {

    [SerializeField] private BoxCollider2D boxCollider2D ;
    public UnityEvent m_MyEvent;


    // Use this for initialization
    void Start () {
    }
    // Update is called once per frame
    void Update () {
        
            if(Input.GetMouseButtonDown(0))
                if (boxCollider2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
            {
                m_MyEvent.Invoke();
            }



    }
}
