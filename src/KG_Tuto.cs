/*
 * Lays out a fixed tutorial slope. The first call, made when only the starting keypoint exists,
 * appends a scripted run of fourteen keypoints, and every later call appends one flat keypoint 100
 * further on. Each new keypoint is copied from the previous one, so it inherits ground height and
 * slope settings and gets the next index, and all of them go through AddKeypoint.
 */
using UnityEngine;
using System.Collections.Generic;


public class KG_Tuto : KeypointGenerator {

	#region implemented abstract members of KeypointGenerator
	/// <summary>
	/// Generates keypoint for the slope
	/// </summary>
	/// <param name="keypoints">The slope keypoints</param>
	public override void GenerateKeypoint(List<SlopeKeypoint> keypoints)
	{
		// Taken only when the starting keypoint is alone; an empty list falls to the else branch,
		// which reads the last keypoint and so needs at least one.
		if(keypoints.Count == 1) {
			// The first point sits at absolute x 151 while its height and every later step are
			// relative; the rises and drops cancel, so the run ends at the start height at x 499.
			SlopeKeypoint keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x = 151f; keypoint.position.y += 25f; AddKeypoint(keypoints, keypoint);
			keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x += 75f; keypoint.position.y -= 25f; AddKeypoint(keypoints, keypoint);
			keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x += 40f; keypoint.position.y += 15f; AddKeypoint(keypoints, keypoint);
			keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x += 10f; keypoint.position.y -= 15f; AddKeypoint(keypoints, keypoint);
			keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x += 40f; keypoint.position.y += 0f; AddKeypoint(keypoints, keypoint);
			keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x += 30f; keypoint.position.y += 0f; AddKeypoint(keypoints, keypoint);
			keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x += 10f; keypoint.position.y += 15f; AddKeypoint(keypoints, keypoint);
			keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x += 35f; keypoint.position.y -= 15f; AddKeypoint(keypoints, keypoint);
			keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x += 12f; keypoint.position.y += 5f; AddKeypoint(keypoints, keypoint);
			keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x += 12f; keypoint.position.y -= 5f; AddKeypoint(keypoints, keypoint);
			keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x += 30f; keypoint.position.y += 0f; AddKeypoint(keypoints, keypoint);
			keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x += 30f; keypoint.position.y += 0f; AddKeypoint(keypoints, keypoint);
			keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x += 12f; keypoint.position.y += 5f; AddKeypoint(keypoints, keypoint);
			keypoint = new SlopeKeypoint(keypoints[keypoints.Count - 1]); keypoint.position.x += 12f; keypoint.position.y -= 5f; AddKeypoint(keypoints, keypoint);
		}
		else {
			SlopeKeypoint lastKeypoint = keypoints[keypoints.Count - 1];
			SlopeKeypoint newKeypoint = new SlopeKeypoint(lastKeypoint);
			newKeypoint.position.x += 100f;
			newKeypoint.position.y += 0f;
			AddKeypoint(keypoints, newKeypoint);
		}


	}
	#endregion
	
	#region GenerateSlopeKeypoint
	/// <summary>
	/// Rises 7 plus an offset in [-1, 1] over 12.5 and falls likewise, at the default unit
	/// distance.
	/// </summary>
	public void GenerateHill_Simple(List<SlopeKeypoint> keypoints) {
		GenerateSlope(keypoints, KeypointUnitDistMultiplied.x, KeypointUnitDistMultiplied.y + GetRandomVariationUp(), KeypointUnitDistMultiplied.x, KeypointUnitDistMultiplied.y + GetRandomVariationDown(), 0.0f, 0.0f);
	}
	#endregion
}
