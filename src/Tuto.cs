/*
 * Shows a tutorial overlay that pauses the player controller while the mouse button is held. On
 * release it unpauses and destroys itself, and the static flag lets other code ask whether the
 * overlay is up.
 */
using UnityEngine;

public class Tuto : MonoBehaviour
{
	public TutoPage m_TuToPage = null;
	public TutoPage m_TuToPageBack = null;

	public Texture[] m_TexturePages = null;
	public Texture m_TexturePagesBack = null;

	static bool s_bTutoActive = false;

	public static bool IsTutoActive()
	{
		return s_bTutoActive;
	}

	void Start()
	{
        s_bTutoActive = true;
        ShuttlePlayerController.Instance().Pause(EControllerPauseReason.TouchHelper);
        m_TuToPageBack.StartFadeIn(m_TexturePagesBack);
        // Only the first page is shown, so m_TexturePages needs at least one entry.
        m_TuToPage.StartFadeIn(m_TexturePages[0]);
    }

    void Update () 
	{
		if(!Input.GetMouseButton(0))
		{
			// The flag is cleared and the pause reason is removed before the object is destroyed.
			// If the button is already up, this happens on the first frame.
			s_bTutoActive = false;
            ShuttlePlayerController.Instance().Unpause(EControllerPauseReason.TouchHelper);
            Destroy(this.gameObject);
		}
	}
}
