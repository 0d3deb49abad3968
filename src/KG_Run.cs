/*
 * Builds a run's terrain by picking at random among hill shapes whose mix depends on the level.
 * SetLevel rebuilds the pool of shape methods and raises a flag. The next GenerateKeypoint then
 * lays a cliff down to height zero before the random shape, and lays another after it when the
 * last keypoint's ground height exceeds 40. Each shape calls the base GenerateSlope with distances
 * scaled from KeypointUnitDistMultiplied, appending keypoints in pairs after the current last one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class KG_Run : KeypointGenerator {
	/// <summary>
	/// Set by SetLevel and cleared once the next GenerateKeypoint has laid its opening cliff.
	/// </summary>
	private bool m_bChangedLevel;

	/// <summary>
	/// Repeated entries raise a shape's odds: level 4 lists GenerateHill_SimpleUp four times among
	/// seven entries, so it is picked with chance 4/7.
	/// </summary>
	private List<GenerateSlopeKeypointsDelegate> m_GenerateSlopeKeypointsDelegateList = new List<GenerateSlopeKeypointsDelegate>();
	
	/// <summary>
	/// Needs SetLevel to have filled the pool and at least one keypoint in the list, since every
	/// shape extends from the last one.
	/// </summary>
	public override void GenerateKeypoint(List<SlopeKeypoint> keypoints) {
		if(m_bChangedLevel) {
			GenerateHill_CliffGood(keypoints);
			m_bChangedLevel = false;
		}

		// The int overload of Random.Range excludes its upper bound, so every pool entry is a
		// valid, equally likely index.
		m_GenerateSlopeKeypointsDelegateList[UnityEngine.Random.Range(0, m_GenerateSlopeKeypointsDelegateList.Count)](keypoints);

		// GenerateHill_SimpleUp adds 3.5 to ground height per call at the default unit distance,
		// so twelve such climbs from zero reach 42 and trigger this cliff.
		if(keypoints[keypoints.Count - 1].groundHeight > 40.0f) {
			GenerateHill_CliffGood(keypoints);
		}
	}
	
	public override void SetLevel(int level) {
		m_bChangedLevel = true;

		// Levels above 10 become a random level from 0 to 9; a 0 then falls to the default case.
		if(level > 10) {
			level = UnityEngine.Random.Range(0, 10);
		}


		base.SetLevel(level);

		m_GenerateSlopeKeypointsDelegateList.Clear();

		switch(level) {
			case 1:
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Long);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Medium);
				break;

			case 2:
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Simple);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Simple);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_LongAfter);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Medium);
				break;

			case 3:
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Simple);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Simple);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Flat);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_LongBefore);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Medium);
				break;

			case 4:
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Simple);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Simple);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_SimpleUp);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_SimpleUp);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_SimpleUp);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_SimpleUp);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Cliff);
				break;

			case 5:
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_LongBefore);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Long);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_LongAfter);
				break;

			case 6:
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_LongBefore);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Medium);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Medium);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateMainSlopeKeypointsAlternative1);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateMainSlopeKeypoints2Alternative1);
				break;

			case 7:
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Long);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_LongAfter);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Medium);
				break;

			case 8:
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Simple);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateMainSlopeKeypointsAlternative1);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateMainSlopeKeypoints2Alternative1);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_SimpleUp);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_SimpleUp);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Cliff);
				break;

			case 9:
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Simple);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Medium);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_LongAfter);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_LongBefore);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_SimpleUp);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_SimpleUp);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Cliff);
				break;

			case 10:
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Simple);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Flat);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Medium);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_LongAfter);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_LongBefore);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_SimpleUp);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_SimpleUp);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_CliffGood);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateMainSlopeKeypointsAlternative1);
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateMainSlopeKeypoints2Alternative1);
				break;

			// Reached for 0 and negative levels, leaving GenerateHill_Simple as the only shape.
			default:
				m_GenerateSlopeKeypointsDelegateList.Add(this.GenerateHill_Simple);
				break;
		}
	}


	/// <summary>
	/// At unit distance (12.5, 7), rises 7 plus an offset in [-1, 1] over 12.5, then drops 7 plus a
	/// separate offset, so the net height change lies within -2 to 2.
	/// </summary>
	public void GenerateHill_Simple(List<SlopeKeypoint> keypoints) {
		GenerateSlope(keypoints, KeypointUnitDistMultiplied.x, KeypointUnitDistMultiplied.y + GetRandomVariationUp(), KeypointUnitDistMultiplied.x, KeypointUnitDistMultiplied.y + GetRandomVariationDown(), 0.0f, 0.0f);
	}

	public void GenerateHill_Flat(List<SlopeKeypoint> keypoints) {
		GenerateSlope(keypoints, KeypointUnitDistMultiplied.x * 0.7f, KeypointUnitDistMultiplied.y * 0.6f + GetRandomVariationUp(), KeypointUnitDistMultiplied.x * 0.7f, KeypointUnitDistMultiplied.y * 0.6f + GetRandomVariationDown(), 0.0f, 0.0f);
	}

	public void GenerateHill_Long(List<SlopeKeypoint> keypoints) {
		GenerateSlope(keypoints, KeypointUnitDistMultiplied.x * 1.5f, KeypointUnitDistMultiplied.y * 1.2f + GetRandomVariationUp(), KeypointUnitDistMultiplied.x * 1.5f, KeypointUnitDistMultiplied.y * 1.2f + GetRandomVariationDown(), 0.0f, 0.0f);
	}

	/// <summary>
	/// Short climb of 9.375, then a descent stretched to 25, both about 4.55 high at the default
	/// unit distance.
	/// </summary>
	public void GenerateHill_LongAfter(List<SlopeKeypoint> keypoints) {
		GenerateSlope(keypoints, KeypointUnitDistMultiplied.x * 0.75f, KeypointUnitDistMultiplied.y * 0.65f + GetRandomVariationUp(), KeypointUnitDistMultiplied.x * 2f, KeypointUnitDistMultiplied.y * 0.65f + GetRandomVariationDown(), 0.0f, 0.0f);
	}

	/// <summary>
	/// A long 18.75 climb and a shorter 12.5 descent, both about 8.4 high.
	/// </summary>
	public void GenerateHill_LongBefore(List<SlopeKeypoint> keypoints) {
		GenerateSlope(keypoints, KeypointUnitDistMultiplied.x * 1.5f, KeypointUnitDistMultiplied.y * 1.2f + GetRandomVariationUp(), KeypointUnitDistMultiplied.x * 1f, KeypointUnitDistMultiplied.y * 1.2f + GetRandomVariationDown(), 0.0f, 0.0f);
	}

	public void GenerateHill_Medium(List<SlopeKeypoint> keypoints) {
		GenerateSlope(keypoints, KeypointUnitDistMultiplied.x * 0.75f, KeypointUnitDistMultiplied.y * 0.7f + GetRandomVariationUp(), KeypointUnitDistMultiplied.x * 0.75f, KeypointUnitDistMultiplied.y * 0.7f + GetRandomVariationDown(), 0.0f, 0.0f);
	}

	/// <summary>
	/// Climbs 7 but drops 3.5 at unit height 7; diff, a quarter of the height, adds 1.75 to ground
	/// height at each new keypoint, so 3.5 per call.
	/// </summary>
	public void GenerateHill_SimpleUp(List<SlopeKeypoint> keypoints) {
		float up = KeypointUnitDistMultiplied.y;
		float down = KeypointUnitDistMultiplied.y * 0.5f;
		float diff = (up - down) * 0.5f;
		GenerateSlope(keypoints, KeypointUnitDistMultiplied.x, up, KeypointUnitDistMultiplied.x, down, diff, diff);
	}

	/// <summary>
	/// Rises 3.5 and drops 7, and the negative diff lowers ground height by 1.75 per keypoint.
	/// </summary>
	public void GenerateHill_SimpleDown(List<SlopeKeypoint> keypoints) {
		float up = KeypointUnitDistMultiplied.y * 0.5f;
		float down = KeypointUnitDistMultiplied.y;
		float diff = -(down - up) * 0.5f;
		GenerateSlope(keypoints, KeypointUnitDistMultiplied.x, up, KeypointUnitDistMultiplied.x, down, diff, diff);
	}

	/// <summary>
	/// Zeroes ground height on the existing last keypoint in place, so both new keypoints copy 0.
	/// The drop equals start height plus unit height, ending at y = 0: from y 20 it climbs to 27
	/// and drops 27.
	/// </summary>
	public void GenerateHill_Cliff(List<SlopeKeypoint> keypoints) {
		SlopeKeypoint keypoint = keypoints[keypoints.Count - 1];

		keypoint.groundHeight = 0f;
		GenerateSlope(keypoints, KeypointUnitDistMultiplied.x, KeypointUnitDistMultiplied.y, KeypointUnitDistMultiplied.x, keypoint.position.y + KeypointUnitDistMultiplied.y, 0.0f, 0.0f);
		ResetRandomVariationsUp();
		ResetRandomVariationsDown();
	}

	/// <summary>
	/// Like GenerateHill_Cliff but with a descent three times longer, 37.5 at the default unit
	/// distance. Refilling both offset tables afterwards restarts their alternation with fresh
	/// values.
	/// </summary>
	public void GenerateHill_CliffGood(List<SlopeKeypoint> keypoints) {
		SlopeKeypoint keypoint = keypoints[keypoints.Count - 1];
		
		keypoint.groundHeight = 0f;
		GenerateSlope(keypoints, KeypointUnitDistMultiplied.x, KeypointUnitDistMultiplied.y, KeypointUnitDistMultiplied.x * 3f, keypoint.position.y + KeypointUnitDistMultiplied.y, 0.0f, 0.0f);
		ResetRandomVariationsUp();
		ResetRandomVariationsDown();
	}

	/// <summary>
	/// Two passes of two fixed hills with no random offset: the first nets +1.75 and the second
	/// -1.75 at unit height 7, so each pass returns to its start height after 34.375 units.
	/// </summary>
	public void GenerateMainSlopeKeypointsAlternative1(List<SlopeKeypoint> keypoints)
	{
		for(int i=0; i<2; i++)
		{
			GenerateSlope(keypoints, KeypointUnitDistMultiplied.x * 0.5f, KeypointUnitDistMultiplied.y * 0.5f, KeypointUnitDistMultiplied.x * 0.5f, KeypointUnitDistMultiplied.y * 0.25f, 0.0f, 0.0f);
			GenerateSlope(keypoints, KeypointUnitDistMultiplied.x * 0.75f, KeypointUnitDistMultiplied.y * 0.75f, KeypointUnitDistMultiplied.x * 1f, KeypointUnitDistMultiplied.y * 1f, 0.0f, 0.0f);
		}
	}
	
	/// <summary>
	/// One pass of three fixed hills netting +1.75, +3.5 and -5.25 at unit height 7, ending at the
	/// start height 50 units on.
	/// </summary>
	public void GenerateMainSlopeKeypoints2Alternative1(List<SlopeKeypoint> keypoints)
	{
		for(int i=0; i<1; i++)
		{
			GenerateSlope(keypoints, KeypointUnitDistMultiplied.x * 0.5f, KeypointUnitDistMultiplied.y * 0.5f, KeypointUnitDistMultiplied.x * 0.5f, KeypointUnitDistMultiplied.y * 0.25f, 0.0f, 0.0f);
			GenerateSlope(keypoints, KeypointUnitDistMultiplied.x * 0.5f, KeypointUnitDistMultiplied.y * 0.75f, KeypointUnitDistMultiplied.x * 0.5f, KeypointUnitDistMultiplied.y * 0.25f, 0.0f, 0.0f);
			GenerateSlope(keypoints, KeypointUnitDistMultiplied.x * 1f, KeypointUnitDistMultiplied.y * 0.75f, KeypointUnitDistMultiplied.x * 1f, KeypointUnitDistMultiplied.y * 1.5f, 0.0f, 0.0f);
		}
	}



	private delegate void GenerateSlopeKeypointsDelegate(List<SlopeKeypoint> keypoints);
}
