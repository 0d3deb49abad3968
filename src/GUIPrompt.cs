/*
 * Queues and shows on-screen prompts taken from three object pools, one per prompt type. Simple
 * prompts play at once. Center-screen and top-right prompts play one at a time in their slot, so a
 * new one waits in its queue while PromptShow reports one of that type showing. Update runs only
 * while something waits, and everything stops once the game mode is Over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIPrompt : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance() returns null when no GUIPrompt exists.
    /// </summary>
    static GUIPrompt m_Instance = null;

    public PoolObjectBank m_PromptSimpleBank = null;

    public PoolObjectBank m_PromptCenterScreenBank = null;

    public PoolObjectBank m_PromptTopRightBank = null;

    Queue<PromptShow> m_PromptsCenterScreenWaiting = new Queue<PromptShow>();

    Queue<PromptShow> m_PromptsTopRightWaiting = new Queue<PromptShow>();

    public static GUIPrompt Instance()
    {
        return m_Instance;
    }

    void Awake()
    {
        m_Instance = this;
        // Update stays off until PrintMessage queues a prompt.
        enabled = false;
        PromptShow.Reset();
    }

    void OnDestroy()
    {
        m_Instance = null;
    }

    public void PrintMessage(string msg, EGUIPromptPriotity priority, Color color, EGUIPromptType eGuiPromptType)
    {
        // Messages after game over are dropped before anything is taken from a pool.
        if (GameModeManager.Singleton.CurrentGameMode.eGameModeState == EGameModeState.Over)
        {
            return;
        }

        PromptShow prompt = null;
        switch(eGuiPromptType)
        {
            case EGUIPromptType.Simple:
                prompt = m_PromptSimpleBank.GetPoolObject() as PromptShow;
                break;
            case EGUIPromptType.CenterScreen:
                prompt = m_PromptCenterScreenBank.GetPoolObject() as PromptShow;
                break;
            case EGUIPromptType.TopRight:
                prompt = m_PromptTopRightBank.GetPoolObject() as PromptShow;
                break;
            // An invalid type is logged and then shown as a simple prompt.
            case EGUIPromptType.Invalid:
                Debug.LogError("Prompt type invalid");
                prompt = m_PromptSimpleBank.GetPoolObject() as PromptShow;
                break;
        }
        prompt.SetPrompt(msg, color, eGuiPromptType);

        if (eGuiPromptType == EGUIPromptType.CenterScreen && PromptShow.GetNbPromptCenterScreenShowing() != 0)
        {
            enabled = true;
            m_PromptsCenterScreenWaiting.Enqueue(prompt);
        }
        else if (eGuiPromptType == EGUIPromptType.TopRight && PromptShow.GetNbPromptTopRightShowing() != 0)
        {
            enabled = true;
            m_PromptsTopRightWaiting.Enqueue(prompt);
        }
        else
        {
            prompt.Play();
        }
    }

    void Update()
    {
        if (GameModeManager.Singleton.CurrentGameMode.eGameModeState == EGameModeState.Over)
        {
            enabled = false;
            return;
        }

        // At most one prompt per queue starts each frame. For example, with A showing and B and C
        // queued, B starts on the first frame the center-screen count reads zero, and C follows
        // the same way.
        if (m_PromptsCenterScreenWaiting.Count > 0 && PromptShow.GetNbPromptCenterScreenShowing() == 0)
        {
            m_PromptsCenterScreenWaiting.Dequeue().Play();
        }

        if (m_PromptsTopRightWaiting.Count > 0 && PromptShow.GetNbPromptTopRightShowing() == 0)
        {
            m_PromptsTopRightWaiting.Dequeue().Play();
        }

        if (m_PromptsCenterScreenWaiting.Count == 0 && m_PromptsTopRightWaiting.Count == 0)
        {
            enabled = false;
        }
    }
}
