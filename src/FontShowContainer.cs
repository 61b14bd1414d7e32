/*
 * Groups floating numbers for one target, stacking up to m_MaxCount of them vertically, and
 * destroys itself m_LifeTime seconds after it starts updating. Callers use CheckCanAdd to decide
 * whether a new number can join an existing container before calling build.
 */
using UnityEngine;
using System.Collections.Generic;

public class FontShowContainer : MonoBehaviour
{
    //生成的上浮数字
    public GameObject m_PrefabText;
    //最大上浮数字
    public int m_MaxCount = 3;
    public float height = 100.0f;
    //对应的请求者
    public GameObject m_Target;
    //缓存的数字对象
    public List<FontShow> fontObjs = new List<FontShow>();
    //时间
    public float m_LifeTime = 0.5f;

    // Update is called once per frame
    void Update()
    {

        // The lifetime runs from the first frame, not from the last add, so adding more numbers
        // does not extend it.
        if ((m_LifeTime -= Time.deltaTime) <= 0)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 检测一个对象是否可以放入其中
    /// </summary>
    public bool CheckCanAdd(GameObject target)
    {
        if (m_Target != target)
            return false;
        if (m_LifeTime <= 0)
            return false;
        if (fontObjs.Count >= m_MaxCount)
            return false;
        return true;
    }

    /// <summary>
    /// 添加一个显示内容
    /// </summary>
    /// <param name="number"></param>
    public void build(int number, GameObject target, FONT_COLOR_ENUM color)
    {
        m_Target = target;

        GameObject obj = NGUITools.AddChild(transform.gameObject, m_PrefabText);
        FontShow temp = obj.GetComponent<FontShow>();
        temp.Show(number,color);

        //移动位置
        Vector3 pos = obj.transform.localPosition +
                      new Vector3(0, height * fontObjs.Count, 0);
        obj.transform.localPosition = pos;
        fontObjs.Add(temp);
    }
}
