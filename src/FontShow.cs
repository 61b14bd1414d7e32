/*
 * Builds one floating number from pooled digit sprites and plays one of several NGUI tween
 * sequences on it: combo, miss, normal rise or critical burst. Show lays out the digits and
 * records the first digit's position, which BuildCombo and BuildCritical read, so Show runs first.
 * The sequences end by calling DestorySelf from a tween callback, which returns children to the UI
 * font pool and removes the tween components so the pooled object can be reused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FontShow : MonoBehaviour
{
    public float width;
    public AnimationCurve curve;

    //子对象列表
    List<GameObject> labels = new List<GameObject>();
    //首字母宽
    Vector3 firstP = Vector3.zero;
    Rigidbody rigid;

    /// <summary>
    /// The number must be non-negative: a '-' character would reach int.Parse and throw
    /// FormatException.
    /// </summary>
    public void Show(int number, FONT_COLOR_ENUM fontColor)
    {
        transform.localScale = Vector3.one;
        firstP = Vector3.zero;
        char[] chars = number.ToString().ToCharArray();

        for (int i = 0; i < chars.Length; i++)
        {
            GameObject temp = UIManager.uiFontPool.Spawn("HurtSprite").gameObject;
            labels.Add(temp);
            temp.transform.parent = transform;
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = new Vector3(1, 1, 1);
            UISprite tempSprite = temp.GetComponent<UISprite>();
            tempSprite.spriteName = GetTextName(int.Parse(chars[i].ToString()), fontColor);
            tempSprite.alpha = 1.0f;
            // Each digit fades from 1 to 0 over 1.2 seconds on its own, apart from the sequence
            // played on the parent.
            TweenAlpha ta = UITweener.Begin<TweenAlpha>(temp, 1.2f, 0f);
            ta.from = 1;
            ta.to = 0;
            // Digit i sits i * width to the right of the first, e.g. 123 with width 30 gives x =
            // 0, 30, 60.
            if (i == 0)
                firstP = tempSprite.transform.localPosition;
            else
                tempSprite.transform.localPosition = firstP + new Vector3(i * width, 0, 0);
        }
    }

    /// <summary>
    /// 取得显示内容的texturName
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public string GetTextName(int num,FONT_COLOR_ENUM fontColor)
    {
        // The color selects the sprite prefix, e.g. red and 7 give "com_7"; colors not listed fall
        // back to the "nor_" set.
        if (fontColor == FONT_COLOR_ENUM.font_color_orange)
        {
            return string.Format("3hit_{0}", num);
        }
        else if(fontColor == FONT_COLOR_ENUM.font_color_red)
        {
            return string.Format("com_{0}",  num);
        }
        else if (fontColor == FONT_COLOR_ENUM.font_color_darkred)
        {
            return string.Format("cri_{0}", num);
        }
        else if (fontColor == FONT_COLOR_ENUM.font_color_gray)
        {
            return string.Format("nor_{0}", num);
        }
        else if (fontColor == FONT_COLOR_ENUM.font_color_purple)
        {
            return string.Format("ski_{0}", num);
        }
        return string.Format("nor_{0}", num);
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void DestorySelf()
    {
        // GetComponentsInChildren includes this object's own transform, so it is despawned if
        // spawned and reparented under the pool along with its digit and decoration children.
        foreach (var i in GetComponentsInChildren<Transform>())
        {
            if(UIManager.uiFontPool.IsSpawned(i))
            {
                UIManager.uiFontPool.Despawn(i);
            }
            i.parent = UIManager.uiFontPool.transform;
        }
        // Removing the tweens lets BuildCombo and BuildCritical add fresh ones the next time the
        // pooled object is used.
        UITweener[] tweens = GetComponents<UITweener>();
        for (int i = tweens.Length - 1; i >= 0; i--)
        {
            Destroy(tweens[i]);
        }

        transform.parent = UIManager.uiFontPool.transform;
    }

    public void BuildCombo()
    {
        GameObject obj = UIManager.uiFontPool.Spawn("SpriteCombo").gameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        // The "SpriteCombo" sprite sits 210 left of and 8 above the first digit.
        obj.transform.localPosition += firstP + new Vector3(-210, 8, 0);
        obj.transform.localScale = Vector3.one;
        // First stage: the label jumps up-left, then slides 50 right while fading in over 0.3 s;
        // its finish callback starts a 0.3 s pause.
        transform.localPosition += new Vector3(-30, 100, 0);
        TweenPosition tp = gameObject.AddComponent<TweenPosition>();
        tp.from = transform.localPosition;
        tp.to = transform.localPosition + new Vector3(50, 0, 0);
        tp.SetOnFinished(ComboMoveMiddleCallBack);
        tp.duration = 0.3f;
        tp.PlayForward();

        TweenAlpha ta = gameObject.AddComponent<TweenAlpha>();
        ta.from = 0;
        ta.to = 1;
        ta.duration = 0.3f;
        ta.PlayForward();
    }

    void ComboMoveMiddleCallBack()
    {
        StartCoroutine(ComboWaitEnd(0.3f));
    }

    IEnumerator ComboWaitEnd(float time)
    {
        yield return new WaitForSeconds(time);
        TweenPosition tweenPos = gameObject.GetComponent<TweenPosition>();
        tweenPos.from = transform.localPosition;
        tweenPos.to = transform.localPosition + new Vector3(100, 0, 0);
        // SetOnFinished replaces the earlier callback, so this second run ends in DestorySelf
        // instead of pausing again.
        tweenPos.SetOnFinished(DestorySelf);
        tweenPos.duration = 0.5f;
        // Both tweens have already finished forward, so they are reset before replaying with the
        // new from and to values.
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();

        TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha>();
        tweenAlpha.from = 1;
        tweenAlpha.to = 0;
        tweenAlpha.duration = 0.5f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
    }

    public void BuildMiss()
    {
        // Rises 100 over 1 s and then returns to the pool; scale pops from 0 to 1 along curve, and
        // alpha waits 0.5 s then fades over the last 0.5 s so it ends with the movement.
        TweenPosition tp = UITweener.Begin<TweenPosition>(gameObject, 1, 0);
        tp.from = transform.localPosition;
        tp.to = transform.localPosition + new Vector3(0, 100, 0);
        tp.duration = 1.0f;
        tp.PlayForward();
        tp.SetOnFinished(DestorySelf);

        TweenScale ts = UITweener.Begin<TweenScale>(gameObject, 1, 0);
        ts.from = Vector3.zero;
        ts.to = Vector3.one;
        ts.animationCurve = curve;

        TweenAlpha ta = UITweener.Begin<TweenAlpha>(gameObject, 0.5f, 0);
        ta.from = 1;
        ta.to = 0;
        ta.delay = 0.5f;
        ta.PlayForward();
    }

    public void BuildNormal()
    {
        // Rises 200 over 1.2 s, the same span as the digit fades set up in Show.
        TweenPosition tp = UITweener.Begin<TweenPosition>(gameObject, 1.2f, 0);
        tp.from = transform.localPosition;
        tp.to = transform.localPosition + Vector3.up * 200;
        tp.SetOnFinished(DestorySelf);
    }

    public void BuildCritical()
    {
        //右上角的!!
        GameObject obj = UIManager.uiFontPool.Spawn("CriticalFont").gameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        obj.transform.localPosition = firstP + new Vector3(-100, 0, 0);

        //最初设置为很小
        transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

        //放大
        TweenScale ts = gameObject.AddComponent<TweenScale>();
        // Grows from 0.2 to 2.0 in 0.3 s, then CriticalCallBack fades it and lifts it 100 over 0.5
        // s, so a critical label lasts about 0.8 s.
        ts.from = new Vector3(0.2f, 0.2f, 0.2f);
        ts.to = new Vector3(2.0f, 2.0f, 2.0f);
        ts.duration = 0.3f;
        ts.SetOnFinished(CriticalCallBack);
        ts.PlayForward();
    }

    void CriticalCallBack()
    {
        //淡出
        TweenAlpha ta = gameObject.AddComponent<TweenAlpha>();
        ta.from = 1;
        ta.to = 0;
        ta.duration = 0.5f;
        // Only the fade triggers DestorySelf; the move has the same duration.
        ta.SetOnFinished(DestorySelf);
        ta.PlayForward();

        //上移
        TweenPosition tw = gameObject.AddComponent<TweenPosition>();
        tw.from = transform.localPosition;
        tw.to = transform.localPosition + new Vector3(0, 100, 0);
        tw.duration = 0.5f;
        tw.ResetToBeginning();
        tw.PlayForward();
    }

    void FixedUpdate()
    {
        if (rigid != null)
        {
            var velocity = rigid.velocity;
            // Caps falling speed at 1.5 units per second on each physics step; upward and slower
            // motion is left alone.
            if (velocity.y <= -1.5f)
            {
                velocity.y = -1.5f;
                rigid.velocity = velocity;
            }
        }
    }
}
