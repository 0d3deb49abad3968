using UnityEngine;

public class SpawnerFactory_SimpleDecor : ISpawnerFactory
{
    /// <summary>
    /// The angle after which the sprite is always rotated.
    /// </summary>
    public float m_AngleMin = 0.0f;
    /// <summary>
    /// The angle whatever which the sprite is always rotated.
    /// </summary>
    public float m_AngleMax = 90.0f;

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

        if (spawner.m_Renderer)
        {
            spawnArg.slope.SetSortingOrder(spawner.m_Renderer);
        }

        spawner.transform.parent = spawnArg.slope.transform;

        return true;
    }
}
