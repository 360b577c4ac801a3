/*
 * Moves this object along spline, one pass every duration seconds, by advancing progress each
 * frame; on scene build index 1 the forward motion halts while GameManager.instance.isPause is
 * set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplineWalker : MonoBehaviour
{
    public BezierCurve spline;

    public float duration;

    public float progress;

    public SplineWalkerMode mode;
    bool goingForward = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (goingForward)
        {
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                if (!GameManager.instance.isPause)
                {
                    progress += Time.deltaTime / duration;
                }
            }
            else
            {
                progress += Time.deltaTime / duration;
            }
            
            // Once clamps at 1, Loop wraps to the start, and any other mode bounces: progress 1.1
            // becomes 0.9 and the walker heads back, reflecting again at 0.
            if (progress > 1f)
            {
                if (mode == SplineWalkerMode.Once)
                {
                    progress = 1f;
                }
                else if (mode == SplineWalkerMode.Loop)
                {
                    progress -= 1f;
                }
                else
                {
                    progress = 2f - progress;
                    goingForward = false;
                }
            }
        }
        else
        {
            // The return leg does not check isPause.
            progress -= Time.deltaTime / duration;
            if (progress < 0f)
            {
                progress = -progress;
                goingForward = true;
            }
        }

        Vector3 position = spline.GetPointAt(progress);
        transform.localPosition = position;
    }
}
