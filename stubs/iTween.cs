// Stand-in for the iTween add-on, written for this project: MoveTo moves an object to a point over
// a time, frame by frame, at an even pace.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float duration, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.duration = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float done = elapsed >= duration ? 1 : elapsed / duration;
        transform.position = from + (to - from) * done;
        if (done >= 1) Destroy(this);
    }
}
