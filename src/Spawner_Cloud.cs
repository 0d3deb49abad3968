/*
 * Shows the cloud sprite while the item is out of the pool and hides it once it returns.
 */
using UnityEngine;

public class Spawner_Cloud : Spawner
{
    public override void OnMoveFromPool()
    {
        base.OnMoveFromPool();
        m_SpriteRenderer.enabled = true;
    }

    public override void OnMoveToPool()
    {
        m_SpriteRenderer.enabled = false;
        base.OnMoveToPool();
    }
}
