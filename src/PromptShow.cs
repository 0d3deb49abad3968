using UnityEngine;
using TMPro;

/// <summary>
/// One pooled prompt: shows its text for a while, then goes back to its pool.
/// Center-screen and top-right prompts are counted while they show, so GUIPrompt can queue the next ones.
/// </summary>
public class PromptShow : PoolObject
{
    private static int s_NbPromptCenterScreenShowing = 0;
    private static int s_NbPromptTopRightShowing = 0;

    [SerializeField]
    private float m_ShowDuration = 2.0f;

    private TextMeshProUGUI m_Text;
    private EGUIPromptType m_eType = EGUIPromptType.Invalid;
    private float m_Timer = 0f;

    public static void Reset()
    {
        s_NbPromptCenterScreenShowing = 0;
        s_NbPromptTopRightShowing = 0;
    }

    public static int GetNbPromptCenterScreenShowing()
    {
        return s_NbPromptCenterScreenShowing;
    }

    public static int GetNbPromptTopRightShowing()
    {
        return s_NbPromptTopRightShowing;
    }

    public override void OnCreatedByPool()
    {
        // Kept under its bank, which sits in the UI.
        transform.parent = PoolObjectBankOwner.transform;
        m_Text = GetComponentInChildren<TextMeshProUGUI>(true);
    }

    public override void OnMoveFromPool()
    {
    }

    public override void OnMoveToPool()
    {
        enabled = false;
        gameObject.SetActive(false);
    }

    public void SetPrompt(string msg, Color color, EGUIPromptType type)
    {
        m_Text.SetText(msg);
        m_Text.color = color;
        m_eType = type;
    }

    public void Play()
    {
        CountShowing(1);
        m_Timer = m_ShowDuration;
        gameObject.SetActive(true);
        enabled = true;
    }

    void Update()
    {
        // Unscaled, so slow motion does not hold prompts on screen.
        m_Timer -= Time.unscaledDeltaTime;
        if (m_Timer <= 0f)
        {
            CountShowing(-1);
            PoolObjectBankOwner.MoveToPool(this);
        }
    }

    private void CountShowing(int delta)
    {
        if (m_eType == EGUIPromptType.CenterScreen)
        {
            s_NbPromptCenterScreenShowing += delta;
        }
        else if (m_eType == EGUIPromptType.TopRight)
        {
            s_NbPromptTopRightShowing += delta;
        }
    }
}
