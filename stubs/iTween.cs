// Replacement for iTween, the tweening script: MoveTo, ScaleTo and Hash, written from the game's
// calls to them. A tween is a script on its target that moves or scales it frame by frame in game
// time, ends exactly on the target value, then sends the "oncomplete" message to the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInCubic
    }

    private bool scaling;
    private bool isLocal;
    private Vector3 from;
    private Vector3 to;
    private float duration;
    private float elapsed;
    private EaseType easeType;
    private string onComplete;

    /// <summary>Pairs of name and value into a table.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>Keys: "position", "islocal" (false), "time" (1 s), "easetype" (linear),
    /// "oncomplete".</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false, (Vector3)args["position"]);
    }

    /// <summary>Keys: "scale" (the local scale), "time" (1 s), "easetype" (linear),
    /// "oncomplete".</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true, (Vector3)args["scale"]);
    }

    /// <summary>A running tween of the same kind on the target stops and this one takes over
    /// from where it left the object.</summary>
    static void Launch(GameObject target, Hashtable args, bool scaling, Vector3 to)
    {
        foreach (Component component in target.components.ToArray()) {
            if (component is iTween running && running.scaling == scaling) {
                running.enabled = false;
                Destroy(running);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.scaling = scaling;
        tween.isLocal = args["islocal"] is bool local && local;
        tween.from = tween.Current;
        tween.to = to;
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        tween.onComplete = args["oncomplete"] as string;
    }

    private Vector3 Current {
        get { return scaling ? transform.localScale : isLocal ? transform.localPosition : transform.position; }
        set {
            if (scaling) transform.localScale = value;
            else if (isLocal) transform.localPosition = value;
            else transform.position = value;
        }
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < duration) {
            float t = elapsed / duration;
            float eased = easeType == EaseType.easeInCubic ? t * t * t : t;
            Current = from + (to - from) * eased;
            return;
        }
        Current = to;
        enabled = false;
        Destroy(this);
        if (onComplete != null) gameObject.SendMessage(onComplete);
    }
}
