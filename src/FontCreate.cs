/*
 * Spawns pooled floating damage numbers and a combo counter for player hits, and maps world
 * positions onto the UI camera's plane for labels such as Miss. Awake publishes the instance
 * through Instance and caches the UI camera. ShowNumber counts consecutive player damage, keeping
 * ComboMax for the run and passing it to MainGameUIManager. Update lets the combo lapse once
 * m_ComboTime seconds pass without player damage, and Build clears the counters at the start of
 * each run.
 */
using UnityEngine;
using System.Collections.Generic;

public class FontCreate : MonoBehaviour
{
    private static FontCreate _instance;
    public static FontCreate Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Seconds a combo survives without another player hit; each counted hit resets m_ComboTempTime
    /// to this value.
    /// </summary>
    public float m_ComboTime = 1.5f;

    private FontShow fontShowCombo;
    public int m_ComboNumber;
    public float m_ComboTempTime;

    [SerializeField]
    private GameObject m_ComboSprite;
    [SerializeField]
    private GameObject prefabTextNormal;
    [SerializeField]
    private GameObject prefabText3Hit;
    [SerializeField]
    private GameObject prefabTextSkill;
    [SerializeField]
    private GameObject prefabMissLabel;

    public List<FontShowContainer> font3Hit = new List<FontShowContainer>();
    private Camera mainCamera;
    private Camera m_UICamera;

    private Camera m_MainCamera
    {
        get
        {
            // Unity's bool conversion treats a destroyed camera as false, so the camera is looked
            // up by name again after it is destroyed.
            if (!mainCamera)
            {
                mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
            }
            return mainCamera;
        }
    }

    public int ComboMax
    {
        get;
        private set;
    }

    private void Awake()
    {
        _instance = this;
        // Needs a "UI Root" object with a "2DCamera" child; if either is missing, the chain throws
        // here.
        m_UICamera = GameObject.Find("UI Root").transform.Find("2DCamera").GetComponent<Camera>();

    }

    /// <summary>
    /// 每一次开塔复位数字
    /// </summary>
    public void Build()
    {
        m_ComboTempTime = 0;
        m_ComboNumber = 0;
        ComboMax = 0;
    }

    /// <summary>
    /// 创建一个数字
    /// </summary>
    public void ShowNumber(int number, FONT_TYPE_ENUM fontType, GameObject target, float scale = 1.0f)
    {
        Transform fontTran = UIManager.playerSpawnPool.Spawn("DamageLabel");
        fontTran.gameObject.GetComponent<MeshText>().BuildDamageLabel(number, fontType, target, scale);

        // Only the three player damage types drive the combo; other types just show the label.
        if (fontType == FONT_TYPE_ENUM.font_type_playerNormalDamageNumber ||
            fontType == FONT_TYPE_ENUM.font_type_playerCriticalDamageNumber ||
            fontType == FONT_TYPE_ENUM.font_type_playerSkillDamageNumber)
        {
            m_ComboTempTime = m_ComboTime;
            m_ComboNumber++;
            if (m_ComboNumber > ComboMax)
                ComboMax = m_ComboNumber;
            MainGameUIManager.Instance.UpdateTatget3(ComboMax);
            // The previous combo label may already have returned itself to the pool after its
            // animation, so it is despawned only while still spawned.
            if (fontShowCombo != null && UIManager.uiFontPool.IsSpawned(fontShowCombo.transform))
            {
                fontShowCombo.DestorySelf();
                fontShowCombo = null;
            }
            Transform comboTran = UIManager.uiFontPool.Spawn("FontNormalShow");
            comboTran.parent = m_ComboSprite.transform;
            comboTran.localPosition = Vector3.zero;
            FONT_COLOR_ENUM color = FONT_COLOR_ENUM.font_color_red;
            fontShowCombo = comboTran.GetComponent<FontShow>();
            fontShowCombo.Show(m_ComboNumber, color);
            fontShowCombo.BuildCombo();

            // Depth rises with the count so each newer combo label draws above older ones, e.g.
            // combo 5 gets depth 25.
            comboTran.GetComponent<UIWidget>().depth = 20 + m_ComboNumber;
        }
    }

    /// <summary>
    /// 创建一个临时加成
    /// </summary>
    /// <param name="target"></param>
    public Transform ShowTemporaryBuff(string content, GameObject target)
    {
        Transform tempBuff = UIManager.playerSpawnPool.Spawn("TemporaryBuff");
        tempBuff.GetComponent<MeshText>().BuildTemporaryBuffLabel(content, target);
        return tempBuff;
    }

    /// <summary>
    /// 取得Miss的标签
    /// </summary>
    public void ShowMiss(GameObject target)
    {
        // Projects one unit above the target through the main camera's viewport into the UI
        // camera's world space; z is zeroed to keep the sprite on the UI plane.
        Vector3 screenPoint = WorldToScreenPoint(target.transform.position + Vector3.up);
        Vector3 pos = ScreenToWorldPoint(screenPoint);
        pos.z = 0;

        Transform tempTran = UIManager.uiFontPool.Spawn("MissSprite");
        FontShow temp = tempTran.gameObject.GetComponent<FontShow>();
        tempTran.position = pos;
        tempTran.localScale = Vector3.one;
        tempTran.gameObject.GetComponent<UISprite>().alpha = 1;
        temp.BuildMiss();
    }

    void Update()
    {
        // Reverse order keeps indices valid while removing; the null test also catches containers
        // destroyed since the last frame.
        for (int i = font3Hit.Count - 1; i >= 0; i--)
        {
            if (font3Hit[i] == null)
                font3Hit.RemoveAt(i);
        }

        // The timer keeps falling below zero, so the combo count is cleared every frame once it
        // lapses; ComboMax is kept.
        if ((m_ComboTempTime -= Time.deltaTime) <= 0)
        {
            m_ComboNumber = 0;
        }
    }

    public Vector3 WorldToScreenPoint(Vector3 worldPoint)
    {
        return m_MainCamera.WorldToViewportPoint(worldPoint);
    }

    public Vector3 ScreenToWorldPoint(Vector3 point)
    {
        return m_UICamera.ViewportToWorldPoint(point);
    }
}
