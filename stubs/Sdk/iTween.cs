// Stand-in for the iTween animation library: ScaleTo adds a tween component that scales its
// object linearly over the given time (scaled game time), then removes itself; Stop ends it.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float time, elapsed;
    bool done;

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        var tween = target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = scale;
        tween.time = time;
    }

    public static void Stop(GameObject target)
    {
        foreach (var tween in target.GetComponents<iTween>()) tween.Finish();
    }

    void Update()
    {
        if (done) return;
        elapsed += Time.deltaTime;
        float t = time > 0 ? elapsed / time : 1f;
        transform.localScale = Vector3.Lerp(from, to, t);
        if (t >= 1f) Finish();
    }

    void Finish()
    {
        done = true;
        Destroy(this);
    }
}
