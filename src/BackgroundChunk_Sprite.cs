/*
 * Background chunk that draws one sprite from its owning BackgroundLayer_Sprites. Leaving the pool
 * re-runs CreateRender, which applies the layer's scale and sorting order and picks a random
 * sprite other than the one the layer used last; entering the pool hides and disables the chunk.
 */
using UnityEngine;

public class BackgroundChunk_Sprite : IBackgroundChunk 
{
	private SpriteRenderer									m_SpriteRenderer;
	public SpriteRenderer									spriteRenderer { get { return m_SpriteRenderer; } }

	void Awake()
	{
		m_SpriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	//////////////////////////////////////////////////////////////
	// 
	public override void SetShowLayer(bool bShow)
	{
		m_SpriteRenderer.enabled = bShow;
	}
	
	public override void OnMoveToPool()
	{
		m_SpriteRenderer.enabled = false;
		base.enabled = false;
	}
	
	public override void SetSharedMaterial(Material material)
	{
		m_SpriteRenderer.sharedMaterial = material;
	}
	
	public override Material GetSharedMaterial()
	{
		return m_SpriteRenderer.sharedMaterial;
	}
	
	public override void OnMoveFromPool()
	{
		base.enabled = true;
		CreateRender();
	}
	
	public override void CreateRender()
	{
		BackgroundLayer_Sprites layer = BackgroundLayerOwner as BackgroundLayer_Sprites;
		
		transform.localScale = new Vector3(layer.m_Scale, layer.m_Scale, 1);
		layer.SetSortingOrder(spriteRenderer.GetComponent<Renderer>());
		
		//Avoid taking twice the same consecutively
		int nextIndex;
		// LastSpriteUsed belongs to the layer and is shared by its chunks: with 3 sprites and the
		// last one at index 1, draws repeat until they give 0 or 2, and with a single sprite the
		// loop exits at once.
		do
		{
			nextIndex = Random.Range(0, layer.Sprites.Count);
		}while (nextIndex == layer.LastSpriteUsed && layer.Sprites.Count != 1);
		layer.LastSpriteUsed = nextIndex;
		spriteRenderer.sprite = layer.Sprites[nextIndex];

		m_SpriteRenderer.enabled = true;
	}
	
	public override float GetMaxBoundX()
	{
		// Distance from the pivot to the sprite's right edge, scaled: max.x 2.5 at scale 2 puts
		// the bound 5 units right of the position.
		float width = spriteRenderer.sprite.bounds.max.x * (BackgroundLayerOwner as BackgroundLayer_Sprites).m_Scale;
		return transform.position.x + width;
	}
}
