// Stand-in for iTween: ValueTo and PunchScale add an iTween component to the target that steps the tween in
// its Update (unscaled time with "ignoretimescale"), sends "onupdate" with the value each frame and
// "oncomplete" at the end by SendMessage to the target, then removes itself. Keys are case-insensitive.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable m_Args;
    bool m_bPunch;
    bool m_bDone;
    float m_Elapsed;
    Vector3 m_OriginalScale;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    // Tweens a float from "from" to "to" over "time" seconds, eased by "easetype" (easeInQuad, else linear).
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    // Shakes the scale by "amount" over "time" seconds and ends at the original scale; a new punch replaces
    // a running one on the same target.
    public static void PunchScale(GameObject target, Hashtable args)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.m_bPunch && !running.m_bDone)
            {
                target.transform.localScale = running.m_OriginalScale;
                running.Finish();
            }
        }
        Launch(target, args, true);
    }

    static void Launch(GameObject target, Hashtable args, bool bPunch)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_Args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        tween.m_bPunch = bPunch;
        tween.m_OriginalScale = target.transform.localScale;
    }

    float GetFloat(string key, float defaultValue)
    {
        return m_Args.ContainsKey(key) ? Convert.ToSingle(m_Args[key]) : defaultValue;
    }

    void Finish()
    {
        m_bDone = true;
        Destroy(this);
    }

    void Update()
    {
        if (m_bDone)
            return;

        m_Elapsed += (m_Args.ContainsKey("ignoretimescale") && (bool)m_Args["ignoretimescale"]) ? Time.unscaledDeltaTime : Time.deltaTime;
        float duration = GetFloat("time", 1.0f);
        float percent = duration > 0.0f ? Mathf.Clamp01(m_Elapsed / duration) : 1.0f;

        if (m_bPunch)
        {
            float shake = percent < 1.0f ? Mathf.Sin(percent * Mathf.PI * 4.0f) * (1.0f - percent) : 0.0f;
            transform.localScale = m_OriginalScale + (Vector3)m_Args["amount"] * shake;
        }
        else
        {
            if (string.Equals(m_Args["easetype"] as string, "easeInQuad", StringComparison.OrdinalIgnoreCase))
                percent *= percent;
            float from = GetFloat("from", 0.0f);
            float value = from + (GetFloat("to", 0.0f) - from) * percent;
            if (m_Args.ContainsKey("onupdate"))
                gameObject.SendMessage((string)m_Args["onupdate"], value);
        }

        if (m_Elapsed >= duration)
        {
            Finish();
            if (m_Args.ContainsKey("oncomplete"))
                gameObject.SendMessage((string)m_Args["oncomplete"]);
        }
    }
}
