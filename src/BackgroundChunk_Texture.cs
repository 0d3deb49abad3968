/*
 * Background chunk that draws a strip of m_NbRepeat quads side by side as one dynamic mesh. Awake
 * allocates the vertex, colour, UV and index buffers and fills the fixed UVs and triangles once.
 * CreateRender, run when the chunk leaves the pool, takes the owning BackgrounLayer_Texture's
 * material, sorting order and size, lays out the positions and colours, and uploads them to the
 * mesh. GetMaxBoundX reports the strip's right end from the width cached there.
 */
using UnityEngine;

public class BackgroundChunk_Texture : IBackgroundChunk 
{
	private Vector3[]										m_Vertices;
	private int[]											m_Indices;
	private Vector2[]										m_UVs;
	private Color[]											m_Colors;
		
	private MeshFilter										m_MeshFilter;
	private Renderer										m_Renderer;
	
	/// <summary>
	/// The buffers are sized from this value once in Awake.
	/// </summary>
	private int												m_NbRepeat = 10;

	/// <summary>
	/// Stays -1 until the first CreateRender, so GetMaxBoundX called before then returns a point
	/// left of the position.
	/// </summary>
	private float											m_Width = -1f;
	
	void Awake()
	{
		m_Renderer = GetComponent<Renderer>();
		m_MeshFilter = GetComponent<MeshFilter>();

		if (m_Indices == null)
		{
			// With 10 repeats this gives 20 triangles, 40 vertices (4 per quad) and 60 indices.
			int nbTriangles = m_NbRepeat * 2;
			int nbVertices = nbTriangles * 2;
			m_Vertices = new Vector3[nbVertices];
			m_Colors = new Color[nbVertices];
			m_UVs = new Vector2[nbVertices];
			m_Indices = new int[nbTriangles * 3];
			
			int currentIndex = 0;
			int currentTriangleIndex = 0;
			int currentUV = 0;
			for (int i = 0; i < m_NbRepeat; i++)
			{
				//////////////////////////////////////////////////////////
				for (int j = 0; j < 4; j++)
				{
					int id = i * 4 + j;
					m_Vertices[id] = Vector3.zero;
					m_UVs[id] = Vector2.zero;
				}
				//////////////////////////////////////////////////////////
				// UV
				m_UVs[currentUV++] = new Vector2(0, 1);
				m_UVs[currentUV++] = new Vector2(0, 0);
				m_UVs[currentUV++] = new Vector2(1, 1);
				m_UVs[currentUV++] = new Vector2(1, 0);
				
				// Triangles (0,2,1) and (1,2,3) are clockwise when seen from negative z, which
				// Unity renders as front faces.
				m_Indices[currentTriangleIndex++] = currentIndex + 0;
				m_Indices[currentTriangleIndex++] = currentIndex + 2;
				m_Indices[currentTriangleIndex++] = currentIndex + 1;
				m_Indices[currentTriangleIndex++] = currentIndex + 1;
				m_Indices[currentTriangleIndex++] = currentIndex + 2;
				m_Indices[currentTriangleIndex++] = currentIndex + 3;

				currentIndex += 4;
			}
		}
	}
	
	//////////////////////////////////////////////////////////////
	// 
	public override void SetShowLayer(bool bShow)
	{
		m_Renderer.enabled = bShow;
	}
	
	public override void OnMoveToPool()
	{
		m_Renderer.enabled = false;
		base.enabled = false;
	}
	
	public override void OnMoveFromPool()
	{
		base.enabled = true;
		CreateRender();
	}
	
	public override float GetMaxBoundX()
	{
		return transform.position.x + m_Width * m_NbRepeat;
	}
	
	public override void SetSharedMaterial(Material material)
	{
		m_Renderer.sharedMaterial = material;
	}
	
	public override Material GetSharedMaterial()
	{
		return m_Renderer.sharedMaterial;
	}
	
	public override void CreateRender()
	{
		int indexVertices = 0;
		int indexColor = 0;
		/////
		BackgrounLayer_Texture layer = BackgroundLayerOwner as BackgrounLayer_Texture;
		
		m_Renderer.sharedMaterial = layer.SharedMaterial;
		layer.SetSortingOrder(m_Renderer);
		
		m_Renderer.enabled = true;
		
		Vector2 layerSize = layer.Size;
		//to avoid "gaps" between texture chunk
		m_Width = layerSize.x;

		for (int i = 0; i < m_NbRepeat; i++)
		{
			// With a size of 10 by 10, quad 3 spans x 30 to 40 and y 0 to 10, and the whole strip
			// is 100 wide.
			float xMin = i * layerSize.x; //bottom left corner
			float xMax = xMin + layerSize.x; //top right
			
			//Vertices
			m_Vertices[indexVertices].x = xMin;
			m_Vertices[indexVertices++].y = layerSize.y;
			
			m_Vertices[indexVertices].x = xMin;
			m_Vertices[indexVertices++].y = 0;
			
			m_Vertices[indexVertices].x = xMax;
			m_Vertices[indexVertices++].y = layerSize.y;
			
			m_Vertices[indexVertices].x = xMax;
			m_Vertices[indexVertices++].y = 0;
			
			//Color, top then bottom, for each side of the quad
			for (int side = 0; side < 2; side++)
			{
				// Top vertices get black and bottom vertices white, while alpha stays at the
				// array's default of 0.
				m_Colors[indexColor].r = 0;
				m_Colors[indexColor].g = 0;
				m_Colors[indexColor++].b = 0;
				
				m_Colors[indexColor].r = 1.0f;
				m_Colors[indexColor].g = 1.0f;
				m_Colors[indexColor++].b = 1.0f;
			}
		}
		
		Mesh mesh = m_MeshFilter.sharedMesh;
		// The first render creates a mesh and marks it dynamic for repeated rewrites; later
		// renders reuse it.
		if (mesh == null)
		{
			m_MeshFilter.mesh = new Mesh();
			mesh = m_MeshFilter.sharedMesh;
			mesh.MarkDynamic();
		}
		// Clearing first keeps the old triangle list from being checked against the new vertices.
		mesh.Clear();
		
		mesh.vertices = m_Vertices;
		mesh.triangles = m_Indices;
		mesh.uv = m_UVs;
		mesh.colors = m_Colors;
		
		// Bounds are recomputed so culling matches the new quads.
		mesh.RecalculateBounds();
	}
}
