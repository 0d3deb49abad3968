/*
 * Shows the local player's standing on today's global leaderboard in a sibling Text component.
 * Start creates the leaderboard query and, if enabled, calls LoadScores. LoadScores authenticates
 * the local user first when needed and then loads scores. The async callbacks only write
 * m_RankStr, and Update copies that string into the Text whenever they differ. The message moves
 * from connecting to finding, then ends as a rank line, a greeting for unranked players or an
 * offline notice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class RankFinder : MonoBehaviour
{
    ILeaderboard m_Leaderboard = null;
    Text m_Text;
    [SerializeField]
    bool m_bLoadAtStartup = true;

    string m_RankStr = "Connecting to the pack...";

    void Start()
    {
        if (m_Leaderboard == null)
        {
            m_Leaderboard = Social.CreateLeaderboard();
            m_Leaderboard.id = "YOUR_LEADERBOARD_ID";
            m_Leaderboard.timeScope = TimeScope.Today;
            m_Leaderboard.userScope = UserScope.Global;
        }

        m_Text = GetComponent<Text>();

        if (m_bLoadAtStartup)
        {
            LoadScores();
        }
    }

    void Update()
    {
        // Comparing first avoids reassigning the Text every frame while the string is unchanged.
        if (m_Text.text != m_RankStr)
        {
            m_Text.text = m_RankStr;
        }
    }

    public void LoadScores()
    {
        if (!Social.localUser.authenticated)
        {
            Debug.Log("[Social] RankFinder: user authenticating");
            m_RankStr = "Connecting to the pack...";
            Social.localUser.Authenticate((bool result) =>
            {
                if (result)
                {
                    Debug.Log("[Social] RankFinder: user authenticated");
                    // load scores should work now
                    LoadScoresInternal();
                }
                else
                {
                    Debug.Log("[Social] RankFinder: user authentication failed");
                    m_RankStr = "Go online to see your rank in the pack.";
                }
            });
        }
        else
        {
            LoadScoresInternal();
        }

    }

    void LoadScoresInternal()
    {
        m_RankStr = "Finding your rank in the pack...";

        Debug.Log("[Social] RankFinder: loading scores");
        m_Leaderboard.LoadScores(result =>
        {
            if (result)
            {
                Debug.Log("[Social] RankFinder: load scores SUCCESS");

                // A zero maxRange would divide by zero below, and a missing score or a rank of 0
                // or less leaves no usable rank.
                if ((m_Leaderboard.maxRange == 0) || (m_Leaderboard.localUserScore == null)
                    || (m_Leaderboard.localUserScore.rank <= 0))
                {
                    m_RankStr = "Hello young cub, how far can you run today?";
                }
                else
                {
                    // Rank 30 with maxRange 200 gives 15, so top 15%; rank 1 of 1000 rounds to 0
                    // and is clamped up to 1%.
                    int percent = Mathf.Clamp(Mathf.RoundToInt(m_Leaderboard.localUserScore.rank / (float)m_Leaderboard.maxRange * 100.0f), 1, 100);
                    m_RankStr = "Today: top " + percent + "% of the pack with " + m_Leaderboard.localUserScore.value + " points.";
                }
            }
            else
            {
                Debug.Log("[Social] RankFinder: load scores FAILED");
                m_RankStr = "Go online to see your rank in the pack.";
            }
       });
    }
}
