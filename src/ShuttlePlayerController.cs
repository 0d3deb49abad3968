using UnityEngine;

/// <summary>
/// The player's wolf: starts the mode once it has howled, picks up what it touches, keeps the camera on
/// the wolf and the ground, and turns the pawn's landings and flights into points, fever and goals.
/// </summary>
public class ShuttlePlayerController : ShuttleController
{
	private static ShuttlePlayerController s_Instance = null;

	public float m_SpeedMax = 120f;
	public int m_NbUpForFever = 3;				// Ups in a row that start the fever
	public float m_FeverDuration = 6f;			// fever ends this long after the last Up
	public float m_FeverScoreMultiplier = 10f;
	public float m_PointsUp = 20f;
	public float m_PointsCloud = 30f;
	public float m_PointsSpace = 60f;

	public float m_CameraOffsetX = 0.4f;		// part of the half screen the wolf stays left of the centre
	public float m_CameraMarginDown = 6f;		// below the base of the hills
	public float m_CameraMarginUp = 6f;			// above the wolf
	public float m_CameraSizeMin = 10f;
	public float m_CameraSizeMax = 45f;
	public float m_CameraSmooth = 3f;

	private Animator m_Animator;
	private SoftLanding m_SoftLanding;
	private CrashEffect m_CrashEffect;

	private bool m_bGameplay;
	private bool m_bCloudTouched;
	private bool m_bSpaceReached;
	private int m_NbUp;
	private int m_NbUpInARow;
	private int m_NbUpLevel;
	private int m_NbCloud;
	private int m_NbCloudInFever;
	private int m_NbFever;
	private bool m_bFever;
	private float m_FeverTime;
	private float m_FeverTimeLeft;
	private bool m_bFeverThroughLevel;

	public static ShuttlePlayerController Instance()
	{
		return s_Instance;
	}

	public float SpeedMax
	{
		get { return m_SpeedMax; }
		set { m_SpeedMax = value; }
	}

	protected override void Awake()
	{
		base.Awake();
		s_Instance = this;
		m_Animator = GetComponentInChildren<Animator>();
		m_SoftLanding = GetComponentInChildren<SoftLanding>();
		m_CrashEffect = GetComponentInChildren<CrashEffect>();

		Pause(EControllerPauseReason.WaitForPlayerStart);
		Pause(EControllerPauseReason.WaitForSlopeInit);
	}

	protected override void Start()
	{
		base.Start();
		// The howl's clip ends with OnHowlingDone (HowlingDone forwards it).
		m_Animator.SetTrigger("Howl");
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (s_Instance == this)
		{
			s_Instance = null;
		}
	}

	public override void OnHowlingDone()
	{
		GameModeManager.Singleton.CurrentGameMode.ReadyToStart();
	}

	/// <summary>
	/// Called by the main slope once its first keypoint is set.
	/// </summary>
	public void OnMainSlopeReady(Slope slope)
	{
		Pawn.Slope = slope;
		Unpause(EControllerPauseReason.WaitForSlopeInit);
	}

	public override void StartGameplay()
	{
		m_bGameplay = true;
		m_NbUp = 0;
		m_NbUpInARow = 0;
		m_NbUpLevel = 0;
		m_NbCloud = 0;
		m_NbCloudInFever = 0;
		m_NbFever = 0;
		Pawn.NbCoinPicked = 0;
		Pawn.NbBoostPicked = 0;
	}

	public void GameOver()
	{
		StopFever();
		m_bGameplay = false;
		Pawn.enabled = false;
	}

	bool bScoring
	{
		get { return m_bGameplay && GameModeManager.Singleton.CurrentGameMode.eGameModeState == EGameModeState.Running; }
	}

	protected override void Update()
	{
		base.Update();
		if (!bScoring || Pawn.bImmobilized)
		{
			return;
		}

		if (m_bFever)
		{
			float previousFeverTime = m_FeverTime;
			m_FeverTime += Time.deltaTime;
			UnlockOnFeverTime(previousFeverTime, 5f, EGameAchievement.Fever5s);
			UnlockOnFeverTime(previousFeverTime, 17f, EGameAchievement.Fever17s);
			UnlockOnFeverTime(previousFeverTime, 34f, EGameAchievement.Fever34s);
			m_FeverTimeLeft -= Time.deltaTime;
			if (m_FeverTimeLeft <= 0f)
			{
				StopFever();
			}
		}

		if (Pawn.bOnGround)
		{
			m_bCloudTouched = false;
			m_bSpaceReached = false;
			return;
		}

		float y = GetTransform().position.y;
		if (!m_bCloudTouched && y >= Game.Instance().CloudAltitude)
		{
			m_bCloudTouched = true;
			OnCloudTouch();
		}
		if (!m_bSpaceReached && y >= Game.Instance().SpaceAltitude)
		{
			m_bSpaceReached = true;
			ScoreManager.Singleton.AddScoreAndMultiply(m_PointsSpace);
			PrintSprite(GameUtils.Singleton.SpriteSpace, EGUIPromptType.CenterScreen);
		}
	}

	/// <summary>
	/// Keeps the wolf a little left of the centre, and zooms out so the hills under it stay in view. The
	/// camera moves with the wolf and eases towards that place: at the start it pans from where the mode
	/// reset it to the wolf.
	/// </summary>
	void LateUpdate()
	{
		Transform cameraTransform = GameCamera.Singleton.transform;
		Camera camera = Camera.main;
		Vector3 pos = GetTransform().position;
		float ground = pos.y - Pawn.Height;
		float bottom = Mathf.Min(ground, Pawn.BaseHeight) - m_CameraMarginDown;
		float top = Mathf.Max(pos.y, ground) + m_CameraMarginUp;
		float size = Mathf.Clamp((top - bottom) * 0.5f, m_CameraSizeMin, m_CameraSizeMax);
		float t = Mathf.Min(1f, m_CameraSmooth * Time.deltaTime);
		size = Mathf.Lerp(camera.orthographicSize, size, t);
		camera.orthographicSize = size;

		float aspect = (GameCamera.Singleton.BoundScreenMaxX - GameCamera.Singleton.BoundScreenMinX) / (GameCamera.Singleton.BoundScreenMaxY - GameCamera.Singleton.BoundScreenMinY);
		Vector3 cameraPos = cameraTransform.position;
		cameraPos.x = Mathf.Lerp(cameraPos.x + Pawn.DeltaPosition.x, pos.x + m_CameraOffsetX * size * aspect, t);
		cameraPos.y = Mathf.Lerp(cameraPos.y + Pawn.DeltaPosition.y, bottom + size, t);
		cameraTransform.position = cameraPos;
	}

	protected override void OnTriggerEnter2D(Collider2D other)
	{
		if (!m_bGameplay)
		{
			return;
		}
		Spawner spawner = other.GetComponent<Spawner>();
		if (spawner != null && spawner.bPickedUp)
		{
			return;
		}
		// Spawner.OnPickedUp(pc) and SpawnerPicked.OnPickedUp() both take it.
		other.gameObject.SendMessage("OnPickedUp", this, SendMessageOptions.DontRequireReceiver);
	}

	public override void OnLevelChange()
	{
		base.OnLevelChange();
		m_NbUpLevel = 0;

		switch (Pawn.NbLevels)
		{
			case 2:
				Unlock(EGameAchievement.ReachT2);
				if (m_NbUp == 0)
					Unlock(EGameAchievement.ReachT2NoUp);
				if (m_NbFever == 0)
					Unlock(EGameAchievement.ReachT2NoFever);
				break;
			case 3:
				Unlock(EGameAchievement.ReachT3);
				if (m_bFever)
					Unlock(EGameAchievement.ReachT3InFever);
				break;
			case 4:
				Unlock(EGameAchievement.ReachT4);
				break;
			case 5:
				Unlock(EGameAchievement.ReachT5);
				if (m_bFeverThroughLevel)
					Unlock(EGameAchievement.FlyThroughT4InFever);
				break;
			case 7:
				Unlock(EGameAchievement.ReachT7);
				break;
			case 8:
				Unlock(EGameAchievement.ReachT8);
				break;
			case 10:
				Unlock(EGameAchievement.ReachT10);
				break;
		}

		// Still true on the next change only if the fever lasted the whole territory.
		m_bFeverThroughLevel = m_bFever;
	}

	protected override void OnSweep(ShuttlePawn pawn)
	{
		if (m_SoftLanding)
		{
			m_SoftLanding.StartEffect();
		}
		if (!bScoring)
		{
			return;
		}

		m_NbUp++;
		m_NbUpInARow++;
		m_NbUpLevel++;
		ScoreManager.Singleton.AddScoreAndMultiply(m_PointsUp);
		PrintSprite(GameUtils.Singleton.SpriteUp, EGUIPromptType.Simple);

		if (m_NbUp >= 7)
			Unlock(EGameAchievement.Sweep7);
		if (m_NbUp >= 32)
			Unlock(EGameAchievement.Do32Up);
		if (pawn.NbLevels == 1 && m_NbUpLevel >= 10)
			Unlock(EGameAchievement.Do10UpT1);
		if (pawn.NbLevels == 3 && m_NbUpLevel >= 5)
			Unlock(EGameAchievement.Up5onT3);

		if (m_bFever)
		{
			m_FeverTimeLeft = m_FeverDuration;
		}
		else if (m_NbUpInARow >= m_NbUpForFever)
		{
			StartFever();
		}
	}

	protected override void OnCrash(ShuttlePawn pawn)
	{
		if (m_CrashEffect)
		{
			m_CrashEffect.StartEffect();
		}
		m_NbUpInARow = 0;
		StopFever();
	}

	void OnCloudTouch()
	{
		m_NbCloud++;
		if (m_bFever)
		{
			m_NbCloudInFever++;
		}
		ScoreManager.Singleton.AddScoreAndMultiply(m_PointsCloud);
		PrintSprite(GameUtils.Singleton.SpriteCloud, EGUIPromptType.Simple);

		Unlock(EGameAchievement.TouchTheClouds);
		if (m_NbCloud >= 10)
			Unlock(EGameAchievement.Do10CloudTouches);
		if (m_NbCloudInFever >= 5)
			Unlock(EGameAchievement.Do5CloudTouchesInFever);
		// These two count their own steps.
		if (Pawn.NbLevels == 5)
			Unlock(EGameAchievement.Do2CloudTouchT5);
		if (!m_bFever)
			Unlock(EGameAchievement.Do20CloudTouchesNotInFever);
	}

	void StartFever()
	{
		m_bFever = true;
		m_FeverTime = 0f;
		m_FeverTimeLeft = m_FeverDuration;
		m_NbFever++;
		ScoreManager.Singleton.AddToScoreMultiplier(m_FeverScoreMultiplier);
		PrintSprite(GameUtils.Singleton.SpriteFever, EGUIPromptType.CenterScreen);
		if (m_NbFever >= 5)
			Unlock(EGameAchievement.FeverMode5X);
		gameObject.BroadcastMessage("OnFeverStart", Pawn);
	}

	void StopFever()
	{
		if (!m_bFever)
		{
			return;
		}
		m_bFever = false;
		m_bFeverThroughLevel = false;
		ScoreManager.Singleton.AddToScoreMultiplier(-m_FeverScoreMultiplier);
		gameObject.BroadcastMessage("OnFeverStop");
	}

	void UnlockOnFeverTime(float previousFeverTime, float time, EGameAchievement eAchievement)
	{
		if (previousFeverTime < time && m_FeverTime >= time)
		{
			Unlock(eAchievement);
		}
	}

	void Unlock(EGameAchievement eAchievement)
	{
		GameAchievementManager.Instance().Unlock(eAchievement);
	}

	void PrintSprite(Sprite sprite, EGUIPromptType eType)
	{
		GUIPrompt.Instance().PrintMessage("<sprite name=\"" + sprite.name + "\">", EGUIPromptPriotity.Medium, Color.white, eType);
	}
}
