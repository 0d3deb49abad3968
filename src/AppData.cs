/// <summary>
/// Root save object: Reset clears the achievement, score, tutorial and audio sections, while Game,
/// Version and the three flags keep their values. bZenModeUnlocked also turns off normal ads in
/// AdManager.
/// </summary>
public class AppData
{
    public AppData()
    {
    }

    public void Reset()
    {
        Achievement.Reset();
        Score.Reset();
        Tuto.Reset();
        Audio.Reset();
    }

    public int Version = 1;

    public AchievementData Achievement = new AchievementData();
    public ScoreData Score = new ScoreData();
    public TutoData Tuto = new TutoData();
    public AudioData Audio = new AudioData();
    public GameData Game = new GameData();

    public bool bZenModeUnlocked = false;

    public bool bShouldSignInSocial = false;

    public bool bShouldAskRateUs = true;
}
