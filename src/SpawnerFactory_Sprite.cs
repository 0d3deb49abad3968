using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PoolObjectBank))]
public class SpawnerFactory_Sprite : ISpawnerFactory
{
    /// <summary>
    /// The angle after which the sprite is always rotated.
    /// </summary>
    public float m_AngleMin = 0.0f;
    /// <summary>
    /// The angle whatever which the sprite is always rotated.
    /// </summary>
    public float m_AngleMax = 90.0f;

    /// <summary>
    /// The sprites to spawn.
    /// </summary>
    public List<Sprite> m_SpawnerSprites = new List<Sprite>();

    public Color m_Color = Color.white;

    public override bool Spawn(SpawnerFactoryArgument spawnArg)
    {
        float angle = Mathf.Atan2(spawnArg.normalUp.x, -spawnArg.normalUp.y) * Mathf.Rad2Deg;
        if (Mathf.Abs(angle) < m_AngleMin || Mathf.Abs(angle) > m_AngleMax)
            return false;

        Vector3 position = spawnArg.position;
        position.z = spawnArg.slope.transform.position.z + m_OffsetZ;

        Spawner spawner = GetPoolObject() as Spawner;
        spawner.transform.position = position;
        spawner.transform.rotation = Quaternion.AngleAxis(angle, new Vector3(0.0f, 0.0f, 1.0f));

        spawner.m_SpriteRenderer.sprite = m_SpawnerSprites[Random.Range(0, m_SpawnerSprites.Count)];
        spawner.m_SpriteRenderer.color = m_Color;
        spawnArg.slope.SetSortingOrder(spawner.m_SpriteRenderer.GetComponent<Renderer>());

        spawner.transform.parent = spawnArg.slope.transform;

        return true;
    }
}
