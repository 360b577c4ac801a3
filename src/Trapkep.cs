using UnityEngine;

/// <summary>
/// Forces both traps to scale 3 and a collider radius of 0.09 every frame, overriding any other
/// change to them.
/// </summary>
public class Trapkep : MonoBehaviour
{
    public GameObject Trap2;
    public GameObject Trap1;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        Trap1.transform.localScale = new Vector3(3, 3,3);
        Trap2.transform.localScale = new Vector3(3, 3, 3);
        // Each trap needs a CircleCollider2D.
        Trap1.GetComponent<CircleCollider2D>().radius = 0.09f;
        Trap2.GetComponent<CircleCollider2D>().radius = 0.09f;
    }
}
