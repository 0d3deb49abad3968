using UnityEngine;

/// <summary>
/// Placed by the main slope where a territory starts: when the player reaches it, the background
/// changes to that territory's slope params (Background then calls the player's OnLevelChange).
/// </summary>
public class TriggerChangeBackground : MonoBehaviour
{
    private SlopeParams m_ChangeSlopeParams;

    public SlopeParams ChangeSlopeParams
    {
        get { return m_ChangeSlopeParams; }
        set { m_ChangeSlopeParams = value; }
    }

    private void OnTriggerEnter2D(Collider2D otherCollider)
    {
        // The player's collider may sit on a child of the object holding the controller.
        if (otherCollider.GetComponentInParent<ShuttlePlayerController>() != null)
        {
            Background.Instance().NextSlopeParam = m_ChangeSlopeParams;
            Background.Instance().ChangeBackground(false);
            // A territory starts once.
            Destroy(gameObject);
        }
    }
}
