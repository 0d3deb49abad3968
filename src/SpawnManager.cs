/*
 * Walks along a Slope's keypoints and asks randomly chosen ISpawnerFactory components on this
 * GameObject to place items every m_DeltaX along each segment. Awake disables the component, so
 * nothing runs until Reset enables it; Start then gathers the factories and draws the first one
 * before Update runs. Update keeps its progress in m_LastKeypointIndex and m_LastPosX between
 * frames, and stops at LastKeypoint by destroying its own GameObject.
 */
using UnityEngine;

/// <summary>
/// This class is responsible of spawning the objects of the level
/// slope's prefab after slope's prefab.
/// </summary>
public class SpawnManager : MonoBehaviour
{
    /// <summary>
    /// The spawner factories.
    /// </summary>
    private ISpawnerFactory[] m_SpawnerFactories;

    /// <summary>
    /// Full activated
    /// </summary>
    public bool m_bActive = true;
    public bool bActive { get { return m_bActive; } set { m_bActive = value; } }

	public int m_LevelMin;
    public int LevelMin { get { return m_LevelMin; } set { m_LevelMin = value; } }

    /// <summary>
    /// Slope's prefab.
    /// </summary>
    public Slope m_Slope;

	private SlopeKeypoint m_FirstKeypoint;
    /// <summary>
    /// Setting the first keypoint also moves the segment cursor, so the first segment examined
    /// starts at that keypoint; for example, index 4 gives m_LastKeypointIndex 5, which is the
    /// segment from keypoint 4 to keypoint 5.
    /// </summary>
    public SlopeKeypoint FirstKeypoint { get { return m_FirstKeypoint; } set { m_FirstKeypoint = value; 

            if (m_FirstKeypoint != null)
                m_LastKeypointIndex = m_FirstKeypoint.index + 1;
        } }

	private SlopeKeypoint m_LastKeypoint;
	public SlopeKeypoint LastKeypoint { get { return m_LastKeypoint; } set { m_LastKeypoint = value; } }


    private ISpawnerFactory m_NextSpawnerFactory;

    /// <summary>
    /// The distance between two spawn item (like a Coin)
    /// </summary>
    private float m_DeltaX = 1.0f;
    private float m_LastPosX = -10000;
    private int m_LastKeypointIndex = 1;

    private void Awake()
    {
        enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        m_SpawnerFactories = GetComponents<ISpawnerFactory>();
        FindNextSpawnerFactory();
    }

    /// <summary>
    /// Reset this instance.
    /// </summary>
    public void Reset(SlopeKeypoint firstKeypoint)
    {
        // The first keypoint is only taken while the component is still disabled, so later calls
        // keep the current position and only clear the end keypoint and the X cursor.
        if (!enabled)
        {
            FirstKeypoint = firstKeypoint;
            enabled = true;
        }
        LastKeypoint = null;
        m_LastPosX = -1000.0f;
    }

    private void FindNextSpawnerFactory()
    {
        // Random
        int nbChance = 0;
        foreach (ISpawnerFactory spawnerFactory in m_SpawnerFactories)
        {
            nbChance += spawnerFactory.NbChancesToBeSelected;
        }
        // This is a weighted pick. With weights 2 and 3 the total is 5 and number becomes 1..5
        // after the increment; values 1-2 select the first factory and 3-5 the second. A factory
        // with weight 0 is never picked.
        int number = Random.Range(0, nbChance);

        number++;

        foreach (ISpawnerFactory spawnerFactory in m_SpawnerFactories)
        {
            number -= spawnerFactory.NbChancesToBeSelected;

            if (number <= 0)
            {
                m_NextSpawnerFactory = spawnerFactory;
                break;
            }
        }
    }

    void Update()
    {
		if( m_LevelMin >= GameAchievementManager.Instance().GetLevel() )
			return;

        if (!m_bActive || m_FirstKeypoint == null)
            return;

        if (m_Slope.transform.rotation.x != 0.0f)
            return;

        float maxScreenX = GameCamera.Singleton.BoundScreenMaxX;
        while (m_LastKeypointIndex < m_Slope.Keypoints.Count)
        {
            SlopeKeypoint keypointA = m_Slope.Keypoints[m_LastKeypointIndex - 1];
            Vector2 a = keypointA.position;
            m_LastPosX = Mathf.Max(a.x, m_LastPosX);

            if (m_FirstKeypoint.index <= keypointA.index)
            {
                // Reaching the end keypoint ends this spawner for good: it disables itself and
                // destroys its GameObject.
                if ( m_LastKeypoint != null && m_LastKeypoint.index <= keypointA.index )
                {
                    enabled = false;
                    Destroy(gameObject);
                    return;
                }

                Vector2 b = m_Slope.Keypoints[m_LastKeypointIndex].position;

                while (m_LastPosX < b.x)
                {
                    // Positions are local to the slope, so adding the slope's X gives the world X.
                    // Spawning pauses 45 units past the right screen bound and keeps both cursors
                    // for a later frame.
                    if (m_LastPosX + m_Slope.transform.position.x > maxScreenX + 45)
                    {
                        return;
                    }

                    m_LastPosX += m_DeltaX;
                    Vector3 spawnPosition = new Vector3(m_LastPosX, Slope.GetSlopeHeight(a, b, m_LastPosX), 0.0f);
                    Vector2 upDirection = Slope.GetSlopeDirection(a, b, m_LastPosX);

                    SpawnerFactoryArgument spawnArg = new SpawnerFactoryArgument();
                    spawnArg.position = spawnPosition;

                    spawnArg.position.x += m_Slope.transform.position.x;
                    spawnArg.position.y += m_Slope.transform.position.y;

                    // The normal is (y, -x) of the slope direction, a quarter turn clockwise.
                    spawnArg.normalUp.x = upDirection.y;
                    spawnArg.normalUp.y = -upDirection.x;
                    spawnArg.slope = m_Slope;
                    spawnArg.indexKeypoint = m_LastKeypointIndex - 1;
                    spawnArg.keypointA = a;
                    spawnArg.keypointB = b;

                    // A successful spawn skips the factory's extra distance and draws a new
                    // factory. A refusal leaves the same factory to try again one m_DeltaX further
                    // on.
                    if( m_NextSpawnerFactory.Spawn(spawnArg) )
                    {
                        m_LastPosX += m_NextSpawnerFactory.GetDistanceAfterSpawn();
                        FindNextSpawnerFactory();
                    }
                }
            }

            ++m_LastKeypointIndex;
        }
    }
}
