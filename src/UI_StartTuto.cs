/*
 * Exposes a public method that asks the game mode manager to switch to the tutorial.
 */
using UnityEngine;

public class UI_StartTuto : MonoBehaviour
{
    public void StartTuto()
    {
        GameModeManager.Singleton.GoToTuto();
    }
}
