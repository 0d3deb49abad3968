/*
 * Places a cloud sprite at the given X, at a random height within 2 units of the game's cloud
 * altitude and at a depth between -11 and -9. It uses a random sprite from the list and the
 * configured tint.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PoolObjectBank))]
public class SpawnerFactory_Cloud : ISpawnerFactory
{
    /// <summary>
    /// The sprites to spawn.
    /// </summary>
    public List<Sprite> m_SpawnerSprites = new List<Sprite>();

    public Color m_Color = Color.white;

    public override bool Spawn(SpawnerFactoryArgument spawnArg)
    {
        Vector3 position = spawnArg.position;
        position.y = Game.Instance().CloudAltitude + Random.Range(-2.0f, 2.0f);
        position.z = -10.0f + Random.Range(-1.0f, 1.0f);

        Spawner spawner = GetPoolObject() as Spawner;
        spawner.transform.position = position;
        spawner.transform.rotation = Quaternion.identity;
        
        spawner.m_SpriteRenderer.sprite = m_SpawnerSprites[Random.Range(0, m_SpawnerSprites.Count)];
        spawner.m_SpriteRenderer.color = m_Color;
        spawnArg.slope.SetSortingOrder(spawner.m_SpriteRenderer.GetComponent<Renderer>());

        // Parenting to the slope makes the cloud move with it.
        spawner.transform.parent = spawnArg.slope.transform;

        return true;
    }
}
