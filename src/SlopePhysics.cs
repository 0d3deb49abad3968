/*
 * Builds ground collision for the slope just ahead of the shuttle. When the shuttle's x plus 30
 * passes the last sampled x, Update samples 51 points along the slope's half-cosine segments. It
 * closes them into a band reaching m_DistanceKeypoints below and writes it into one of two
 * PolygonCollider2Ds in turn. Each pass resumes at the keypoint and offset where the last one
 * ended, generating keypoints when it runs out.
 */
using UnityEngine;

public class SlopePhysics : MonoBehaviour
{

    public Slope m_SlopeOwner = null;


    private static int s_NbSegmentsPhysics = 50;
    private Vector2[] m_ColliderPoints = null;          // to create polygon
    public PolygonCollider2D[] m_PolygonColliders = null;     // 2 polygon to change each update, I don't know why...
    private int m_LastKeypointIndex = 0;                // Last keypoint set to polygon
    private float m_DistanceOnKeypointUsed = 0f;        // Offset to apply to next position in the slope
    private int m_IndexPolygonCollider = 0;             // Which polygon do we change ? there is 2
    private float m_LastPosHandledX = 0f;               // last position handled
    private float m_DistanceKeypoints = 50f;            // Value to make deep the land


    private void Awake()
    {
        // 51 surface points (50 segments plus one) and two bottom corners make 53 entries.
        int nbSegments = s_NbSegmentsPhysics + 1 + 2; // 2 bounds
        m_ColliderPoints = new Vector2[nbSegments];
        for (int i = 0; i < nbSegments; i++)
            m_ColliderPoints[i] = Vector2.zero;
    }

    // Update is called once per frame
    void Update()
    {

        ShuttlePlayerController shuttlePlayerController = ShuttlePlayerController.Instance();
        if (shuttlePlayerController)
        {
            if (shuttlePlayerController.GetTransform().position.x + 30f > m_LastPosHandledX) // 30 = shuttle width
            {
                int indexPoint = 0;

                // Starts one keypoint behind the pawn's segment, but never before the keypoint the
                // previous pass stopped at.
                m_LastKeypointIndex = Mathf.Max(m_LastKeypointIndex, shuttlePlayerController.Pawn.KeypointIndexSlopeMin - 1);// little bit behind for the shuttle

                // With the defaults, 50 / 50 = 1 unit between samples, so each pass covers 50
                // units of x.
                float distXBetweenPoints = m_DistanceKeypoints / SlopePhysics.s_NbSegmentsPhysics;
                SlopeKeypoint lastKeypoint = m_SlopeOwner.Keypoints[m_LastKeypointIndex];
                SlopeKeypoint nextKeypoint = m_SlopeOwner.Keypoints[++m_LastKeypointIndex];
                float firstKeypointDistX = nextKeypoint.position.x - lastKeypoint.position.x;
                float Y_moyen = (lastKeypoint.position.y + nextKeypoint.position.y) * 0.5f;
                float ampliY = (lastKeypoint.position.y - nextKeypoint.position.y) * 0.5f;

                Vector3 position = lastKeypoint.position;
                position.x += m_DistanceOnKeypointUsed; // distance from last position


                for (int i = 0; i <= s_NbSegmentsPhysics; i++)
                {
                    // Advances segments until position.x lies within the current one, recomputing
                    // the cosine terms; keypoints are generated first when the next one is
                    // missing.
                    while (position.x > nextKeypoint.position.x)
                    {
                        if (m_LastKeypointIndex + 1 >= m_SlopeOwner.Keypoints.Count)
                        {
                            m_SlopeOwner.generateKeypoints();
                        }
                        lastKeypoint = nextKeypoint;
                        nextKeypoint = m_SlopeOwner.Keypoints[++m_LastKeypointIndex];
                        firstKeypointDistX = nextKeypoint.position.x - lastKeypoint.position.x;
                        Y_moyen = (lastKeypoint.position.y + nextKeypoint.position.y) * 0.5f;
                        ampliY = (lastKeypoint.position.y - nextKeypoint.position.y) * 0.5f;
                    }

                    // with this distance from last keypoint
                    // we can apply cos function for Y position
                    float currentKeypointDistX = Mathf.Clamp01((position.x - lastKeypoint.position.x)/ firstKeypointDistX);
                    position.y = Y_moyen + ampliY * Mathf.Cos(Mathf.PI * currentKeypointDistX);
                    m_ColliderPoints[indexPoint].x = position.x;
                    m_ColliderPoints[indexPoint++].y = position.y;

                    // Recorded on every sample, so after the loop they hold the final point. The
                    // next pass starts exactly there, sharing that point.
                    m_DistanceOnKeypointUsed = position.x - lastKeypoint.position.x;
                    m_LastPosHandledX = position.x;

                    position.x += distXBetweenPoints;
                }


                // 2 last bottom PolygonCollider2D
                m_ColliderPoints[m_ColliderPoints.Length - 2].x = m_ColliderPoints[m_ColliderPoints.Length - 3].x;
                // Bottom corners sit m_DistanceKeypoints under the last and first surface points;
                // the polygon closes from the last entry back to point 0.
                m_ColliderPoints[m_ColliderPoints.Length - 2].y = m_ColliderPoints[m_ColliderPoints.Length - 3].y - m_DistanceKeypoints;
                m_ColliderPoints[m_ColliderPoints.Length - 1].x = m_ColliderPoints[0].x;
                m_ColliderPoints[m_ColliderPoints.Length - 1].y = m_ColliderPoints[0].y - m_DistanceKeypoints;


                // Undoes the pre-increment so the index again names the segment start that
                // m_DistanceOnKeypointUsed is measured from.
                m_LastKeypointIndex--;


                m_PolygonColliders[m_IndexPolygonCollider].points = m_ColliderPoints;
                m_PolygonColliders[m_IndexPolygonCollider].enabled = true;
                // Alternates 0 and 1. The collider written in the previous pass keeps its points
                // and is not disabled here, so the span behind stays solid.
                m_IndexPolygonCollider = (m_IndexPolygonCollider + 1) % 2;

            }
        }
    }
}
