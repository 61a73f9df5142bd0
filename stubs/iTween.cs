// A small replacement for iTween, written from the game's calls: Hash, and ValueTo moving a float
// from "from" to "to" over "time" seconds of scaled time, sending "onupdate" with each value every
// frame and "oncomplete" once at the end to the target. The tween ends with its target.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().args = args;
    }

    void Update()
    {
        float from = (float)args["from"], to = (float)args["to"], time = (float)args["time"];
        elapsed += Time.deltaTime;
        float t = time <= 0 ? 1 : Mathf.Clamp(elapsed / time, 0, 1);
        if (args["onupdate"] is string onupdate) gameObject.SendMessage(onupdate, from + (to - from) * t);
        if (t < 1) return;
        Destroy(this);
        if (args["oncomplete"] is string oncomplete) gameObject.SendMessage(oncomplete);
    }
}
