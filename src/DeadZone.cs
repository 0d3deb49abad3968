/*
 * When the player's collider enters this trigger, it restarts the current game mode: timed run,
 * infinite run or tutorial. Other colliders and other modes do nothing.
 */
using UnityEngine;

public class DeadZone : MonoBehaviour {
	
	public DeadZone() 
	{
	}

	private void OnTriggerEnter2D(Collider2D otherCollider)
	{
		if (otherCollider.tag == "Player")
		{
			if (GameModeManager.Singleton.CurrentGameMode is GMTimeRun)
			{
				GameModeManager.Singleton.GoToTimeRun();
			}
			else if (GameModeManager.Singleton.CurrentGameMode is GMInfiniteRun)
			{
				GameModeManager.Singleton.GoToInfiniteRun();
			}
			else if (GameModeManager.Singleton.CurrentGameMode is GMTuto)
			{
				GameModeManager.Singleton.GoToTuto();
			}
		}
	}
}
