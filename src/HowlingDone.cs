/*
 * Relays the OnHowlingDone message from this object to the assigned ShuttleController.
 */
using UnityEngine;

public class HowlingDone : MonoBehaviour {

    public ShuttleController m_ShuttleController;

    void OnHowlingDone()
    {
        m_ShuttleController.OnHowlingDone();
    }
}
