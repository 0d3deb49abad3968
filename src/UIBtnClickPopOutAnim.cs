/*
 * Each click of the sibling Button plays the button sound and a scale punch. The punch ignores
 * Time.timeScale, so it still animates when the game is slowed.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UIBtnClickPopOutAnim : MonoBehaviour
{
	const float kPunchAmount = .25f;
	const float kPunchDuration = .75f;

	// Use this for initialization
	void Awake ()
	{
		Button btn = GetComponent<Button>();
		if(btn)
		{
			btn.onClick.AddListener(OnClick);
		}
	}

	public void OnClick()
	{
		SoundFxManager.Singleton.PlayButtonFx();
		iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(kPunchAmount, kPunchAmount, kPunchAmount), "time", kPunchDuration, "ignoretimescale", true));
	}
}
