/*
 * Layer holding the quad size, 10 by 10 by default, from which texture chunks build their strips.
 */
using UnityEngine;

public class BackgrounLayer_Texture : IBackgroundLayerChunk
{
	[SerializeField]
	Vector2 									m_Size = new Vector2(10, 10);

	public Vector2 Size
	{
		get { return m_Size; }
	}
}
