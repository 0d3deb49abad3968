/*
 * Base for slope generators: subclasses append keypoints through GenerateSlope with distances
 * derived from KeypointUnitDistMultiplied. Two tables of five random offsets in [-1, 1], one for
 * rises and one for drops, are filled in Awake and read in turn. Each read negates the stored
 * entry, and the twentieth read refills the table, so twenty reads from one fill sum to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class KeypointGenerator : MonoBehaviour {
	
	private float[] m_RandomVariationsUp = new float[5];
	private float[] m_RandomVariationsDown = new float[5];
	private int m_IndexVariationUp;
	private int m_IndexVariationDown;
	private int m_NbRandomVariationsSinceResetUp;
	private int m_NbRandomVariationsSinceResetDown;
	
	private Vector2 m_KeypointUnitDist = new Vector2(12.5f, 7f);
	private Vector2 m_KeypointUnitDistMultiplier = new Vector2(1f, 1f);

	public Vector2 KeypointUnitDistMultiplied {
		// With the initial multiplier (1, 1) this is (12.5, 7).
		get { return new Vector2(m_KeypointUnitDist.x * m_KeypointUnitDistMultiplier.x, m_KeypointUnitDist.y * m_KeypointUnitDistMultiplier.y); }
	}


	public abstract void GenerateKeypoint(List<SlopeKeypoint> keypoints);


	protected void Awake() {
		ResetRandomVariationsUp();
		ResetRandomVariationsDown();
	}

	public virtual void SetLevel(int level) {
		
	}

	public void ResetRandomVariationsUp() {
		m_NbRandomVariationsSinceResetUp = 0;
		m_IndexVariationUp = 0;
		for(int i=0; i<m_RandomVariationsUp.Length; i++) {
			m_RandomVariationsUp[i] = UnityEngine.Random.Range(-1f, 1f);
		}
	}
	
	public void ResetRandomVariationsDown() {
		m_NbRandomVariationsSinceResetDown = 0;
		m_IndexVariationDown = 0;
		for(int i=0; i<m_RandomVariationsDown.Length; i++) {
			m_RandomVariationsDown[i] = UnityEngine.Random.Range(-1f, 1f);
		}
	}

	protected float GetRandomVariationUp() {
		m_NbRandomVariationsSinceResetUp++;
		float variation = m_RandomVariationsUp[m_IndexVariationUp];
		// The next pass over this slot returns the opposite sign, e.g. 0.3 then -0.3.
		m_RandomVariationsUp[m_IndexVariationUp++] = -variation;
		m_IndexVariationUp = m_IndexVariationUp % m_RandomVariationsUp.Length;
		// Twenty reads are four full passes, so the index is already back at 0 when the table
		// refills.
		if(m_NbRandomVariationsSinceResetUp == 20) {
			ResetRandomVariationsUp();
		}

		return variation;
	}

	protected float GetRandomVariationDown() {
		m_NbRandomVariationsSinceResetDown++;
		float variation = m_RandomVariationsDown[m_IndexVariationDown];
		m_RandomVariationsDown[m_IndexVariationDown++] = -variation;
		m_IndexVariationDown = m_IndexVariationDown % m_RandomVariationsDown.Length;
		if(m_NbRandomVariationsSinceResetDown == 20) {
			ResetRandomVariationsDown();
		}
		
		return variation;
	}

	/// <summary>
	/// Every keypoint the generators create passes through here, so an override sees each one.
	/// </summary>
	public virtual void AddKeypoint(List<SlopeKeypoint> keypoints, SlopeKeypoint newKeypoint) {
		keypoints.Add(newKeypoint);
	}

	/// <summary>
	/// Appends a peak, then an end point; lengthDownY is subtracted, so positive values descend.
	/// Needs a non-empty list.
	/// </summary>
	protected void GenerateSlope(List<SlopeKeypoint> keypoints, float lengthUpX, float lengthUpY, float lengthDownX, float lengthDownY, float deltaGroundHeightUp=0f, float deltaGroundHeightDown=0f) {
		SlopeKeypoint keypoint = keypoints[keypoints.Count - 1];
		keypoint = new SlopeKeypoint(keypoint);
		keypoint.position.x += lengthUpX;
		keypoint.position.y += lengthUpY;
		keypoint.groundHeight += deltaGroundHeightUp;
		AddKeypoint(keypoints, keypoint);
		
		keypoint = new SlopeKeypoint(keypoint);
		keypoint.position.x += lengthDownX;
		keypoint.position.y -= lengthDownY;
		keypoint.groundHeight += deltaGroundHeightDown;
		AddKeypoint(keypoints, keypoint);
	}
}
