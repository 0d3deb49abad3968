/*
 * Holds the data for slope keypoints: SlopeParams groups serializable render settings, and
 * SlopeKeypoint pairs a position and ground height with a SlopeParams reference and an index. The
 * copy constructor advances the index by one, while Set copies it unchanged.
 */
using System;
using UnityEngine;


#region SlopeParams
[Serializable]
public class SlopeParams {
	public Material m_SharedMaterial;

	public float m_TopLayer = -1f;
	public Material m_SharedMaterialTopLayer;
	public Sprite m_SpriteTopLayer;

	public Color m_PrimaryColor = Color.white;
	public Color m_SecondaryColor = Color.yellow;
	public Material m_SharedMaterialShadeAbove;

	public EProceduralGenerationType m_ProceduralGenerationType;


	public SlopeParams() {}
	
	/// <summary>
	/// Copies each field; the material and sprite references are shared with the source.
	/// </summary>
	public SlopeParams(SlopeParams param) {
		m_SharedMaterial = param.m_SharedMaterial;
		m_SharedMaterialTopLayer = param.m_SharedMaterialTopLayer;
		m_SharedMaterialShadeAbove = param.m_SharedMaterialShadeAbove;
		m_SpriteTopLayer = param.m_SpriteTopLayer;
		m_TopLayer = param.m_TopLayer;
		m_PrimaryColor = param.m_PrimaryColor;
		m_ProceduralGenerationType = param.m_ProceduralGenerationType;
		m_SecondaryColor = param.m_SecondaryColor;
	}
}
#endregion

public class SlopeKeypoint {
	public Vector2 position = Vector2.zero;
	public float groundHeight;
	/// <summary>
	/// Copies share this object rather than cloning it, so a change to it affects every keypoint
	/// derived from the same source.
	/// </summary>
	public SlopeParams slopeParams;
	public int index;
	
	public SlopeKeypoint(Vector2 _position, float _groundHeight, SlopeParams _slopeParams) {
		position = _position;
		groundHeight = _groundHeight;
		slopeParams = _slopeParams;
	}

	public SlopeKeypoint(SlopeKeypoint slopeKeypoint) {
		this.position = slopeKeypoint.position;
		this.groundHeight = slopeKeypoint.groundHeight;
		this.slopeParams = slopeKeypoint.slopeParams;
		this.index = slopeKeypoint.index + 1;
	}
	
	public SlopeKeypoint Set(SlopeKeypoint slopeKeypoint) {
		this.position = slopeKeypoint.position;
		this.groundHeight = slopeKeypoint.groundHeight;
		this.slopeParams = slopeKeypoint.slopeParams;
		this.index = slopeKeypoint.index;
		return this;
	}
}
