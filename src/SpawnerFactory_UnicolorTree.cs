/*
 * Places a tree sprite on the slope, tilted to the slope angle, and colors both the sprite and its
 * child leaf particle systems. On the main slope the sprite is black, and for the three listed
 * procedural generation types the first two particle systems get HSB colors built from the
 * segment's slope colors and from Background parameters. On other slopes the sprite and the first
 * particle system take the slope's shared material color. In both cases the particles are drawn in
 * the sprite's sorting layer, two orders above it.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PoolObjectBank))]
public class SpawnerFactory_UnicolorTree : ISpawnerFactory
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

	public override bool Spawn(SpawnerFactoryArgument spawnArg)
	{

		// This is the angle of the normal in degrees: normalUp (0,-1) gives 0 and (0.5,-0.866)
		// gives about 30. The spawn is refused when the absolute value lies outside [m_AngleMin,
		// m_AngleMax].
		float angle = Mathf.Atan2 (spawnArg.normalUp.x, -spawnArg.normalUp.y) * Mathf.Rad2Deg;
		if (Mathf.Abs (angle) < m_AngleMin || Mathf.Abs (angle) > m_AngleMax)
			return false;
		
		Vector3 position = spawnArg.position;
		position.z = spawnArg.slope.transform.position.z + m_OffsetZ;
		
		Spawner spawner = GetPoolObject () as Spawner;
		spawner.transform.position = position;
		spawner.transform.rotation = Quaternion.AngleAxis (angle, new Vector3 (0.0f, 0.0f, 1.0f));
		
		spawner.m_SpriteRenderer.sprite = m_SpawnerSprites [Random.Range (0, m_SpawnerSprites.Count)];

		if (spawnArg.slope.IsMain())
		{
			spawner.m_SpriteRenderer.color = Color.black;

            ParticleSystem[] ps = spawner.GetComponentsInChildren<ParticleSystem>();

            // Colors come from the params of the keypoint that starts this segment.
            SlopeParams slopeParams = spawnArg.slope.Keypoints[spawnArg.indexKeypoint].slopeParams;
			// This branch indexes ps[0] and ps[1], so the prefab needs at least two particle
			// systems; for other generation types the particles keep their current colors.
			if( slopeParams.m_ProceduralGenerationType == EProceduralGenerationType.Monochrome )
			{
				// Hue comes from the slope color while saturation, brightness and alpha are
				// replaced. The same HSB value is then reused for the second system, with only
				// those three values changed.
				HSBColor col = new HSBColor(slopeParams.m_PrimaryColor);
				col.s = Background.Instance().m_MonochromeProceduralParams.m_TreeFront_S;
				col.b = Background.Instance().m_MonochromeProceduralParams.m_TreeFront_B;
				col.a = Background.Instance().m_MonochromeProceduralParams.m_TreeFront_A;
				ParticleSystem.MainModule main0 = ps[0].main;
				main0.startColor = col.ToColor();

				col.s = Background.Instance().m_MonochromeProceduralParams.m_TreeFront2_S;
				col.b = Background.Instance().m_MonochromeProceduralParams.m_TreeFront2_B;
				col.a = Background.Instance().m_MonochromeProceduralParams.m_TreeFront2_A;
				ParticleSystem.MainModule main1 = ps[1].main;
				main1.startColor = col.ToColor();
			}
			else if( slopeParams.m_ProceduralGenerationType == EProceduralGenerationType.Bicolore )
			{
				// Bicolor trees take their hue from the secondary color; in this branch and the
				// next, the second system uses the monochrome TreeFront2 values.
				HSBColor col = new HSBColor(slopeParams.m_SecondaryColor);
				col.s = Background.Instance().m_BicolorProceduralParams.m_TreeFront_S;
				col.b = Background.Instance().m_BicolorProceduralParams.m_TreeFront_B;
				col.a = Background.Instance().m_BicolorProceduralParams.m_TreeFront_A;
				ParticleSystem.MainModule main0 = ps[0].main;
				main0.startColor = col.ToColor();

				col.s = Background.Instance().m_MonochromeProceduralParams.m_TreeFront2_S;
				col.b = Background.Instance().m_MonochromeProceduralParams.m_TreeFront2_B;
				col.a = Background.Instance().m_MonochromeProceduralParams.m_TreeFront2_A;
				ParticleSystem.MainModule main1 = ps[1].main;
				main1.startColor = col.ToColor();
			}
			else if( slopeParams.m_ProceduralGenerationType == EProceduralGenerationType.WhiteAndColor )
			{
				HSBColor col = new HSBColor(slopeParams.m_PrimaryColor);
				col.s = Background.Instance().m_WhiteAndColorProceduralParams.m_TreeFront_S;
				col.b = Background.Instance().m_WhiteAndColorProceduralParams.m_TreeFront_B;
				col.a = Background.Instance().m_WhiteAndColorProceduralParams.m_TreeFront_A;
				ParticleSystem.MainModule main0 = ps[0].main;
				main0.startColor = col.ToColor();

				col.s = Background.Instance().m_MonochromeProceduralParams.m_TreeFront2_S;
				col.b = Background.Instance().m_MonochromeProceduralParams.m_TreeFront2_B;
				col.a = Background.Instance().m_MonochromeProceduralParams.m_TreeFront2_A;
				ParticleSystem.MainModule main1 = ps[1].main;
				main1.startColor = col.ToColor();
			}
		}
		else
		{
			Color color = spawnArg.slope.SlopeParams.m_SharedMaterial.color;
			spawner.m_SpriteRenderer.color = color;

			// Only the first particle system found is recolored here.
			ParticleSystem ps2 = spawner.GetComponentInChildren<ParticleSystem>();
			if( ps2 != null )
			{
				ParticleSystem.MainModule main2 = ps2.main;
				main2.startColor = color;
			}
		}
		
		spawnArg.slope.SetSortingOrder (spawner.m_SpriteRenderer.GetComponent<Renderer> ());
		spawner.transform.parent = spawnArg.slope.transform;

		ParticleSystem[] ps3 = spawner.GetComponentsInChildren<ParticleSystem>();
		
		foreach( ParticleSystem p in ps3 )
		{
			p.GetComponent<Renderer>().sortingLayerName = spawner.m_SpriteRenderer.GetComponent<Renderer>().sortingLayerName;
			// Order +2 puts the leaves above the sprite within the same sorting layer.
			p.GetComponent<Renderer>().sortingOrder = spawner.m_SpriteRenderer.GetComponent<Renderer>().sortingOrder + 2;
		}

		return true;
	}
}
