/*
 * Tree item whose leaf particle systems, cached from itself and its children in Awake, play while
 * the tree is out of the pool and are stopped and cleared when it returns.
 */
using UnityEngine;

public class Spawner_Tree : Spawner
{
    ParticleSystem[] m_ParticleLeafs;

    protected override void Awake()
    {
        base.Awake();
         m_ParticleLeafs = GetComponentsInChildren<ParticleSystem>();
    }

    public override void OnMoveFromPool()
    {
        base.OnMoveFromPool();
        m_SpriteRenderer.enabled = true;

        foreach(ParticleSystem particle in m_ParticleLeafs)
            particle.Play();
    }

    public override void OnMoveToPool()
    {
        m_SpriteRenderer.enabled = false;
        foreach (ParticleSystem particle in m_ParticleLeafs)
        {
            particle.Stop();
            particle.Clear();
        }
        
        base.OnMoveToPool();
    }

    public void UpdateColor(Color color)
    {
        m_SpriteRenderer.color = color;
		foreach (ParticleSystem particle in m_ParticleLeafs) 
		{
			ParticleSystem.MainModule main = particle.main;
			main.startColor = color;
			// Clearing removes leaves already emitted in the old color.
			particle.Clear (); 
		}
    }
}
