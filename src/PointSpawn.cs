/*
 * Swaps the sprites of three child renderers between a shadow set and the sprites they had at
 * Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PointSpawn : MonoBehaviour
{
    GameObject v1;
    GameObject arrowGreen;
    GameObject v2;

    Sprite _v1;
    Sprite _arrowGreen;
    Sprite _v2;
    public List<Sprite> lstSpriteShadow = new List<Sprite>();

    void Start()
    {
        v1 = this.transform.GetChild(0).gameObject;
        arrowGreen = this.transform.GetChild(1).gameObject;
        // The third renderer sits on the first child of child 2, not on child 2 itself.
        v2 = this.transform.GetChild(2).transform.GetChild(0).gameObject;

        // The starting sprites are cached here so SetDefault can restore them, which means both
        // public methods must be called only after Start.
        _v1 = this.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite;
        _arrowGreen = this.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sprite;
        _v2 = this.transform.GetChild(2).transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite;
    }

    // Update is called once per frame
    void Update()
    {
           
    }

    /// <summary>
    /// lstSpriteShadow needs at least three entries: index 0 goes to child 0, index 1 to child 1,
    /// and index 2 to the nested renderer.
    /// </summary>
    public void ChangeSprite()
    {
        v1.GetComponent<SpriteRenderer>().sprite = lstSpriteShadow[0];
        arrowGreen.GetComponent<SpriteRenderer>().sprite = lstSpriteShadow[1];
        v2.GetComponent<SpriteRenderer>().sprite = lstSpriteShadow[2];
    }

    public void SetDefault()
    {
        v1.GetComponent<SpriteRenderer>().sprite = _v1;
        arrowGreen.GetComponent<SpriteRenderer>().sprite = _arrowGreen;
        v2.GetComponent<SpriteRenderer>().sprite = _v2;
    }
    
}
