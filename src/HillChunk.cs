/*
 * Builds three meshes for one stretch of hill from the keypoint list: a body strip hanging below
 * the surface, a thin top-layer strip along the surface, and a shade strip above it (or, in flat
 * mode, one quad). SetDistanceChunk sizes all arrays through GenerateArrays, and it must run
 * before CreateRender, whose coroutine fills them slice by slice with helperRenderAddSlice. The
 * coroutine then uploads each mesh on its own frame and enables the renderers. The horizontal
 * texture position is read from the slope owner at the start and written back at the end, so the
 * next chunk built continues from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class HillChunk : MonoBehaviour
{
    private Transform m_Transform;

    /// <summary>
    /// Body strip vertices, two per slice: the upper edge, then the bottom edge.
    /// </summary>
    private Vector3[] m_Vertices;
    private Vector2[] m_UVs;
    private Color[] m_Colors;
    private int[] m_Indices;
    /// <summary>
    /// Six indices for the flat shade quad, allocated only when the slope owner has bShadeAboveFlat
    /// set.
    /// </summary>
    private int[] m_IndicesShadeAboveFlat;
    
    private Vector3[] m_TopLayerVertices;
    private Vector2[] m_TopLayerUVs;
    /// <summary>
    /// Second UV channel holding the running texture X and the world-space Y of each top-layer
    /// vertex.
    /// </summary>
    private Vector2[] m_TopLayerUVsNoise;

    private Vector3[] m_ShadeAboveVertices;
    private Vector2[] m_ShadeAboveUVs;

    private MeshFilter m_MeshFilter;
    public MeshFilter m_MeshFilterTopLayer;
    private Renderer m_Renderer;
    public Renderer m_RendererTopLayer;
    public MeshFilter m_MeshFilterShadeAbove;
    public Renderer m_RendererShadeAbove;

    /// <summary>
    /// Starts at -1 so the first SetDistanceChunk call with a non-negative distance always differs
    /// and allocates the arrays.
    /// </summary>
    int m_NbSegmentsRenderer = -1;

    private int m_NbKeypoints;
    /// <summary>
    /// Awake adds 30 placeholder keypoints, so code that indexes this list reads slots that already
    /// exist.
    /// </summary>
    private List<SlopeKeypoint> m_Keypoints = new List<SlopeKeypoint>(50);
    Slope m_Slope;
    HillChunk m_NextHillChunk;

    float m_OffsetFromFirstKeypoint;
    float m_DistanceKeypoints;

    /// <summary>
    /// Write cursors reset at the start of each build, each advancing by two per slice.
    /// </summary>
    int m_IndexCreatingRenderer;
    int m_IndexVertices;
    int m_IndexUVs;
    int m_IndexColors;

    int m_IndexTopLayerVertices;
    int m_IndexTopLayerUVs;
    int m_IndexTopLayerUVsNoise;

    int m_IndexShadeAboveVertices;
    int m_IndexShadeAboveUVs;

    //Cache
    float m_InverseTopLayerTextureHeight = 1;
    /// <summary>
    /// x holds the sprite rect's yMax and y holds yMin + 5, both in texels, for the top and bottom
    /// V of the top-layer strip.
    /// </summary>
    Vector2 m_SpriteTopLayerRectYminMax = Vector2.zero;
    float m_ChunkPosY;
    /// <summary>
    /// Depth of the body strip below the surface: 70 for the main slope, 30 otherwise.
    /// </summary>
    float m_BottomDist = 30;
    float m_LastUVsX;
    bool m_bShadeAboveFlat;
    float m_ShadeAboveHeight = 10;

    #region Get / Set
    public Transform GetTransform()
    {
        return m_Transform;
    }
    public Renderer RendererTopLayer
    {
        get
        {
            return m_RendererTopLayer;
        }
    }
    public void SetDistanceChunk(float dist)
    {
        // Worked example: dist 40 with NbSlicePerMeter 2 gives 20 segments. The arrays are
        // reallocated only when this count changes.
        int nbSegments = Mathf.RoundToInt(dist / SlopeOwner.NbSlicePerMeter);
        if (nbSegments != m_NbSegmentsRenderer)
        {
            m_NbSegmentsRenderer = nbSegments;
            GenerateArrays();
        }
    }
    //-------------------------------------------------------------
    public int NbKeypoints
    {
        get { return m_NbKeypoints; }
        set { m_NbKeypoints = value; }
    }

    //-------------------------------------------------------------
    public Slope SlopeOwner
    {
        get { return m_Slope; }
        set { m_Slope = value; }
    }

    //-------------------------------------------------------------
    public HillChunk NextHillChunk
    {
        get { return m_NextHillChunk; }
        set { m_NextHillChunk = value; }
    }

    //-------------------------------------------------------------
    public float OffsetFromFirstKeypoint
    {
        get { return m_OffsetFromFirstKeypoint; }
        set { m_OffsetFromFirstKeypoint = value; }
    }

    //-------------------------------------------------------------
    public float DistanceKeypoints
    {
        get { return m_DistanceKeypoints; }
        set { m_DistanceKeypoints = value; }
    }

    //-------------------------------------------------------------
    public List<SlopeKeypoint> getKeypoints()
    {
        return m_Keypoints;
    }

    //-------------------------------------------------------------
    public float GetBoundMaxX()
    {
        // Right edge of the chunk: its local X plus the horizontal span of its keypoints.
        return m_Transform.localPosition.x + m_DistanceKeypoints;
    }

    /// <summary>
    /// Converts the running X into U: U rises by 1 for every 12.8 units of X.
    /// </summary>
    static float s_InverseTextureSize = 0.078125f;
    #endregion

    void Awake()
    {
        m_Renderer = GetComponent<Renderer>();
        m_Transform = GetComponent<Transform>();
        //We init with 30 keypoints
        AddKeypoints(30);

        m_MeshFilter = GetComponent<MeshFilter>();
    }
    /// <summary>
    /// Each slice has two vertices, so n segments need (n + 1) * 2 vertices and 6 * n indices. For
    /// example, 20 segments give 42 vertices and 120 indices.
    /// </summary>
    public void GenerateArrays()
    {
        int verticesCount = (m_NbSegmentsRenderer + 1) * 2;
        m_Vertices = new Vector3[verticesCount];
        m_UVs = new Vector2[verticesCount];
        m_Colors = new Color[verticesCount];

        m_TopLayerVertices = new Vector3[verticesCount];
        m_TopLayerUVs = new Vector2[verticesCount];
        m_TopLayerUVsNoise = new Vector2[verticesCount];

        // Flat mode uses a fixed quad as wide as the chunk, from y -5 up to ShadeAboveHeight, with
        // V 1 at the bottom and 0 at the top.
        if (SlopeOwner.bShadeAboveFlat)
        {
            m_ShadeAboveVertices = new Vector3[4];
            m_ShadeAboveUVs = new Vector2[4];
            m_IndicesShadeAboveFlat = new int[6]; ;

            m_ShadeAboveVertices[0] = new Vector3(0.0f, -5.0f, 0.0f);
            m_ShadeAboveVertices[1] = new Vector3(SlopeOwner.DistanceChunk, -5.0f, 0.0f);
            m_ShadeAboveVertices[2] = new Vector3(SlopeOwner.DistanceChunk, SlopeOwner.ShadeAboveHeight, 0.0f);
            m_ShadeAboveVertices[3] = new Vector3(0.0f, SlopeOwner.ShadeAboveHeight, 0.0f);
            m_ShadeAboveUVs[0] = new Vector2(0.0f, 1.0f);
            m_ShadeAboveUVs[1] = new Vector2(0.0f, 1.0f);
            m_ShadeAboveUVs[2] = new Vector2(0.0f, 0.0f);
            m_ShadeAboveUVs[3] = new Vector2(0.0f, 0.0f);
            m_IndicesShadeAboveFlat[0] = 0;
            m_IndicesShadeAboveFlat[1] = 2;
            m_IndicesShadeAboveFlat[2] = 1;
            m_IndicesShadeAboveFlat[3] = 0;
            m_IndicesShadeAboveFlat[4] = 3;
            m_IndicesShadeAboveFlat[5] = 2;
        }
        else
        {
            m_ShadeAboveVertices = new Vector3[verticesCount];
            m_ShadeAboveUVs = new Vector2[verticesCount];
        }


        for (int i = 0; i < verticesCount; i++)
        {
            m_Vertices[i] = Vector3.zero;
            m_UVs[i] = Vector2.zero;
            m_Colors[i] = Color.white;

            m_TopLayerVertices[i] = Vector3.zero;
            m_TopLayerUVs[i] = Vector2.zero;
            m_TopLayerUVsNoise[i] = Vector2.zero;

            if (!SlopeOwner.bShadeAboveFlat)
            {
                m_ShadeAboveVertices[i] = Vector3.zero;
                m_ShadeAboveUVs[i] = Vector2.zero;
            }
        }

        int nbIndices = m_NbSegmentsRenderer * 6;
        m_Indices = new int[nbIndices];
        int indiceIndex = 0;
        // Each segment joins the previous slice (v-2 upper, v-1 lower) to the current one (v
        // upper, v+1 lower) with the triangles (v, v-1, v-2) and (v, v+1, v-1). The same index
        // buffer serves every strip that uses this layout.
        for (int v = 2; v < verticesCount; v += 2)
        {
            m_Indices[indiceIndex++] = v;
            m_Indices[indiceIndex++] = v - 1;
            m_Indices[indiceIndex++] = v - 2;

            m_Indices[indiceIndex++] = v;
            m_Indices[indiceIndex++] = v + 1;
            m_Indices[indiceIndex++] = v - 1;

        }
    }
    public void AddKeypoints(int nbKeypointsToAdd)
    {
        for (int i = 0; i < nbKeypointsToAdd; i++)
        {
            m_Keypoints.Add(new SlopeKeypoint(Vector2.zero, 0.0f, null));
        }
    }

    /// <summary>
    /// Floored modulo, so the result takes the sign of b: Modf(-1, 4) = -1 - 4 * floor(-0.25) = 3.
    /// </summary>
    float Modf(float a, float b)
    {
        return (a - b * Mathf.Floor(a / b));
    }

    public void OnMoveFromPool()
    {
        enabled = true;
    }
    /// <summary>
    /// Stopping the coroutines halts a build in progress, so it cannot re-enable the renderers
    /// after the chunk has been pooled.
    /// </summary>
    public void OnMoveToPool()
    {
        enabled = false;
        StopAllCoroutines();
        m_RendererShadeAbove.enabled = false;
        m_RendererTopLayer.enabled = false;
        m_Renderer.enabled = false;
    }

    #region CreateRender
    public void CreateRender()
    {

        // When the layer is hidden nothing is rebuilt, and the renderers keep their current
        // enabled state.
        if (!SlopeOwner.bShowLayer)
            return;
        StartCoroutine(CreateRendererFlow());
    }
    IEnumerator CreateRendererFlow()
    {
        // The cursors go back to zero so this build overwrites the arrays from the first slot.
        m_IndexCreatingRenderer = 0;
        m_IndexVertices = 0;
        m_IndexUVs = 0;
        m_IndexColors = 0;
        m_IndexTopLayerVertices = 0;
        m_IndexTopLayerUVs = 0;
        m_IndexTopLayerUVsNoise = 0;

        m_IndexShadeAboveVertices = 0;
        m_IndexShadeAboveUVs = 0;

        SlopeOwner.SetSortingOrder(m_Renderer);
        SlopeOwner.SetSortingOrder(m_RendererTopLayer);
        SlopeOwner.SetSortingOrder(m_RendererShadeAbove);

        if (SlopeOwner.IsMain())
        {
            m_BottomDist = 70;
        }
        else
        {
            m_BottomDist = 30;
        }

        m_Renderer.sharedMaterial = m_Keypoints[0].slopeParams.m_SharedMaterial;
        m_RendererTopLayer.sharedMaterial = m_Keypoints[0].slopeParams.m_SharedMaterialTopLayer;
        m_RendererShadeAbove.sharedMaterial = m_Keypoints[0].slopeParams.m_SharedMaterialShadeAbove;

        //Cache
        if (m_RendererTopLayer.sharedMaterial != null)
        {
            m_InverseTopLayerTextureHeight = 1.0f / SlopeOwner.SlopeParams.m_SpriteTopLayer.texture.height;

            m_SpriteTopLayerRectYminMax.x = SlopeOwner.SlopeParams.m_SpriteTopLayer.rect.yMax;
            m_SpriteTopLayerRectYminMax.y = SlopeOwner.SlopeParams.m_SpriteTopLayer.rect.yMin + 5;
        }

        m_bShadeAboveFlat = SlopeOwner.bShadeAboveFlat;
        m_ShadeAboveHeight = SlopeOwner.ShadeAboveHeight;
        m_ChunkPosY = m_Transform.position.y;
        m_LastUVsX = SlopeOwner.LastUVsX;


        // Each yield spreads the work across frames: setup, then sampling, then one upload per
        // mesh.
        yield return 0;

        // Worked example: a span of 40 over 20 segments places a slice every 2 units.
        float deltaX = m_DistanceKeypoints / m_NbSegmentsRenderer;

        // Starts at the first pair of keypoints, so at least two keypoints are required.
        SlopeKeypoint keypoint0 = m_Keypoints[m_IndexCreatingRenderer];
        SlopeKeypoint keypoint1 = m_Keypoints[++m_IndexCreatingRenderer];

        float dx = keypoint1.position.x - keypoint0.position.x;
        float ymid = (keypoint0.position.y + keypoint1.position.y) * 0.5f;
        // Cosine easing, y = ymid + ampl * cos(PI * d): d = 0 gives keypoint0's y and d = 1 gives
        // keypoint1's y. For y values 4 and 0, ymid is 2 and ampl is 2, giving 4, 2 and 0 at d =
        // 0, 0.5 and 1.
        float ampl = (keypoint0.position.y - keypoint1.position.y) * 0.5f;

        Vector3 pt = Vector3.zero;
        pt.x = m_OffsetFromFirstKeypoint;

        for (int i = 0; i <= m_NbSegmentsRenderer; i++)
        {
            // Moves to the next keypoint pair while the sample is past keypoint1. The NbKeypoints
            // bound keeps the index valid, and past the last keypoint d clamps to 1, so the height
            // stays flat.
            while (pt.x > keypoint1.position.x && m_IndexCreatingRenderer + 1 < NbKeypoints)
            {
                keypoint0 = keypoint1;
                keypoint1 = m_Keypoints[++m_IndexCreatingRenderer];
                dx = keypoint1.position.x - keypoint0.position.x;
                ymid = (keypoint0.position.y + keypoint1.position.y) * 0.5f;
                ampl = (keypoint0.position.y - keypoint1.position.y) * 0.5f;
            }

            float d = Mathf.Clamp01((pt.x - keypoint0.position.x) / dx); // Distance between the 2 keypoint
            pt.y = ymid + ampl * Mathf.Cos(Mathf.PI * d);

            // pt.x is measured from the first keypoint. The offset is removed for the chunk-local
            // vertex and then restored so sampling continues in keypoint space.
            pt.x -= m_OffsetFromFirstKeypoint;

            helperRenderAddSlice(pt);

            pt.x += m_OffsetFromFirstKeypoint;

            pt.x += deltaX;

        }

        yield return 0;
        // Dividing the last U back out gives that slice's running X. For example, a start of 100
        // and a last local X of 40 store 140 for the next chunk.
        SlopeOwner.LastUVsX = m_UVs[m_UVs.Length - 1].x / s_InverseTextureSize;
        // The body mesh is uploaded only when the first keypoint's params supply a material.
        if (m_Keypoints[0].slopeParams.m_SharedMaterial)
        {
            Mesh currentMesh = m_MeshFilter.sharedMesh;
            if (currentMesh == null)
            {
                m_MeshFilter.mesh = new Mesh();
                currentMesh = m_MeshFilter.sharedMesh;
                currentMesh.MarkDynamic();
            }

            currentMesh.Clear();
            currentMesh.vertices = m_Vertices;
            currentMesh.triangles = m_Indices;
            currentMesh.colors = m_Colors;
            currentMesh.RecalculateBounds();
        }

        yield return 0;
        // The top layer is uploaded only when its thickness is positive, and it reuses the body's
        // index buffer because its vertex layout is the same.
        if (m_Keypoints[0].slopeParams.m_TopLayer > 0)
        {
            Mesh currentMeshTopLayer = m_MeshFilterTopLayer.sharedMesh;
            if (currentMeshTopLayer == null)
            {
                m_MeshFilterTopLayer.mesh = new Mesh();
                currentMeshTopLayer = m_MeshFilterTopLayer.sharedMesh;
            }

            currentMeshTopLayer.Clear();
            currentMeshTopLayer.vertices = m_TopLayerVertices;
            currentMeshTopLayer.triangles = m_Indices;
            currentMeshTopLayer.uv = m_TopLayerUVs;
            currentMeshTopLayer.uv2 = m_TopLayerUVsNoise;
            currentMeshTopLayer.RecalculateBounds();
        }

        yield return 0;
        Mesh currentMeshShadeAbove = m_MeshFilterShadeAbove.sharedMesh;
        if (currentMeshShadeAbove == null)
        {
            m_MeshFilterShadeAbove.mesh = new Mesh();
            currentMeshShadeAbove = m_MeshFilterShadeAbove.sharedMesh;
            currentMeshShadeAbove.MarkDynamic();
        }

        currentMeshShadeAbove.Clear();
        currentMeshShadeAbove.vertices = m_ShadeAboveVertices;
        // Flat mode draws the fixed quad; otherwise the shade strip uses the strip indices.
        currentMeshShadeAbove.triangles = m_bShadeAboveFlat ? m_IndicesShadeAboveFlat : m_Indices;
        currentMeshShadeAbove.uv = m_ShadeAboveUVs;
        currentMeshShadeAbove.RecalculateBounds();


        // The renderers are shown only after every upload has run, so a partly built chunk is
        // never drawn.
        m_Renderer.enabled = true;
        m_RendererTopLayer.enabled = true;
        m_RendererShadeAbove.enabled = true;

    }
    /// <summary>
    /// Writes two vertices per slice into each array. With surface 5, top-layer thickness 1 and
    /// bottom depth 30, the top layer spans 5 down to 3.95 and the body spans 4 down to -25.
    /// </summary>
    void helperRenderAddSlice(Vector3 pt)
    {
        float xuv = pt.x + m_LastUVsX;
        float wuv = xuv * s_InverseTextureSize;

        float deltaY = m_Keypoints[0].slopeParams.m_TopLayer;

        m_TopLayerVertices[m_IndexTopLayerVertices].x = pt.x;
        m_TopLayerVertices[m_IndexTopLayerVertices++].y = pt.y;
        m_TopLayerUVsNoise[m_IndexTopLayerUVsNoise].x = xuv;
        m_TopLayerUVsNoise[m_IndexTopLayerUVsNoise++].y = pt.y + m_ChunkPosY;
        // pt is a struct copy, so lowering it here does not affect the caller, which restores X
        // afterwards.
        pt.y -= deltaY;
        m_TopLayerVertices[m_IndexTopLayerVertices].x = pt.x;
        // The extra 0.05 pushes the top layer's lower edge slightly below the body's upper edge.
        m_TopLayerVertices[m_IndexTopLayerVertices++].y = pt.y - 0.05f;
        m_TopLayerUVsNoise[m_IndexTopLayerUVsNoise].x = xuv;
        m_TopLayerUVsNoise[m_IndexTopLayerUVsNoise++].y = pt.y + m_ChunkPosY;

        m_TopLayerUVs[m_IndexTopLayerUVs].x = wuv;
        m_TopLayerUVs[m_IndexTopLayerUVs++].y = m_SpriteTopLayerRectYminMax.x * m_InverseTopLayerTextureHeight;
        m_TopLayerUVs[m_IndexTopLayerUVs].x = wuv;
        m_TopLayerUVs[m_IndexTopLayerUVs++].y = m_SpriteTopLayerRectYminMax.y * m_InverseTopLayerTextureHeight;

        if (!m_bShadeAboveFlat)
        {
            // The shade strip rises from the body's upper edge by ShadeAboveHeight, with V 0 at
            // its top and 1 at its base.
            m_ShadeAboveVertices[m_IndexShadeAboveVertices].x = pt.x;
            m_ShadeAboveVertices[m_IndexShadeAboveVertices++].y = pt.y + m_ShadeAboveHeight;
            m_ShadeAboveVertices[m_IndexShadeAboveVertices].x = pt.x;
            m_ShadeAboveVertices[m_IndexShadeAboveVertices++].y = pt.y;

            m_ShadeAboveUVs[m_IndexShadeAboveUVs].x = 0;
            m_ShadeAboveUVs[m_IndexShadeAboveUVs++].y = 0.0f;

            m_ShadeAboveUVs[m_IndexShadeAboveUVs].x = 0;
            m_ShadeAboveUVs[m_IndexShadeAboveUVs++].y = 1.0f;
        }


        m_Vertices[m_IndexVertices].x = pt.x;
        m_Vertices[m_IndexVertices++].y = pt.y;
        // Adding deltaY back places the bottom edge at the surface minus m_BottomDist, whatever
        // the top-layer thickness.
        float bot = (pt.y - m_BottomDist + deltaY);
        m_Vertices[m_IndexVertices].x = pt.x;
        m_Vertices[m_IndexVertices++].y = bot;

        // Vertex colours run from white at the upper edge to 0.25 grey at the bottom, blending
        // across the strip's depth.
        m_Colors[m_IndexColors].r = 1.0f;
        m_Colors[m_IndexColors].g = 1.0f;
        m_Colors[m_IndexColors++].b = 1.0f;
        m_Colors[m_IndexColors].r = 0.25f;
        m_Colors[m_IndexColors].g = 0.25f;
        m_Colors[m_IndexColors++].b = 0.25f;


        m_UVs[m_IndexUVs].y = 1.0f; m_UVs[m_IndexUVs++].x = wuv;
        // V runs from 1 at the upper edge to the strip's height at the bottom. For example, a
        // depth of 30 and a thickness of 1 give V = 29.
        m_UVs[m_IndexUVs].y = Mathf.Abs(pt.y - bot); m_UVs[m_IndexUVs++].x = wuv;


    }
    #endregion
}
