// Stand-in for the NGUI UI plug-in: adding children, widgets and sprites that hold their values, and
// tweens that move their value over time and call back when they finish. Nothing is drawn.
using System;
using UnityEngine;

public static class NGUITools
{
    /// <summary>A new instance of the prefab under the parent, at its origin with unit scale.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localEulerAngles = Vector3.zero;
        t.localScale = Vector3.one;
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}

public class UIWidget : MonoBehaviour
{
    public int depth;
    public float alpha = 1f;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UICamera : MonoBehaviour
{
    /// <summary>Whether the pointer is over a UI element; a start or a test sets it.</summary>
    public static bool isOverUI;
}

/// <summary>Moves a value from its start to its end over duration, after delay, shaped by animationCurve.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public AnimationCurve animationCurve;
    float elapsed;
    Action onFinished;

    public void SetOnFinished(Action callback)
    {
        onFinished = callback;
    }

    public void PlayForward()
    {
        enabled = true;
    }

    public void ResetToBeginning()
    {
        elapsed = 0;
        Sample(0);
    }

    public static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (!tween) tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.delay = delay;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float factor = duration > 0 ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
        Sample(animationCurve != null ? animationCurve.Evaluate(factor) : factor);
        if (factor < 1f) return;
        enabled = false;
        if (onFinished != null) onFinished();
    }

    protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    public float value;

    protected override void Sample(float factor)
    {
        value = from * (1f - factor) + to * factor;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget) widget.alpha = value;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float factor)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}
