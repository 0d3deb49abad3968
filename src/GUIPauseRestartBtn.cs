/*
 * Handles the restart button on the pause or game-over screen. It resumes music and sends an
 * analytics event built like the menu button's but ending in Restart, then starts a fresh run of
 * the same mode type.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIPauseRestartBtn : MonoBehaviour
{
    public void OnPress()
    {
        GameMusic.Instance().ResumeGame();

        if (GameModeManager.Singleton.CurrentGameMode.eGameModeState == EGameModeState.Over)
        {
            string hashButton = "Btn_" + GameModeManager.Singleton.CurrentGameMode.GetModeName() + "_GameOver_Restart";
            
            Dictionary<string,object> options = new Dictionary<string,object>();
            UnityEngine.Analytics.Analytics.CustomEvent(hashButton, options);
        }
        else
        {
            // Pause events add the level reached as Level_N and the elapsed TotalGameTime.
            // Game-over events send no parameters.
            string hashLevel = "Level_" + ShuttlePlayerController.Instance().Pawn.NbLevels;
            
            string hashButton = "Btn_" + GameModeManager.Singleton.CurrentGameMode.GetModeName() + "_Pause_Restart";
            
            Dictionary<string,object> options = new Dictionary<string,object>();
            options.Add("Level", hashLevel);
            options.Add("Time", GameModeManager.Singleton.CurrentGameMode.TotalGameTime);
            UnityEngine.Analytics.Analytics.CustomEvent(hashButton, options);
        }

        // The mode's type picks the restart. A mode that is none of GMTimeRun, GMInfiniteRun or
        // GMTuto requests no restart.
        if (GameModeManager.Singleton.CurrentGameMode as GMTimeRun != null)
        {
            GameModeManager.Singleton.GoToTimeRun();
        }
        else if (GameModeManager.Singleton.CurrentGameMode as GMInfiniteRun != null)
        {
            GameModeManager.Singleton.GoToInfiniteRun();
        }
        else if (GameModeManager.Singleton.CurrentGameMode as GMTuto != null)
        {
            GameModeManager.Singleton.GoToTuto();
        }
    }
}
