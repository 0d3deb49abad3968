/*
 * Builds and renders a procedurally generated hill line from a growing list of keypoints, as
 * either the main slope or a background layer. Keypoints come from a KeypointGenerator on demand.
 * Each frame Update pools HillChunks that have scrolled past the left bound and appends new ones,
 * each filled by readKeypoints, until the right bound is covered. Between two keypoints the height
 * follows half a cosine, which the static helpers evaluate. On the main slope, reaching
 * m_ChangeLevelAtX inserts a transition and new level params.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class Slope : IBackgroundLayer
{
    /// <summary>
    /// Set in Start by the main slope only; it is null until then.
    /// </summary>
    private static Slope s_InstanceMainSlope = null;
    public static Slope InstanceMainSlope()
    {
        return s_InstanceMainSlope;
    }

    public float ScaleAIWolf
    {
        get
        {
            return m_ScaleAIWolf;
        }

        set
        {
            m_ScaleAIWolf = value;
        }
    }

    private KeypointGenerator m_KeypointGenerator = null;
    private Transform m_Transform = null;

    // -------------------------------------------------
    // SERIALIZED_VARIABLES
    // -------------------------------------------------

    private bool m_bPickRandomLevel = false;

    public GameObject m_HillChunkPrefab = null;
    public GameObject m_ChangeLevelTriggerPrefab = null;
    public GameObject m_ChangeBoundsTriggerPrefab = null;

    private List<Color> m_PrimaryColorsPerLevel = new List<Color>(15);

    // SLOPE_PARAMS
    [SerializeField]
    private SlopeParams m_SlopeParams = new SlopeParams();    // Manage color,material and proceduralGenerationType

    public bool m_bBackground = false;  // true => background slope | flase => main slope
    public float m_ScaleAIWolf = 1f;

    public float m_NbSlicePerMeter = 1.25f;


    // -------------------------------------------------
    // END SERIALIZED_VARIABLES
    // -------------------------------------------------

    public bool m_bShadeAboveFlat = true;
    public float m_ShadeAboveHeight = 10f;

    private SpawnManager[] m_SpawnManagers = null;

    public bool bShadeAboveFlat
    {
        get { return m_bShadeAboveFlat; }
    }

    public float ShadeAboveHeight
    {
        get { return m_ShadeAboveHeight; }
    }

    public Color GetPrimaryColor(int level)
    {
        // level counts from 1: the first main-slope ChangeLevelInternal appends index 0, and each
        // later one appends the next index.
        return m_PrimaryColorsPerLevel[level - 1];
    }

    public bool IsMain()
    {
        return !m_bBackground;
    }

    public SlopeParams SlopeParams
    {
        get { return m_SlopeParams; }
    }

    public float NbSlicePerMeter
    {
        get { return m_NbSlicePerMeter; }
    }

    private List<HillChunk> m_HillChunks = new List<HillChunk>();
    private List<HillChunk> m_PoolHillChunks = new List<HillChunk>();

    /// <summary>
    /// Main-slope x at which generateKeypoints starts the next level. It is float.MaxValue until
    /// ChangeLevelOnKeypoint sets it, and it stays there when the first level runs in menu or
    /// tutorial mode.
    /// </summary>
    private float m_ChangeLevelAtX = float.MaxValue;


    private float m_LastUVsX = 0f; // for cycle 0->1 to give consistent UVs between hill chunks

    private List<SlopeKeypoint> m_Keypoints = new List<SlopeKeypoint>();       // Define slope
    /// <summary>
    /// Index just past the keypoint the next chunk starts from: readKeypoints begins at
    /// m_IndexKeypoints - 1, so the value 1 makes the first chunk start at keypoint 0. SetShowLayer
    /// resets it together with the list.
    /// </summary>
    private int m_IndexKeypoints = 1;   // internal generation

    public List<HillChunk> getHillChunks() { return m_HillChunks; }

    public float LastUVsX
    {
        get { return m_LastUVsX; }
        set { m_LastUVsX = value;  }
    }

    private int m_Level = 0;

    private bool m_bReady = false;
    /// <summary>
    /// Return true if the slope is ready to play.
    /// </summary>
    public bool bReady
    {
        get { return m_bReady; }
    }

    /// <summary>
    /// List of keypoints that define the slope.
    /// </summary>
    public List<SlopeKeypoint> Keypoints
    {
        get { return m_Keypoints;  }
    }

    private int m_LastKeypointPastByShuttle = -1;
    /// <summary>
    /// Last keypoint index past by the shuttle.
    /// </summary>
    public int LastKeypointPastByShuttle
    { get { return m_LastKeypointPastByShuttle; } }

    /// <summary>
    /// Caches the generator and transform, then seeds the keypoint list. The main slope registers
    /// the static instance, seeds a keypoint, runs the first level change on it and only then
    /// notifies the shuttle controller; a background slope only seeds.
    /// </summary>
    private void Start()
    {
        m_KeypointGenerator = GetComponent<KeypointGenerator>();
        m_Transform = GetComponent<Transform>();

        if (IsMain())
        {
            s_InstanceMainSlope = this;
        }

        // add 1 shitty keypoint at the start for the min bound
        if (IsMain())
        {
            // The seed lies one unit left of the camera's min bound at height 0 with ground height
            // 0. ChangeLevelOnKeypoint reads the last keypoint, so the seed must be added first.
            float X = GameCamera.Singleton.BoundScreenMinX - 1f;
            SlopeKeypoint firstKeypoint = new SlopeKeypoint(new Vector2(X, 0f), 0f, null);
            firstKeypoint.groundHeight = 0f;
            m_KeypointGenerator.AddKeypoint(m_Keypoints, firstKeypoint);

            ChangeLevelOnKeypoint();

            ShuttlePlayerController.Instance().OnMainSlopeReady(this);
        }
        else
        {
            SlopeKeypoint firstKeypoint = new SlopeKeypoint(new Vector2(GameCamera.Singleton.BoundScreenMinX, 0f), 0f, null);
            firstKeypoint.slopeParams = this.SlopeParams;
            m_KeypointGenerator.AddKeypoint(m_Keypoints, firstKeypoint);
        }
    
    }

    public void StartGameplay()
    {
    }

    /// <summary>
    /// Horizontal length each HillChunk is asked to cover; readKeypoints receives it as the
    /// distance to copy.
    /// </summary>
    public int m_DistanceChunk = 100;          // Distance between 2 chunks, rendering parameter
    public int DistanceChunk
    { get { return m_DistanceChunk;  } }

    protected override void Update()
    {
        base.Update();

        if (bShowLayer == false)
        {
            return;
        }
        // add or remove hill chunks in bound
        // only if not IsMain() because Background class manage it, need bounds first
        if (IsMain() || Background.Instance().bReady)
        {
            float boundMinX = GameCamera.Singleton.BoundScreenMinX;
            float boundMaxX = GameCamera.Singleton.BoundScreenMaxX;

            // Chunks stay in ascending x order, so only the front one can have left the screen.
            // Its bound is shifted by the slope's local x before comparing, and the loop repeats
            // until the front chunk still reaches into view.
            while (m_HillChunks.Count > 0 && m_HillChunks[0].GetBoundMaxX() + m_Transform.localPosition.x < boundMinX)
            {
                MoveHillChunkBackToPool(m_HillChunks[0]);
            }

            // Appends until the last chunk reaches 15 units past the right bound; an empty list
            // always gets a first chunk.
            while (m_HillChunks.Count == 0 || m_HillChunks[m_HillChunks.Count - 1].GetBoundMaxX() + m_Transform.localPosition.x < boundMaxX + 15f)
            {
                AddNewChunk();
            }

            // Set after the first pass that covered the screen; this class never clears it.
            m_bReady = true;
        }
    }

    /// <summary>
    /// Showing the layer restarts generation from scratch: every chunk is pooled, the keypoints and
    /// read state are cleared, and a new seed is added for the next Update to build from. Hiding
    /// only pools the chunks and keeps the keypoints.
    /// </summary>
    protected override void SetShowLayer(bool bShow)
    {
        if (bShow)
        {
            while (m_HillChunks.Count != 0)
                MoveHillChunkBackToPool(m_HillChunks[0]);
            m_Keypoints.Clear();
            m_IndexKeypoints = 1;
            m_OffsetFromLastKeypoint = 0f;
            // The seed x is the camera's min bound minus the slope's world x, which places it at
            // the screen's left edge in the slope's own coordinates.
            SlopeKeypoint firstKeypoint = new SlopeKeypoint(new Vector2(-m_Transform.position.x + GameCamera.Singleton.BoundScreenMinX, 0f), 0f, null);
            firstKeypoint.slopeParams = this.SlopeParams;
            m_KeypointGenerator.AddKeypoint(m_Keypoints, firstKeypoint);
        }
        else
        {
            while (m_HillChunks.Count != 0)
                MoveHillChunkBackToPool(m_HillChunks[0]);
        }
    }

    /// <summary>
    /// Moves the slope and the parent of every registered pawn by the same delta, so the pawns keep
    /// their place on the terrain as the layer scrolls.
    /// </summary>
    public override void translate(float translateX, float translateY)
    {
        base.transform.Translate(translateX, translateY, 0);

        foreach (var v in m_PawnOnSlope)
        {
            v.GetTransformParent().Translate(translateX, translateY, 0);
        }
    }

    /// <summary>
    /// Add pawn
    /// </summary>
    public void AddPawn(ShuttlePawn pawn)
    {
        m_PawnOnSlope.Add(pawn);
        // A pawn is tinted with the shared material color when it registers; this is skipped while
        // no shared material is set.
        if (SlopeParams.m_SharedMaterial != null)
        {
            pawn.UpdatePawnsOnSlopeChange(SlopeParams.m_SharedMaterial.color);
        }
    }

    /// <summary>
    /// Remove pawn
    /// </summary>
    public void RemovePawn(ShuttlePawn pawn)
    {
        m_PawnOnSlope.Remove(pawn);
    }

    /// <summary>
    /// Pushes the shared material color to every registered pawn. ChangeLevelInternal calls it
    /// after each level's params are set.
    /// </summary>
    public void UpdatePawns()
    {
        foreach (var v in m_PawnOnSlope)
        {
            v.UpdatePawnsOnSlopeChange(SlopeParams.m_SharedMaterial.color);
        }
    }

    /// <summary>
    /// Read the slope keypoints (generate if need) until distance
    /// </summary>
    public void readKeypoints(HillChunk hillChunk, float distance)
    {
        // The chunk records its start offset past its first keypoint (the leftover from the
        // previous chunk) and its nominal length. The read target grows by that leftover because
        // chunk x is measured from the first keypoint.
        hillChunk.OffsetFromFirstKeypoint = m_OffsetFromLastKeypoint;
        hillChunk.DistanceKeypoints = distance;
        distance += m_OffsetFromLastKeypoint;

        List<SlopeKeypoint> keypoints = hillChunk.getKeypoints();

        int index = 0;

        // make sure there is enough m_Keypoints to read
        while (m_IndexKeypoints >= m_Keypoints.Count)
        {
            generateKeypoints();
        }
        // Chunk keypoint objects are reused between pool trips; AddKeypoints(50) is called
        // whenever slot index is missing, before that slot is filled.
        if (index >= keypoints.Count)
            hillChunk.AddKeypoints(50);
        
        SlopeKeypoint lastKeypointFromList = m_Keypoints[m_IndexKeypoints - 1];

        // The start keypoint is copied and rebased to x = 0. Every later copy has the same x
        // subtracted, so the chunk's keypoints are local to its first one.
        SlopeKeypoint firstKeypoint = keypoints[index++].Set(lastKeypointFromList);
        float firstKeypointOffsetX = firstKeypoint.position.x;
        firstKeypoint.position.x = 0f;

        Vector2 firstKeypointOffset = new Vector2(firstKeypointOffsetX, 0f);

        // Copies until the last keypoint lies past distance, with at least two so there is one
        // segment. Example with distance 100 and rebased x 0, 40, 90, 130: 40 and 90 pass the test
        // and 130 ends the loop, giving four keypoints.
        while (keypoints[index - 1].position.x <= distance || index < 2)
        {
            if (m_IndexKeypoints >= m_Keypoints.Count)
            {
                generateKeypoints();
            }
            if (index >= keypoints.Count)
                hillChunk.AddKeypoints(50);
            SlopeKeypoint keypoint = keypoints[index++].Set(m_Keypoints[m_IndexKeypoints++]);
            keypoint.position -= firstKeypointOffset;
        }

        // The last keypoint at or before distance starts the segment the chunk ends in. The
        // remaining distance into that segment becomes the next chunk's offset: in the example,
        // 100 - 90 = 10.
        float lastKeypointX = keypoints[index - 2].position.x;
        m_OffsetFromLastKeypoint = distance - lastKeypointX;
        // Stepping back makes the next chunk start at the keypoint at 90, so consecutive chunks
        // share their final segment.
        m_IndexKeypoints--;

        // whatever the distance we always return at least one hill
        hillChunk.NbKeypoints = index;
    }

    /// <summary>
    /// Reuses the most recently pooled chunk, or instantiates a new one under the slope. In both
    /// cases OnMoveFromPool runs before the chunk is returned.
    /// </summary>
    HillChunk GetHillChunkFromPool()
    {
        HillChunk hillChunk = null;
        if (m_PoolHillChunks.Count > 0)
        {
            hillChunk = m_PoolHillChunks[m_PoolHillChunks.Count - 1];
            m_PoolHillChunks.RemoveAt(m_PoolHillChunks.Count - 1);
        }
        else
        {
            GameObject goHill = GameObject.Instantiate(m_HillChunkPrefab, m_Transform.position, Quaternion.identity);
            Transform transHill = goHill.transform;
            transHill.parent = m_Transform;
            transHill.position = Vector3.zero;
            transHill.localRotation = Quaternion.identity;
            hillChunk = goHill.GetComponent<HillChunk>();
        }

        hillChunk.OnMoveFromPool();

        return hillChunk;
    }

    /// <summary>
    /// Calls OnMoveToPool, then moves the chunk from the active list to the pool. Update and
    /// SetShowLayer always pass the front chunk.
    /// </summary>
    void MoveHillChunkBackToPool(HillChunk hillChunk)
    {
        hillChunk.OnMoveToPool();

        m_HillChunks.Remove(hillChunk);
        m_PoolHillChunks.Add(hillChunk);
    }

    void AddNewChunk()
    {
        HillChunk hillChunk = GetHillChunkFromPool();

        hillChunk.SlopeOwner = this;

        // The first chunk starts at keypoint 0's x. Each later chunk starts at the previous
        // chunk's max bound and is linked from it through NextHillChunk.
        if (m_HillChunks.Count == 0)
        {
            hillChunk.GetTransform().localPosition = new Vector3(m_Keypoints[0].position.x, 0, 0);
        }
        else
        {
            hillChunk.GetTransform().localPosition = new Vector3(m_HillChunks[m_HillChunks.Count - 1].GetBoundMaxX(), 0, 0);
            m_HillChunks[m_HillChunks.Count - 1].NextHillChunk = hillChunk;
        }

        // Order matters: the length is set, readKeypoints fills the keypoints, and only then is
        // the render built from them.
        hillChunk.SetDistanceChunk(m_DistanceChunk);
        readKeypoints(hillChunk, m_DistanceChunk);

        hillChunk.CreateRender();

        m_HillChunks.Add(hillChunk);
    }

    /// <summary>
    /// Scans from keypoint 0 for the first keypoint at or past x whose height is not below the next
    /// one's, a crest or a flat start. It generates keypoints whenever the next one is missing, so
    /// it keeps extending the slope until a match appears; the Vector2 comes back with z = 0.
    /// </summary>
    public Vector3 FindNextHillUp(float x)
    {
        int indexKeypoint = 0;
        while (true)
        {
            if (indexKeypoint + 1 >= m_Keypoints.Count)
                generateKeypoints();     // make sure there is at least one hill in range

            if (m_Keypoints[indexKeypoint].position.x >= x && m_Keypoints[indexKeypoint].position.y >= m_Keypoints[indexKeypoint + 1].position.y)
            {
                return m_Keypoints[indexKeypoint].position;
            }

            indexKeypoint++;
        }
    }

    /// <summary>
    /// Walks forward from keypointIndexMin to the first keypoint at or past x and evaluates the
    /// segment that ends there. keypointIndexMin is updated so calls with rising x resume where the
    /// last one stopped. Because i - 1 is read, the start must be at least 1 unless x lies beyond
    /// keypoint 0. If x is past every keypoint, nothing is written.
    /// </summary>
    public void GetSlopeHeightDirection(float x, ref int keypointIndexMin, ref float height, ref Vector2 direction)
    {
        for (int i = keypointIndexMin, imax = m_Keypoints.Count; i < imax; ++i)
        {
            if (x <= m_Keypoints[i].position.x)
            {
                keypointIndexMin = i;
                GetSlopeHeightDirection(m_Keypoints[i - 1].position, m_Keypoints[i].position, x, out height, out direction);
                return;
            }
        }
    }

    /// <summary>
    /// Same search, but it generates keypoints when it runs off the end, so it always finds a
    /// segment. It also outputs the ground height and the clamped fraction of x along the segment.
    /// </summary>
    public void GetSlopeHeightDirectionBaseHeight(float x, ref int keypointIndexMin, ref float height, ref Vector2 direction, ref float baseHeight, ref float percentSlope)
    {

        for (int i = keypointIndexMin; ; ++i)
        {
            if (i >= m_Keypoints.Count)
                generateKeypoints();
            if (x <= m_Keypoints[i].position.x)
            {
                keypointIndexMin = i;
                GetSlopeHeightDirection(m_Keypoints[i - 1].position, m_Keypoints[i].position, x, out height, out direction);
                baseHeight = GetSlopeBaseHeight(m_Keypoints[i - 1], m_Keypoints[i], x, out percentSlope);
                return;
            }
        }
    }

    /// <summary>
    /// Half a cosine: cos runs from 1 to -1, so the height moves from keypoint0.y to keypoint1.y
    /// with flat ends. For y 10 to 4 the middle is 7 and the amplitude 3, so fraction 0.5 gives 7.
    /// Because the fraction is clamped, x outside the segment returns the nearer end's height.
    /// </summary>
    public static float GetSlopeHeight(Vector2 keypoint0, Vector2 keypoint1, float x)
    {
        float firstKeypointDistX = keypoint1.x - keypoint0.x;
        float currentKeypointDistX = Mathf.Clamp01((x - keypoint0.x)/ firstKeypointDistX);
        float Y_moyen = (keypoint0.y + keypoint1.y) * 0.5f;
        float ampliY = (keypoint0.y - keypoint1.y) * 0.5f;
        float height = Y_moyen + ampliY * Mathf.Cos(Mathf.PI * currentKeypointDistX);
        return height;
    }

    /// <summary>
    /// Linear blend of the ground heights by the clamped fraction; ground 0 and 6 at fraction 0.5
    /// give 3.
    /// </summary>
    public static float GetSlopeBaseHeight(SlopeKeypoint keypoint0, SlopeKeypoint keypoint1, float x)
    {
        float firstKeypointDistX = keypoint1.position.x - keypoint0.position.x;
        float currentKeypointDistX = Mathf.Clamp01((x - keypoint0.position.x) / firstKeypointDistX);
        return Mathf.Lerp(keypoint0.groundHeight, keypoint1.groundHeight, currentKeypointDistX);
    }

    public static float GetSlopeBaseHeight(SlopeKeypoint keypoint0, SlopeKeypoint keypoint1, float x, out float percent)
    {
        float firstKeypointDistX = keypoint1.position.x - keypoint0.position.x;
        percent = Mathf.Clamp01((x - keypoint0.position.x) / firstKeypointDistX);
        return Mathf.Lerp(keypoint0.groundHeight, keypoint1.groundHeight, percent);
    }

    /// <summary>
    /// Approximates the tangent by sampling the cosine at x's fraction and 0.1 further, then
    /// normalizing the difference. Near the end the window is pinned to 0.9 to 1, so fraction 0.95
    /// samples 0.9 and 1.0. The low end is not clamped, so x before keypoint0 samples the curve
    /// beyond the segment.
    /// </summary>
    public static Vector2 GetSlopeDirection(Vector2 keypoint0, Vector2 keypoint1, float x)
    {
        
        // here we compute positions on the cosin function and then math the derivative of it
        // description of cosin function slope talks about moyen high and amplitude for distance to the moyen high
        // we implemented directly to be faster

        float firstKeypointDistX = keypoint1.x - keypoint0.x;
        float currentKeypointDistX_withoutClamp = (x - keypoint0.x) / firstKeypointDistX;

        float Y_moyen = (keypoint0.y + keypoint1.y) * 0.5f;
        float ampliY = (keypoint0.y - keypoint1.y) * 0.5f;


        float currentPositionAnticipate = 0.1f;


        float currentKeypointDistXMinClamped = currentKeypointDistX_withoutClamp;
        float currentKeypointDistXMaxClamped = currentKeypointDistXMinClamped + currentPositionAnticipate;
        if (currentKeypointDistXMaxClamped > 1f)
        {
            currentKeypointDistXMaxClamped = 1f;
            currentKeypointDistXMinClamped = 1f - currentPositionAnticipate;
        }

        Vector2 position0 = new Vector2(keypoint0.x + firstKeypointDistX * currentKeypointDistXMinClamped, Y_moyen + ampliY * Mathf.Cos(Mathf.PI * currentKeypointDistXMinClamped));
        Vector2 position1 = new Vector2(keypoint0.x + firstKeypointDistX * currentKeypointDistXMaxClamped, Y_moyen + ampliY * Mathf.Cos(Mathf.PI * currentKeypointDistXMaxClamped));

        Vector2 direction = position1 - position0;
        direction.Normalize();
        return direction;
    }

    /// <summary>
    /// Same tangent sampling as GetSlopeDirection, plus the height at x.
    /// </summary>
    public static void GetSlopeHeightDirection(Vector2 keypoint0, Vector2 keypoint1, float x, out float height, out Vector2 direction)
    {

        // here we compute positions on the cosin function and then math the derivative of it
        // description of cosin function slope talks about moyen high and amplitude for distance to the moyen high
        // we implemented directly to be faster

        float firstKeypointDistX = keypoint1.x - keypoint0.x;
        float currentKeypointDistX_withoutClamp = (x - keypoint0.x) / firstKeypointDistX;

        float Y_moyen = (keypoint0.y + keypoint1.y) * 0.5f;
        float ampliY = (keypoint0.y - keypoint1.y) * 0.5f;

        // Unlike GetSlopeHeight, the fraction is not clamped here, so x outside the segment
        // follows the cosine onward.
        height = Y_moyen + ampliY * Mathf.Cos(Mathf.PI * currentKeypointDistX_withoutClamp);


        float currentPositionAnticipate = 0.1f;


        float currentKeypointDistXMinClamped = currentKeypointDistX_withoutClamp;
        float currentKeypointDistXMaxClamped = currentKeypointDistXMinClamped + currentPositionAnticipate;
        if (currentKeypointDistXMaxClamped > 1f)
        {
            currentKeypointDistXMaxClamped = 1f;
            currentKeypointDistXMinClamped = 1f - currentPositionAnticipate;
        }

        Vector2 position0 = new Vector2(keypoint0.x + firstKeypointDistX * currentKeypointDistXMinClamped, Y_moyen + ampliY * Mathf.Cos(Mathf.PI * currentKeypointDistXMinClamped));
        Vector2 position1 = new Vector2(keypoint0.x + firstKeypointDistX * currentKeypointDistXMaxClamped, Y_moyen + ampliY * Mathf.Cos(Mathf.PI * currentKeypointDistXMaxClamped));

        direction = position1 - position0;
        direction.Normalize();
    }

    private float m_OffsetFromLastKeypoint = 0f;

    /// <summary>
    /// Advances to the next level and schedules the one after it. bRoadFromMain is taken before any
    /// random pick, so the first call always builds the opening road. Once random mode starts
    /// (infinite run, or past level 10), it stays on, and each later level is drawn from 2 to 10
    /// because the int Random.Range excludes 11.
    /// </summary>
    private void ChangeLevelOnKeypoint()
    {
        ++m_Level;
        bool bRoadFromMain = m_Level == 1;
        if (m_bPickRandomLevel || GameModeManager.Singleton.CurrentGameMode is GMInfiniteRun || m_Level > 10)
        {
            m_bPickRandomLevel = true;
            m_Level = UnityEngine.Random.Range(2, 11);
        }

        m_KeypointGenerator.SetLevel(m_Level);

        SlopeKeypoint lastKeypoint = m_Keypoints[m_Keypoints.Count - 1];

        if (bRoadFromMain)
        {

            // Menu and tutorial runs leave the threshold at float.MaxValue, so no later change
            // happens. Other modes schedule the next change 1000 units past the last keypoint.
            if (!(GameModeManager.Singleton.CurrentGameMode is GMMenuRun) && !(GameModeManager.Singleton.CurrentGameMode is GMTuto))
            {
                m_ChangeLevelAtX = lastKeypoint.position.x + 1000f;
            }
            ChangeLevelInternal(lastKeypoint, false);
        }
        else
        {
            GenerateMainSlopeKeypointsChangeLevel();
            // The 1400 is measured from the keypoint that was last before the transition keypoints
            // were appended.
            m_ChangeLevelAtX = lastKeypoint.position.x + 1400f;
        }
    }

    /// <summary>
    /// Places a level trigger at x with y = 0, carrying the new level's params.
    /// </summary>
    private void SpawnTriggerChangeLevel(float x, SlopeParams param)
    {
        GameObject go = GameObject.Instantiate(m_ChangeLevelTriggerPrefab, new Vector3(x, 0, 0), Quaternion.identity);
        TriggerChangeBackground trigger = go.GetComponent<TriggerChangeBackground>();
        trigger.ChangeSlopeParams = param;
    }

    /// <summary>
    /// The main slope rolls new colors and a generation type and attaches them to keypoint. A
    /// background slope attaches its own params object directly.
    /// </summary>
    public void ChangeLevelInternal(SlopeKeypoint keypoint, bool bSpawnTrigger)
    {

        if (IsMain())
        {
            // Random hue at full saturation and brightness; a forced primary color other than
            // black replaces it.
            HSBColor hsb = new HSBColor(UnityEngine.Random.Range(0f, 1f), 1f, 1f);
            if (Game.Instance().ForcedPrimaryColor != Color.black)
            {
                hsb = new HSBColor(Game.Instance().ForcedPrimaryColor);
            }
            SlopeParams.m_PrimaryColor = hsb.ToColor();
            m_PrimaryColorsPerLevel.Add(SlopeParams.m_PrimaryColor);
            SlopeParams.m_SecondaryColor = GameUtils.getSecondaryColor(SlopeParams.m_PrimaryColor);
            
            // Procedural generation type
            if (Game.Instance().ProceduralGenerationType != EProceduralGenerationType.None)
            {
                SlopeParams.m_ProceduralGenerationType = Game.Instance().ProceduralGenerationType;
            }
            else
            {
                EProceduralGenerationType lastProceduralGenerationType = SlopeParams.m_ProceduralGenerationType;
                // Rerolls values 0 to 2, cast to the enum, until the type differs from the
                // previous one, so two levels in a row never share a random type.
                do
                {
                    SlopeParams.m_ProceduralGenerationType = (EProceduralGenerationType)UnityEngine.Random.Range(0, 3);
                } while (lastProceduralGenerationType == SlopeParams.m_ProceduralGenerationType);
            }

            // A separate SlopeParams object, so the next level's writes to this slope's fields do
            // not reach this keypoint.
            keypoint.slopeParams = new SlopeParams(SlopeParams);

            // Only spawned when requested and past x 300; the opening road passes false.
            if (bSpawnTrigger && keypoint.position.x > 300f && keypoint.slopeParams != null)
                SpawnTriggerChangeLevel(keypoint.position.x, keypoint.slopeParams);
        }
        else
        {
            keypoint.slopeParams = SlopeParams;
        }
        UpdatePawns();

        // Child spawn managers are looked up once, on the first level change, and reset to
        // keypoint 0 at that point.
        if (m_SpawnManagers == null)
        {
            m_SpawnManagers = GetComponentsInChildren<SpawnManager>();
            foreach (var spawnManager in m_SpawnManagers)
            {
                spawnManager.Reset(m_Keypoints[0]);
            }
        }
    }

    /// <summary>
    /// The main slope first checks whether its last keypoint has reached m_ChangeLevelAtX and, if
    /// so, inserts the transition before generating. Without a generator nothing happens.
    /// </summary>
    public void generateKeypoints()
    {
        if (m_KeypointGenerator)
        {
            if (IsMain() && m_Keypoints[m_Keypoints.Count - 1].position.x >= m_ChangeLevelAtX)
            {
                ChangeLevelOnKeypoint();
            }
            m_KeypointGenerator.GenerateKeypoint(m_Keypoints);
        }
    }


    /// <summary>
    /// Appends the transition between levels after zeroing the ground height of the current last
    /// keypoint. With unit (20, 30) and a last x of 500, it adds x 520, y 30 with a bounds trigger;
    /// then x 720, y 0 carrying the new level and its trigger; then x 1020, y 0 with a second
    /// bounds trigger. Finally the generator's variations are reset.
    /// </summary>
    public void GenerateMainSlopeKeypointsChangeLevel()
    {
        // 1 road from main
        SlopeKeypoint lastKeypoint = m_Keypoints[m_Keypoints.Count - 1];
        lastKeypoint.groundHeight = 0f;

        lastKeypoint = new SlopeKeypoint(lastKeypoint);
        lastKeypoint.position.x += m_KeypointGenerator.KeypointUnitDistMultiplied.x;
        lastKeypoint.position.y = m_KeypointGenerator.KeypointUnitDistMultiplied.y;
        m_KeypointGenerator.AddKeypoint(m_Keypoints, lastKeypoint);

        GameObject.Instantiate(m_ChangeBoundsTriggerPrefab, new Vector3(lastKeypoint.position.x, 0, 0), Quaternion.identity);


        // ChangeLevelInternal runs before AddKeypoint, so the keypoint already carries its params
        // when it is added.
        lastKeypoint = new SlopeKeypoint(lastKeypoint);
        lastKeypoint.position.x += m_KeypointGenerator.KeypointUnitDistMultiplied.x * 10;
        lastKeypoint.position.y -= m_KeypointGenerator.KeypointUnitDistMultiplied.y;
        ChangeLevelInternal(lastKeypoint, true);
        m_KeypointGenerator.AddKeypoint(m_Keypoints, lastKeypoint);


        lastKeypoint = new SlopeKeypoint(lastKeypoint);
        lastKeypoint.position.x += m_KeypointGenerator.KeypointUnitDistMultiplied.x * 15;
        m_KeypointGenerator.AddKeypoint(m_Keypoints, lastKeypoint);



        GameObject.Instantiate(m_ChangeBoundsTriggerPrefab, new Vector3(lastKeypoint.position.x, 0, 0), Quaternion.identity);


        m_KeypointGenerator.ResetRandomVariationsUp();
        m_KeypointGenerator.ResetRandomVariationsDown();
    }

    /// <summary>
    /// Pawns registered through AddPawn; translate moves them along with the slope and UpdatePawns
    /// recolors them.
    /// </summary>
    private List<ShuttlePawn> m_PawnOnSlope = new List<ShuttlePawn>();
}
