/*
 * Keeps a toggle in sync with the static game mode on enable and every late update, and forwards
 * user changes to the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIToggleInfiniteMode : MonoBehaviour
{
    Toggle m_Toggle;

	void Awake()
	{
        m_Toggle = GetComponent<Toggle>();
	}

	void OnEnable()
	{
        m_Toggle.isOn = Game.s_eGameMode == EGameMode.Infinite;
        m_Toggle.onValueChanged.AddListener(OnValueChanged);
    }

	void OnDisable()
	{
        m_Toggle.onValueChanged.RemoveListener(OnValueChanged);
	}

    void LateUpdate()
    {
        m_Toggle.isOn = Game.s_eGameMode == EGameMode.Infinite;
    }

    void OnValueChanged(bool bValue)
    {
        // Reads isOn rather than the argument; both carry the new value when the event fires.
        Game.Instance().SetInfiniteModeActive(m_Toggle.isOn);
    }
}
