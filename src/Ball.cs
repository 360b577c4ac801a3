/*
 * Drives one ball in the scene: it reads the chosen ball type from PlayerPrefs "IDBall", shows the
 * matching sprite and effect from GameManager's lists, and reacts to trigger contacts with other
 * balls, traps, switches and teleports. Awake sets the type and whether this is a hint ball. Start
 * then creates the effect children that every later effect call indexes into. OnEnable and
 * OnDisable keep the ball subscribed to SpawnBalls.OnNextBall. A shielded ball survives a hit by
 * returning to its start point and handing control back to SpawnBalls. Any other hit ends in Dead
 * or Eff_Dead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Ball : MonoBehaviour {
    /// <summary>
    /// A shielded ball takes the Shield branch on a ball or trap contact instead of dying.
    /// NextBall_Actived and Win clear the flag. isHint comes from the parent's name in Awake.
    /// </summary>
    public bool isShield, isHint;
    /// <summary>
    /// Start fills this list with one copy of each GameManager.lstEffectBalls entry, in the same
    /// order. Indices 0–6 follow the ball types, 7 is the shadow effect, 8 is the hint effect and 9
    /// is shown after a successful shadow, so the prefab list must reach index 9.
    /// </summary>
    public List<GameObject> lstEffectBall = new List<GameObject>();
    public Properties_Ball proBall;
    /// <summary>
    /// Set just before Dead or Eff_Dead runs, because both read it to push away from and to
    /// deactivate the other object.
    /// </summary>
    private Collider2D _other;
    /// <summary>
    /// Captured in Start; Shield moves the ball back here.
    /// </summary>
    public Vector3 startPos;
    [HideInInspector] public SpriteRenderer img;
    [HideInInspector] public Sprite oldSprite;
    void Awake() {
        //CHECK IS SPAWN HINT
        if (transform.parent.name.Contains(("Hint"))) {
            isHint = true;
        }
        else {
            isHint = false;
        }

        oldSprite = GetComponent<SpriteRenderer>().sprite;

        // Runs before Start so proBall is already set when SetImageBall picks the sprite.
        SetIDBall();
        lstEffectBall.Clear();

        //SET SIZE BALLS
        transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        // The radius is in local units and is scaled by the 1.5 scale above, giving a world radius
        // of 0.3 when the parents are unscaled.
        if (GetComponent<CircleCollider2D>() != null) {
            GetComponent<CircleCollider2D>().radius = 0.2f;
        }
    }

    private void Start() {
        //INIT EFFECTS
        for (int i = 0; i < GameManager.instance.lstEffectBalls.Count; i++) {
            // Each effect sits at the ball's centre and starts hidden. Eff_Move turns on the right
            // one.
            var effect = Instantiate(GameManager.instance.lstEffectBalls[i]);
            effect.transform.parent = transform;
            effect.transform.localPosition = new Vector3(0, 0, 0);
            effect.SetActive(false);
            lstEffectBall.Add(effect);
        }

        startPos = transform.localPosition;
        // Shield balls keep their current sprite here. SetImageBall runs for them later, from
        // Shield, NextBall_Actived or Win.
        if (!isShield) {
            SetImageBall();
        }
    }

    #region TRIGGERS

    /// <summary>
    /// Maps stored values 0–6 to Properties_Ball. A missing key reads as 0, which gives Normal. Any
    /// other value leaves proBall as it was.
    /// </summary>
    public void SetIDBall() {
        if (PlayerPrefs.GetInt("IDBall") == 0) {
            proBall = Properties_Ball.Normal;
        }
        else if (PlayerPrefs.GetInt("IDBall") == 1) {
            proBall = Properties_Ball.Fire;
        }
        else if (PlayerPrefs.GetInt("IDBall") == 2) {
            proBall = Properties_Ball.Ice;
        }
        else if (PlayerPrefs.GetInt("IDBall") == 3) {
            proBall = Properties_Ball.Thunder;
        }
        else if (PlayerPrefs.GetInt("IDBall") == 4) {
            proBall = Properties_Ball.Dark;
        }
        else if (PlayerPrefs.GetInt("IDBall") == 5) {
            proBall = Properties_Ball.Light;
        }
        else if (PlayerPrefs.GetInt("IDBall") == 6) {
            proBall = Properties_Ball.Plant;
        }
    }

    /// <summary>
    /// Dispatches on whether the other collider carries a Ball. Ball contacts only count when
    /// tagged "ball". If both balls are unshielded, this one dies. If only this one is shielded, it
    /// resets through Shield. If both are shielded, nothing happens. If only the other is shielded,
    /// this ball does nothing and the other ball's own handler takes the Shield branch.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.GetComponent<Ball>() != null) {
            //------BALL------
            if (other.tag == "ball") {
                _other = other;
                if (!other.GetComponent<Ball>().isShield && !isShield) {
                    // In the tutorial (key "Tutorial" equal to 1), death goes through
                    // TutorialManager and Eff_Dead, skipping SpawnBalls.Die and the push in Dead.
                    if (PlayerPrefs.GetInt("Tutorial") == 1) {
                        TutorialManager.instance.DeadInTutorial();
                        Eff_Dead();
                    }
                    else {
                        Dead();
                    }
                }
                else if (!other.GetComponent<Ball>().isShield && isShield) {
                    Shield();
                }
            }
            //------BALL------
        }
        else {
            //------TRAP & TRIGGER------

            if (other.tag == "trap" && !isShield) {
                _other = other;
                Dead();
            }
            else if (other.tag == "trap" && isShield) {
                Shield();
            }
            else if (other.tag == "istriger") {
                // Starts the trap's rotation and disables this trigger's BoxCollider2D, so it
                // fires only once.
                other.GetComponent<TrapRotate>().enabled = true;
                other.GetComponent<BoxCollider2D>().enabled = false;
            }

            //------TRAP & TRIGGER------

            //------SWITCH------
            else if (other.tag == "switch") {
                // Hides the switch's sprite and collider and shows its first two children, so the
                // switch needs at least two children.
                other.GetComponent<SpriteRenderer>().enabled = false;
                other.GetComponent<Collider2D>().enabled = false;
                other.transform.GetChild(0).gameObject.SetActive(true);
                other.transform.GetChild(1).gameObject.SetActive(true);
            }

            //------SWITCH------

            //------BLACKHOLE------
            else if (other.tag == "teleport") {
                // Entrances named "1" and "2" share a parent. "1" moves the SplineWalker onto the
                // curve at sibling child 3 and disables the collider at child 1. "2" uses the
                // curve at child 2 and disables child 0. Other names do nothing.
                if (other.name == "1") {
                    GetComponent<SplineWalker>().spline = other.transform.parent.GetChild(3).GetComponent<BezierCurve>();
                    other.transform.parent.GetChild(1).GetComponent<Collider2D>().enabled = false;
                }
                else if (other.name == "2") {
                    GetComponent<SplineWalker>().spline = other.transform.parent.GetChild(2).GetComponent<BezierCurve>();
                    other.transform.parent.GetChild(0).GetComponent<Collider2D>().enabled = false;
                }
            }//------BLACKHOLE------

        //------TELEPORT------
            else if (other.name == "activeTeleport") {
                // Turns the parent's collider back on. This is reached only for colliders with
                // none of the tags handled above.
                other.transform.parent.GetComponent<Collider2D>().enabled = true;
            }
        }//------TELEPORT------
    }

    #endregion

    #region EFFECTS & POINTS

    /// <summary>
    /// Tells SpawnBalls of the death, then pushes away from _other when both bodies have a
    /// Rigidbody2D. For example, this ball at (1,0) and the other at (0,0) gives v = (1,0) and a
    /// force of (150,0).
    /// </summary>
    private void Dead() {
        SpawnBalls.instance.Die();
        Vector3 v = transform.position - _other.transform.position;
        if (_other.GetComponent<Rigidbody2D>() && GetComponent<Rigidbody2D>()) {
            v.Normalize();
            GetComponent<Rigidbody2D>().AddForce(v * 150);
        }

        Eff_Dead();
    }

    public void SetImageBall() {
        img = GetComponent<SpriteRenderer>();
        // The lstSpriteBall index follows the same 0–6 order as IDBall in SetIDBall, so the list
        // needs seven sprites in that order.
        if (proBall == Properties_Ball.Normal) {
            img.sprite = GameManager.instance.lstSpriteBall[0];
        }
        else if (proBall == Properties_Ball.Fire) {
            img.sprite = GameManager.instance.lstSpriteBall[1];
        }
        else if (proBall == Properties_Ball.Ice) {
            img.sprite = GameManager.instance.lstSpriteBall[2];
        }
        else if (proBall == Properties_Ball.Thunder) {
            img.sprite = GameManager.instance.lstSpriteBall[3];
        }
        else if (proBall == Properties_Ball.Dark) {
            img.sprite = GameManager.instance.lstSpriteBall[4];
        }
        else if (proBall == Properties_Ball.Light) {
            img.sprite = GameManager.instance.lstSpriteBall[5];
        }
        else if (proBall == Properties_Ball.Plant) {
            img.sprite = GameManager.instance.lstSpriteBall[6];
        }
    }

    private void Shield() {
        // Undoes the shielded ball's run: the shadow-death effect plays at its old position, the
        // ball returns to startPos, and spline progress goes back to 0 so the walker restarts from
        // the curve's beginning.
        GameManager.instance.Eff_ShadowBallDie(transform.localPosition);

        SpawnBalls.instance.TurnOffGroupItems(true);
        transform.localPosition = startPos;
        GetComponent<SplineWalker>().progress = 0;
        
        //CHECK HAVE BEFORE BALL      <----------NOT CURRENT BALL---------->
        if (gameObject != SpawnBalls.instance.lstBall.Last()) {
            SpawnBalls.instance.numArrow--;
        }//CHECK HAVE BEFORE BALL      <----------NOT CURRENT BALL---------->

        //CHECK CURRENT BALL     <----------IS CURRENT BALL---------->
        if (gameObject == SpawnBalls.instance.lstBall.First()) {
            // The first ball reopens spawn point 0. Any other ball reopens the point at numArrow
            // as adjusted just above.
            SpawnBalls.instance.ActivePointSpawn(0);
        }
        else {
            SpawnBalls.instance.ActivePointSpawn(SpawnBalls.instance.numArrow);
        }
        //CHECK CURRENT BALL  <----------IS CURRENT BALL----------> 

        SpawnBalls.instance.ResetShadowBall();
        // Steps the spawner's index back by one and shows the spawn button again.
        SpawnBalls.instance.index--;
        GameManager.instance.btnSpawnBalls.SetActive(true);

        SetImageBall();

        // Restores effect 7 to the child state Eff_Move expects (child 0 on, child 1 off), the
        // same end state WaitRealEffect leaves, then hides the effect and the ball.
        lstEffectBall[7].transform.GetChild(0).gameObject.SetActive(true);
        lstEffectBall[7].transform.GetChild(1).gameObject.SetActive(false);
        lstEffectBall[7].gameObject.SetActive(false);
        gameObject.SetActive(false);
        
        // The arrow point and map colour are refreshed after the ball is hidden. The colour is
        // reset before it is set again.
        SpawnBalls.instance.CheckArrowShadowBall().GetComponent<PointSpawn>().SetDefault();
        SpawnBalls.instance.ResetMapColor(false,false);
        SpawnBalls.instance.SetMapColor();
    }

    #endregion

    #region SHADOW

    /// <summary>
    /// Handler for SpawnBalls.OnNextBall, run on every enabled ball. It acts only when this ball is
    /// not last and the next ball is active. A shielded ball reports success, shows effect 9 and
    /// becomes normal. Any qualifying ball then plays the shadow-to-real transition.
    /// </summary>
    public void NextBall_Actived() {
        // nextIndex is clamped so the lookup stays in range. If this ball is not in lstBall, IndexOf
        // gives -1 and ball 0 is checked.
        var index = SpawnBalls.instance.lstBall.IndexOf(this.gameObject);
        var nextIndex = index < SpawnBalls.instance.lstBall.Count - 1 ? index + 1 : index;
        if (gameObject != SpawnBalls.instance.lstBall.Last()) {
            if (SpawnBalls.instance.lstBall[nextIndex].gameObject.activeSelf) {
                SetImageBall();
                if (isShield) {
                    SpawnBalls.instance.TimesSuccessShadow();
                    lstEffectBall[9].transform.gameObject.SetActive(true);
                }

                isShield = false;
                SetEff_ShadowBall();
            }
        }
    }

    void SetEff_ShadowBall() {
        // Effect 7 shows child 1 for half a second. WaitRealEffect then swaps the children back
        // and calls Eff_Move, which shows the type effect now that isShield is false.
        lstEffectBall[7].transform.GetChild(0).gameObject.SetActive(false);
        lstEffectBall[7].transform.GetChild(1).gameObject.SetActive(true);
        StartCoroutine(WaitRealEffect());
    }

    IEnumerator WaitRealEffect() {
        yield return new WaitForSeconds(0.5f);
        lstEffectBall[7].gameObject.SetActive(false);
        lstEffectBall[7].transform.GetChild(0).gameObject.SetActive(true);
        lstEffectBall[7].transform.GetChild(1).gameObject.SetActive(false);
        Eff_Move();
    }

    #endregion

    #region SET ANIMATION

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps one subscription per enable, so balls
    /// hidden by Shield or Eff_Dead get no further events.
    /// </summary>
    void OnEnable() {
        SpawnBalls.OnNextBall += NextBall_Actived;
        StartCoroutine(SetEff_Begin());
    }

    void OnDisable() {
        SpawnBalls.OnNextBall -= NextBall_Actived;
    }

    IEnumerator SetEff_Begin() {
        // The short wait moves Eff_Move past this frame, after Start has filled lstEffectBall.
        yield return new WaitForSeconds(0.01f);
        Eff_Move();
    }

    public void Eff_Won() {
        // Hides every effect, then shows only the type's effect together with its child at index
        // 1.
        lstEffectBall.ForEach(s => s.SetActive(false));
        if (proBall == Properties_Ball.Normal) {
            if (lstEffectBall[0].transform.GetChild(1) != null) {
                lstEffectBall[0].gameObject.SetActive(true);
                lstEffectBall[0].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else if (proBall == Properties_Ball.Fire) {
            if (lstEffectBall[1].transform.GetChild(1) != null) {
                lstEffectBall[1].gameObject.SetActive(true);
                lstEffectBall[1].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else if (proBall == Properties_Ball.Ice) {
            if (lstEffectBall[2].transform.GetChild(1) != null) {
                lstEffectBall[2].gameObject.SetActive(true);
                lstEffectBall[2].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else if (proBall == Properties_Ball.Thunder) {
            if (lstEffectBall[3].transform.GetChild(1) != null) {
                lstEffectBall[3].gameObject.SetActive(true);
                lstEffectBall[3].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else if (proBall == Properties_Ball.Dark) {
            if (lstEffectBall[4].transform.GetChild(1) != null) {
                lstEffectBall[4].gameObject.SetActive(true);
                lstEffectBall[4].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else if (proBall == Properties_Ball.Light) {
            if (lstEffectBall[5].transform.GetChild(1) != null) {
                lstEffectBall[5].gameObject.SetActive(true);
                lstEffectBall[5].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else if (proBall == Properties_Ball.Plant) {
            if (lstEffectBall[6].transform.GetChild(1) != null) {
                lstEffectBall[6].gameObject.SetActive(true);
                lstEffectBall[6].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    //Set hiệu ứng nền của ball khi NÓ CHUYỂN ĐỘNG
    public void Eff_Move() {
        // A hint ball always shows effect 8, whatever its shield or type. Otherwise a shielded
        // ball shows effect 7 and an unshielded one shows the effect at its type index. An
        // unmapped type shows nothing.
        lstEffectBall.ForEach(s => s.SetActive(false));
        if (isHint) {
            lstEffectBall[8].SetActive(true);
            return;
        }
        if (!isShield) {
            if (proBall == Properties_Ball.Normal) {
                lstEffectBall[0].SetActive(true);
            }
            else if (proBall == Properties_Ball.Fire) {
                lstEffectBall[1].SetActive(true);
            }
            else if (proBall == Properties_Ball.Ice) {
                lstEffectBall[2].SetActive(true);
            }
            else if (proBall == Properties_Ball.Thunder) {
                lstEffectBall[3].SetActive(true);
            }
            else if (proBall == Properties_Ball.Dark) {
                lstEffectBall[4].SetActive(true);
            }
            else if (proBall == Properties_Ball.Light) {
                lstEffectBall[5].SetActive(true);
            }
            else if (proBall == Properties_Ball.Plant) {
                lstEffectBall[6].SetActive(true);
            }
        }
        else {
            //Set effect for shadow ball
            lstEffectBall[7].SetActive(true);
        }
    }

    private void Eff_Dead() {
        // Plays the lose effect at this ball's world position, then hides both this ball and
        // _other, so _other must be set first.
        GameManager.instance.Eff_Lose(transform.position);
        gameObject.SetActive(false);
        _other.gameObject.SetActive(false);
        SoundsManager.instance.Sounds("BallBreak");
    }

    #endregion

    #region OTHER

    public void Win() {
        // With the shield cleared, later Eff_Move calls show the type effect instead of effect 7.
        isShield = false;
        Eff_Won();
        SetImageBall();
    }

    #endregion
}
