using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Popup panel that fades, scales and rotates in on every enable and reverses that on Close, then
/// deactivates itself.
/// </summary>
public class Panel : MonoBehaviour {
	
	public bool pauseOnEnable;
	public float closeDelay;
	public Transform parent;
	
	CanvasGroup cg;
	bool closing;
	List<UIAppear> uIAppears;

	#region MONOBEHAVIOURS 
	void Awake (){
		cg = GetComponent <CanvasGroup> ();
		if (cg == null)
			cg = gameObject.AddComponent <CanvasGroup> ();

		// Collected once in Awake, so UIAppear children added later are not closed by Close.
		uIAppears = transform.GetComponentsInAllChildren <UIAppear> (); // find all UIAppear scripts in children and allChildrenInChild (if you have a parent GameObject to group some children; you can try this method)
	}

	void OnEnable (){ // every time you enable the panel (active/disable it), the open animation is perfomed (so configure it)
        // Reset to the closed pose before tweening so reopening always starts from the same state.
        cg.alpha = 0;
		parent.localScale = new Vector2 (1.15f, 1.15f);
		parent.eulerAngles = new Vector3 (0, 0, 10);
		if (pauseOnEnable)
			Time.timeScale = 0;
		
		// SetUpdate(true) makes the tweens run on unscaled time, so they still play while
		// Time.timeScale is 0.
		cg.DOFade (1, .25f).SetEase (Ease.Linear).SetUpdate(true); // this is so cool, you can call most DOTween methods directly on the sender (in this case the CanvasGroup)
		parent.DOScale (Vector3.one, .25f).SetEase (Ease.OutBack).SetUpdate(true);
		parent.DORotate (Vector3.zero, .25f).SetEase (Ease.OutBack).SetUpdate(true);
	}
	#endregion
	
	#region FUNCTIONS
	public void Close () { // call this method to close the panel
		
		// Guards against a second Close while the close tweens are running; the flag is cleared
		// only in close().
		if (closing)
			return;
		closing = true;
			
		parent.DORotate (new Vector3 (0, 0, 5), .25f).SetEase (Ease.InBack).SetUpdate(true).SetDelay(closeDelay);
		// Both the fade and the scale call close() on completion, so it runs twice; it must stay
		// safe to repeat.
		cg.DOFade (0, .25f).SetEase (Ease.Linear).SetUpdate(true).SetDelay(closeDelay).OnComplete(()=>close());
		parent.DOScale (new Vector3 (1.15f, 1.15f), .25f).SetEase (Ease.InBack).SetUpdate(true).SetDelay(closeDelay)
            .OnComplete(()=>close());
		
		if (uIAppears != null){ // close all your active elements (here you can call close methods instead of UIAppear scripts to add specific animations)
			for (int i = 0; i < uIAppears.Count; i++){
				if (uIAppears[i].gameObject.activeInHierarchy){
					uIAppears[i].Close ();
				}
			}
		}
		
		// Restores normal game speed and a 1/60 s physics step when this panel is set to pause.
		if (pauseOnEnable) {
			Time.timeScale = 1;
            Time.fixedDeltaTime = 0.01666667f;
        }
	}
	
	
    void close()
    {
        closing = false;
        gameObject.SetActive(false);
    }
	#endregion
}
