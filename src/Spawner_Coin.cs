/*
 * On each pickup, this coin counts itself, adds score through AddScoreAndMultiply(3), plays its
 * optional particle and sound effects, hides the renderer, and calls Unlock for two collection
 * achievements. Update returns the coin to the pool once no effect is playing, so with neither
 * effect assigned it goes back on its next Update after pickup.
 */
using UnityEngine;

public class Spawner_Coin : Spawner
{
    public Collider2D m_Collider;
    public ParticleSystem m_ParticleSystemOnPickedUp;
    public AudioSource m_AudioSourceOnPickedUp;

    protected override void OnPickedUp(ShuttlePlayerController pc)
    {
        base.OnPickedUp(pc);
        pc.Pawn.NbCoinPicked++;

        ScoreManager.Singleton.AddScoreAndMultiply(3.0f);

		if( m_ParticleSystemOnPickedUp != null )
		{
			m_ParticleSystemOnPickedUp.Play();
		}
		
		if( m_AudioSourceOnPickedUp != null && GameMusic.Instance().bPlayAudioEffect)
			m_AudioSourceOnPickedUp.Play();
		
		m_Renderer.enabled = false;

        GameAchievementManager.Instance().Unlock(EGameAchievement.Collect20Stars);
        GameAchievementManager.Instance().Unlock(EGameAchievement.Collect60Stars);
	}

    public override void OnMoveFromPool()
    {
        base.OnMoveFromPool();
        m_Collider.enabled = true;
        // Resets the renderer's rotation so a reused coin starts at identity rotation.
        m_Renderer.transform.rotation = Quaternion.identity;
        m_Renderer.enabled = true;
    }

    public override void OnMoveToPool()
    {
        m_Collider.enabled = false;
        m_Renderer.enabled = false;
        base.OnMoveToPool();
    }

    protected override void Update()
    {
        base.Update();
        if (bPickedUp)
        {
            if ((m_ParticleSystemOnPickedUp == null || !m_ParticleSystemOnPickedUp.isPlaying) &&
                (m_AudioSourceOnPickedUp == null || !m_AudioSourceOnPickedUp.isPlaying))
            {
                PoolObjectBankOwner.MoveToPool(this);
            }
        }
    }
}
