/*
 * Handles the return-to-menu button on the pause or game-over screen. It resumes music, sends an
 * analytics event named after the current mode and screen, and then asks GameModeManager to go to
 * the menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIPauseMenuBtn : MonoBehaviour
{
    public void OnPress()
    {
        GameMusic.Instance().ResumeGame();

        if (GameModeManager.Singleton.CurrentGameMode.eGameModeState == EGameModeState.Over)
        {
            string hashButton = "Btn_" + GameModeManager.Singleton.CurrentGameMode.GetModeName() + "_GameOver_ToMenu";

            Dictionary<string,object> options = new Dictionary<string,object>();
            UnityEngine.Analytics.Analytics.CustomEvent(hashButton, options);
        }
        else
        {
            // From pause, the event also carries the level reached and the total game time. For
            // example, NbLevels 3 gives Level_3. At game over the event is sent with no
            // parameters.
            string hashLevel = "Level_" + ShuttlePlayerController.Instance().Pawn.NbLevels;
            
            string hashButton = "Btn_" + GameModeManager.Singleton.CurrentGameMode.GetModeName() + "_Pause_ToMenu";
            
            Dictionary<string,object> options = new Dictionary<string,object>();
            options.Add("Level", hashLevel);
            options.Add("Time", GameModeManager.Singleton.CurrentGameMode.TotalGameTime);
            UnityEngine.Analytics.Analytics.CustomEvent(hashButton, options);
        }

        GameModeManager.Singleton.GoToMenu();
    }
}
