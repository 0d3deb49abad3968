using UnityEngine;
using EasyMobile;

/// <summary>
/// Buys the Zen-mode product (the purchase button calls Purchase). As a transition condition, the
/// purchase offer shows only while the Zen mode is locked and the product not owned.
/// </summary>
public class IAPPurchaser : MonoBehaviour, IUITransitionCondition
{
    [SerializeField]
    private string m_ProductName = "ZenMode";

    public Product Product
    {
        get { return InAppPurchasing.GetProduct(m_ProductName); }
    }

    public bool UITransitionCanShow()
    {
        return !App.Singleton.Data.bZenModeUnlocked && Product.receipt == null;
    }

    public void Purchase()
    {
        InAppPurchasing.Purchase(m_ProductName, OnPurchaseCompleted);
    }

    private void OnPurchaseCompleted(bool bSuccess)
    {
        if (!bSuccess)
        {
            Debug.Log("Purchase failed: " + m_ProductName);
            return;
        }

        SoundFxManager.Singleton.PlayPurchaseFx();
        // In the menu, GUIInfiniteRunUnlock also sees the receipt and shows the unlocked panel.
        Game.Instance().OnBuyInfiniteRun();
    }
}
