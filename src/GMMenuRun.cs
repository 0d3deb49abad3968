/*
 * Menu scene's game mode. It lifts the player's start pause already in Waiting, so the player runs
 * behind the menu, and it fades in over two seconds. Its play button picks the next run from the
 * static Game.s_eGameMode.
 */
using UnityEngine;
using I2.Loc;


public class GMMenuRun : GMRun
{
    [SerializeField]
    private UIMenu m_UIMenu;

    protected override void OnWaitingStart()
    {
        base.OnWaitingStart();

        CameraFade.Singleton.StartFade(new Color(0, 0, 0, 0), 2f);
        
        ShuttlePlayerController.Instance().Unpause(EControllerPauseReason.WaitForPlayerStart);
    }

    protected override void OnRunningStart()
    {
        base.OnRunningStart();

        m_UIMenu.OnEndOnTransition();
    }
    
    public void PlayTimeRun()
    {
        // Classic goes to the timed run; any other value goes to the infinite run.
        if (Game.s_eGameMode == EGameMode.Classic)
        {
            GameModeManager.Singleton.GoToTimeRun();
        }
        else
        {
            GameModeManager.Singleton.GoToInfiniteRun();
        }
    }

    public void PlayTuto()
    {
        GameModeManager.Singleton.GoToTuto();
    }

    public override string GetModeName()
    {
        return "Menu";
    }
}
