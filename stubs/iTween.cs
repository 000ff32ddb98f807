// Replacement for the iTween plug-in: each tween is an iTween component that runs on its object's
// transform in the player loop, on game time, and is linear whatever the ease type.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    public enum EaseType { easeInBack, easeOutBack }
    public enum LoopType { loop }

    Vector3 start;
    Vector3 change;
    float time;
    float elapsed;
    bool rotate;
    bool loop;
    bool shake;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>
    /// Ends on the given position after the given time.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Add(target, false, (Vector3)args["position"] - target.transform.position, (float)args["time"]);
    }

    /// <summary>
    /// Turns by "z" degrees at "speed" degrees a second, again and again while "loopType" is given.
    /// </summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        float z = Convert.ToSingle(args["z"]);
        Add(target, true, new Vector3(0, 0, z), z / Convert.ToSingle(args["speed"])).loop = args.ContainsKey("loopType");
    }

    public static void RotateAdd(GameObject target, Vector3 amount, float time)
    {
        Add(target, true, amount, time);
    }

    /// <summary>
    /// Shakes by up to amount for the given time, then leaves the object where it was.
    /// </summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Add(target, false, amount, time).shake = true;
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            Destroy(tween);
        }
    }

    static iTween Add(GameObject target, bool rotate, Vector3 change, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.rotate = rotate;
        tween.change = change;
        tween.time = time;
        tween.start = rotate ? target.transform.eulerAngles : target.transform.position;
        return tween;
    }

    void Update()
    {
        elapsed += Engine.step;
        float part = Math.Min(elapsed / time, 1);
        Vector3 value = start + change * (shake ? (part < 1 ? UnityEngine.Random.Range(-1f, 1f) : 0) : part);
        if (rotate)
        {
            transform.eulerAngles = value;
        }
        else
        {
            transform.position = value;
        }

        if (part < 1)
        {
            return;
        }
        if (loop)
        {
            start = value;
            elapsed = 0;
        }
        else
        {
            Destroy(this);
        }
    }
}
