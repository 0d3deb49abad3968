/*
 * Places an upright accelerator pickup on the lower of the segment's two keypoints, or on A when
 * their heights are equal; it never refuses a spawn.
 */
using UnityEngine;

public class SpawnerFactory_Accelerator : ISpawnerFactory
{
	public override bool Spawn(SpawnerFactoryArgument spawnArg)
	{
		Vector2 position = spawnArg.keypointA;

		if ( spawnArg.keypointA.y > spawnArg.keypointB.y )
			position = spawnArg.keypointB;

		Spawner spawner = GetPoolObject() as Spawner;
		spawner.transform.position = position;
		spawner.transform.rotation = Quaternion.identity;

		return true;
	}
}
