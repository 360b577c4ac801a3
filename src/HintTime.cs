using UnityEngine;

/// <summary>
/// On each hint ball. The first hint ball is started by SpawnBalls; every other one leaves delay
/// seconds after the first left. When the last one has finished its path, end is set and
/// SpawnBalls.SetLoopHint starts the show again.
/// </summary>
public class HintTime : MonoBehaviour
{
    public static bool end;
    public float delay;
    Vector3 startPos;
    SplineWalker walker;
    float time;

    void Awake()
    {
        startPos = transform.localPosition;
        walker = GetComponent<SplineWalker>();
    }

    void Update()
    {
        SplineWalker first = SpawnBalls.instance.lstHintBalls[0].GetComponent<SplineWalker>();
        // Time since the first ball left; it starts again each time the show does.
        time = first.enabled ? time + Time.deltaTime : 0;
        if (!walker.enabled && first.enabled && time >= delay)
        {
            GetComponent<Ball>().lstEffectBall[8].SetActive(true);
            transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            walker.enabled = true;
        }
        if (!end && walker.enabled && walker.progress >= 1f && gameObject == SpawnBalls.instance.lstHintBalls[SpawnBalls.instance.lstHintBalls.Count - 1])
        {
            end = true;
            SpawnBalls.instance.SetLoopHint();
        }
    }

    public void ResetPosition()
    {
        transform.localPosition = startPos;
    }
}
