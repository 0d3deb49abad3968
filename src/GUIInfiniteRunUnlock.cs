/*
 * Swaps between a locked and an unlocked panel based on the saved bZenModeUnlocked flag. Each
 * frame while the locked panel is active, it checks the locked panel's IAPPurchaser, and a product
 * with a receipt triggers Game.UnlockInfiniteRun and a refresh.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GUIInfiniteRunUnlock : MonoBehaviour
{
    public GameObject m_UIInifiteRunLocked;
    public GameObject m_UIInifiteRunUnlocked;
    private IAPPurchaser m_Purchaser;

    private void Start()
    {
        m_Purchaser = m_UIInifiteRunLocked.GetComponent<IAPPurchaser>();
        UpdateUI();
    }


    public void UnlockInfiniteRun()
    {
		OnInfiniteRunUnlocked();
	}

    public void OnInfiniteRunUnlocked()
    {
        Game.UnlockInfiniteRun();
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (App.Singleton.Data.bZenModeUnlocked)
        {
            m_UIInifiteRunLocked.SetActive(false);
            m_UIInifiteRunUnlocked.SetActive(true);
        }
        else
        {
            m_UIInifiteRunLocked.SetActive(true);
            m_UIInifiteRunUnlocked.SetActive(false);
        }
    }

	void Update()
    {
		// The purchaser test uses Unity's object-to-bool conversion, so a locked panel without an
		// IAPPurchaser is never unlocked here.
		if(m_UIInifiteRunLocked.activeSelf && m_Purchaser && m_Purchaser.Product != null && m_Purchaser.Product.receipt != null)
		{
			UnlockInfiniteRun();
		}
	}
}
