using UnityEngine;
using System.Collections.Generic;

public class BackgroundLayer_Sprites : IBackgroundLayerChunk
{
	[SerializeField]//so that we can save it in prefab but don't want to edit it in Inspector
	private List<Sprite>									m_Sprites = new List<Sprite>();
	public List<Sprite>										Sprites { get { return m_Sprites; } }
	
	public float											m_Scale = 1.0f;
	
	private int m_LastSpriteUsed = -1;	
	
	public int LastSpriteUsed
	{
		get { return m_LastSpriteUsed; }
		set { m_LastSpriteUsed = value; }
	}
}
