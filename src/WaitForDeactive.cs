/*
 * Delays show and hide actions by delay seconds: Deactive hides this object, Active shows
 * targetObject, and DeactiveMission hides targetObject only if it is active in the hierarchy when
 * called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitForDeactive : MonoBehaviour
{
    public float delay;
    public GameObject targetObject;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Deactive()
    {
        // The coroutines run on this component, so deactivating this object cancels any pending
        // change.
        StartCoroutine(Wait());
    }
    public void DeactiveMission()
    {
        if (targetObject.activeInHierarchy)
        {
            StartCoroutine(Mission());
        }
    }
    public void Active()
    {
        StartCoroutine(Wait_Active());
    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
    }
    IEnumerator Wait_Active()
    {
        yield return new WaitForSeconds(delay);
        targetObject.SetActive(true);
    }
    IEnumerator Mission()
    {
        yield return new WaitForSeconds(delay);
        targetObject.gameObject.SetActive(false);
    }
}
