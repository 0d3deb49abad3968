using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UIBtnClickPopOutAnim : MonoBehaviour
{
	const float m_Amount = .25f;
	const float m_Duration = .75f;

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
		iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(m_Amount, m_Amount, m_Amount), "time", m_Duration, "ignoretimescale", true));
	}
}
