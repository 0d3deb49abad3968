/*
 * On pickup, this boost item counts the boost, requests a boost of 15 and raises the controller's
 * maximum speed by 5. It then shows a boost prompt, hides the sprite and plays its effects, and
 * returns to the pool once the effects finish. The pool callbacks switch the collider, sprite and
 * sound on for reuse, and switch them off on return, with the particles stopped and cleared.
 */
using UnityEngine;

public class Spawner_Accelerator : Spawner
{
	public Collider2D m_Collider;
	public ParticleSystem m_ParticleSystemOnPickedUp;
	public AudioSource m_AudioSourceOnPickedUp;
	
	protected override void OnPickedUp(ShuttlePlayerController pc)
	{
		base.OnPickedUp(pc);
        pc.Pawn.NbBoostPicked++;

        pc.RequestBoost(15.0f);

        pc.SpeedMax += 5;

        GUIPrompt.Instance().PrintMessage("<sprite name=\"" + GameUtils.Singleton.SpriteBoost.name + "\">", EGUIPromptPriotity.Medium, Color.white, EGUIPromptType.Simple);

        m_SpriteRenderer.enabled = false;

		if( GameMusic.Instance().bPlayAudioEffect )
			m_AudioSourceOnPickedUp.Play();
		
		m_ParticleSystemOnPickedUp.Play();
	}

    public override void OnMoveFromPool ()
    {
		base.OnMoveFromPool ();
		m_Collider.enabled = true;
		m_SpriteRenderer.enabled = true;
		m_AudioSourceOnPickedUp.enabled = true;
	}

    public override void OnMoveToPool ()
    {
		m_Collider.enabled = false;
		m_SpriteRenderer.enabled = false;
		m_ParticleSystemOnPickedUp.Stop();
		m_ParticleSystemOnPickedUp.Clear();
		m_AudioSourceOnPickedUp.enabled = false;
		base.OnMoveToPool ();
	}

    protected override void Update()
    {
		base.Update ();
		if( bPickedUp )
		{
			if( m_ParticleSystemOnPickedUp == null || !m_ParticleSystemOnPickedUp.isPlaying )
			{
				if( m_AudioSourceOnPickedUp == null || !m_AudioSourceOnPickedUp.isPlaying )
				{
					PoolObjectBankOwner.MoveToPool(this);
				}
			}
		}
	}
}
