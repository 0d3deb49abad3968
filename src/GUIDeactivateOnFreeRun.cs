/*
 * Deactivates its object at Start when the current game mode is a GMInfiniteRun.
 */
using UnityEngine;

public class GUIDeactivateOnFreeRun : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (GameModeManager.Singleton.CurrentGameMode as GMInfiniteRun != null)
        {
            gameObject.SetActive(false);
        }
    }
}
