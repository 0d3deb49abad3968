/*
 * Recolours and re-reveals the level background when the level changes, as a single scene instance
 * reached through Instance(). ChangeBackground takes the next level's slope params and
 * SetNewBackground picks one of three ProceduralParams sets by the generation type. Each colour
 * keeps a base colour's hue while saturation, brightness and alpha are overwritten. Those colours
 * go straight into the two slopes' shared materials, the dust particles and the trees, while the
 * sky and main-shade colours are stored in BackgroundParam and faded in by ShowBackground. The
 * animated path hides the rotating elements last to first, waits, applies the colours and shows
 * them first to last. Start needs the main slope and the player controller to exist already, since
 * the first immediate change runs from there.
 */
using UnityEngine;
using System.Collections;

public class Background : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance() returns null outside that lifetime.
	/// </summary>
	static Background m_Instance = null;

    /// <summary>
    /// Turns true after the first SetNewBackground and is never cleared again.
    /// </summary>
    private bool m_bReady = false;

	[SerializeField]//so that we can save it in prefab
	private BackgroundParam											m_BackgroundParam = new BackgroundParam();

	//all of this is just warranty to know on each Background
	// how to find your procedural param values
	public ProceduralParams											m_MonochromeProceduralParams = new ProceduralParams();
	public ProceduralParams											m_BicolorProceduralParams = new ProceduralParams();
	public ProceduralParams											m_WhiteAndColorProceduralParams = new ProceduralParams();

	/// <summary>
	/// Collected once in Start from the children in hierarchy order; hiding walks it backwards and
	/// showing walks it forwards.
	/// </summary>
	private RotatingElement[]										m_RotatingElements;

	public BackgroundParam[]										m_BackgroundParams;

	public Slope													m_SlopeDark;
	public Slope													m_SlopeLight;
	public BackgrounLayer_Texture									m_SkyTop;
    
	/// <summary>
	/// Fades to the sky colour when a background is shown.
	/// </summary>
	public ChangeMaterialColor										m_SkyChangeMaterialColor;
	/// <summary>
	/// Fades to the colour of the shade above the main slope when a background is shown.
	/// </summary>
	public ChangeMaterialColor										m_LightDarkChangeMaterialColor;
	
	/// <summary>
	/// True from the start of ChangeBackground until the last step of ShowBackground, and read
	/// through IsChanging.
	/// </summary>
	bool															m_bChanging = false;
	/// <summary>
	/// Params of the level to show next; when null, ChangeBackground falls back to the main slope's
	/// current params.
	/// </summary>
	SlopeParams														m_NextSlopeParam;
	
	/// <summary>
	/// Played at the end of a reveal, only past the first level and only with audio effects
	/// enabled.
	/// </summary>
	public AudioSource												m_LevelChangeAudioFx;
	
	public static Background Instance()
	{
		return m_Instance;
	}

	//////////////////////////////////////////////////////////////////////////////////////////

    public bool bReady { get { return m_bReady; } }
	public BackgroundParam backgroundParam { get { return m_BackgroundParam; } }

	public bool IsChanging() { return m_bChanging; }
	
	public SlopeParams NextSlopeParam
	{
		get { return m_NextSlopeParam; }
		set { m_NextSlopeParam = value; }
	}
	
	/////////////////////////////////////////////////////////////////
	
	void Awake()
    {
        m_Instance = this;
    }
	
	void OnDestroy()
	{
		m_Instance = null;
	}

	// Use this for initialization
	void Start () 
	{
		m_RotatingElements = GetComponentsInChildren<RotatingElement>();

		// The first level's look comes from the main slope's first keypoint.
		NextSlopeParam = Slope.InstanceMainSlope().Keypoints[0].slopeParams;

		// Immediate, so the first frame already has the final colours with no fade.
		ChangeBackground(true);
	}

	public void ChangeBackground(bool bImmediate)
	{
		// Set before any other work so IsChanging reports the transition from this call onward.
		m_bChanging = true;
		
		if (NextSlopeParam == null)
			NextSlopeParam = Slope.InstanceMainSlope().SlopeParams;

		// When immediate, ShowBackground never yields, so it runs to completion inside
		// StartCoroutine and m_bChanging is already false when this returns.
		if (!bImmediate)
			StartCoroutine(ChangeBackgroundInternal());
		else
		{
			SetNewBackground();
			StartCoroutine(ShowBackground(bImmediate));
		}
	}
	
	System.Collections.IEnumerator ChangeBackgroundInternal() 
	{
		// The hide coroutine is started, not awaited: the fixed 1.3 s wait runs alongside its
		// per-element pauses, and the colours are swapped when that wait ends.
		StartCoroutine(HideBackground(false));
		
		yield return new WaitForSeconds(1.3f);
			
		SetNewBackground();
		StartCoroutine(ShowBackground(false));
	}
	
	void SetNewBackground()
	{
		// Each branch reuses two HSBColor bases; only what the constructor set besides s, b and a
		// carries from one target to the next, since each target overwrites all three before
		// ToColor. A generation type matching no branch leaves every colour as it was.
		if (NextSlopeParam.m_ProceduralGenerationType == EProceduralGenerationType.Monochrome)
		{
			// In monochrome the dark-role base takes the primary colour's hue and the light-role
			// base starts from white.
			HSBColor lightDarkColor = new HSBColor(NextSlopeParam.m_PrimaryColor);
			HSBColor lightLightColor = new HSBColor(Color.white);
			
			lightLightColor.s = m_MonochromeProceduralParams.m_LightDark_S;
			lightLightColor.b = m_MonochromeProceduralParams.m_LightDark_B;
			lightLightColor.a = m_MonochromeProceduralParams.m_LightDark_A;
			// Only stored here; ShowBackground fades the material to it.
			backgroundParam.m_SlopeMainShadeAbove = lightLightColor.ToColor();
			
			lightDarkColor.s = m_MonochromeProceduralParams.m_SlopeDark_S;
			lightDarkColor.b = m_MonochromeProceduralParams.m_SlopeDark_B;
			lightDarkColor.a = m_MonochromeProceduralParams.m_SlopeDark_A;
			// Writing a shared material's colour changes every renderer using that material at
			// once, with no fade; body and top layer get the same colour.
			m_SlopeDark.SlopeParams.m_SharedMaterial.color = lightDarkColor.ToColor();
			m_SlopeDark.SlopeParams.m_SharedMaterialTopLayer.color = lightDarkColor.ToColor();
			
			lightLightColor.s = m_MonochromeProceduralParams.m_LightLight_S;
			lightLightColor.b = m_MonochromeProceduralParams.m_LightLight_B;
			lightLightColor.a = m_MonochromeProceduralParams.m_LightLight_A;
			m_SlopeDark.SlopeParams.m_SharedMaterialShadeAbove.color = lightLightColor.ToColor();
			
			
			lightDarkColor.s = m_MonochromeProceduralParams.m_SlopeLight_S;
			lightDarkColor.b = m_MonochromeProceduralParams.m_SlopeLight_B;
			lightDarkColor.a = m_MonochromeProceduralParams.m_SlopeLight_A;
			m_SlopeLight.SlopeParams.m_SharedMaterial.color = lightDarkColor.ToColor();
			m_SlopeLight.SlopeParams.m_SharedMaterialTopLayer.color = lightDarkColor.ToColor();
			
			lightLightColor.s = m_MonochromeProceduralParams.m_LightSky_S;
			lightLightColor.b = m_MonochromeProceduralParams.m_LightSky_B;
			lightLightColor.a = m_MonochromeProceduralParams.m_LightSky_A;
			m_SlopeLight.SlopeParams.m_SharedMaterialShadeAbove.color = lightLightColor.ToColor();
			
			
			// In this mode the sky and both dust colours come from the primary-based colour.
			lightDarkColor.s = m_MonochromeProceduralParams.m_Sky_S;
			lightDarkColor.b = m_MonochromeProceduralParams.m_Sky_B;
			lightDarkColor.a = m_MonochromeProceduralParams.m_Sky_A;
			backgroundParam.m_Sky = lightDarkColor.ToColor();
			
			
			lightDarkColor.s = m_MonochromeProceduralParams.m_Dust1_S;
			lightDarkColor.b = m_MonochromeProceduralParams.m_Dust1_B;
			lightDarkColor.a = m_MonochromeProceduralParams.m_Dust1_A;
            // main is a module handle, so setting startColor on the local still changes the
            // particle system; the new colour applies to particles emitted from now on.
            var main = backgroundParam.m_DustSettings.m_DustList[0].GetComponent<ParticleSystem>().main;
            main.startColor = lightDarkColor.ToColor();
			
			lightDarkColor.s = m_MonochromeProceduralParams.m_Dust2_S;
			lightDarkColor.b = m_MonochromeProceduralParams.m_Dust2_B;
			lightDarkColor.a = m_MonochromeProceduralParams.m_Dust2_A;
            var main1 = backgroundParam.m_DustSettings.m_DustList[1].GetComponent<ParticleSystem>().main;
            main1.startColor = lightDarkColor.ToColor();
		}
		else if (NextSlopeParam.m_ProceduralGenerationType == EProceduralGenerationType.Bicolore)
		{
			// In bicolore the light-role base takes the secondary colour's hue instead of white.
			HSBColor lightDarkColor = new HSBColor(NextSlopeParam.m_PrimaryColor);
			HSBColor lightLightColor = new HSBColor(NextSlopeParam.m_SecondaryColor);
			
			lightLightColor.s = m_BicolorProceduralParams.m_LightDark_S;
			lightLightColor.b = m_BicolorProceduralParams.m_LightDark_B;
			lightLightColor.a = m_BicolorProceduralParams.m_LightDark_A;
			backgroundParam.m_SlopeMainShadeAbove = lightLightColor.ToColor();
			
			lightDarkColor.s = m_BicolorProceduralParams.m_SlopeDark_S;
			lightDarkColor.b = m_BicolorProceduralParams.m_SlopeDark_B;
			lightDarkColor.a = m_BicolorProceduralParams.m_SlopeDark_A;
			m_SlopeDark.SlopeParams.m_SharedMaterial.color = lightDarkColor.ToColor();
			m_SlopeDark.SlopeParams.m_SharedMaterialTopLayer.color = lightDarkColor.ToColor();
			
			lightLightColor.s = m_BicolorProceduralParams.m_LightLight_S;
			lightLightColor.b = m_BicolorProceduralParams.m_LightLight_B;
			lightLightColor.a = m_BicolorProceduralParams.m_LightLight_A;
			m_SlopeDark.SlopeParams.m_SharedMaterialShadeAbove.color = lightLightColor.ToColor();
			
			
			lightDarkColor.s = m_BicolorProceduralParams.m_SlopeLight_S;
			lightDarkColor.b = m_BicolorProceduralParams.m_SlopeLight_B;
			lightDarkColor.a = m_BicolorProceduralParams.m_SlopeLight_A;
			m_SlopeLight.SlopeParams.m_SharedMaterial.color = lightDarkColor.ToColor();
			m_SlopeLight.SlopeParams.m_SharedMaterialTopLayer.color = lightDarkColor.ToColor();
			
			lightLightColor.s = m_BicolorProceduralParams.m_LightSky_S;
			lightLightColor.b = m_BicolorProceduralParams.m_LightSky_B;
			lightLightColor.a = m_BicolorProceduralParams.m_LightSky_A;
			m_SlopeLight.SlopeParams.m_SharedMaterialShadeAbove.color = lightLightColor.ToColor();
			
			// Unlike monochrome, the sky and the second dust here come from the secondary-based
			// colour.
			lightLightColor.s = m_BicolorProceduralParams.m_Sky_S;
			lightLightColor.b = m_BicolorProceduralParams.m_Sky_B;
			lightLightColor.a = m_BicolorProceduralParams.m_Sky_A;
			backgroundParam.m_Sky = lightLightColor.ToColor();
			
			
			lightDarkColor.s = m_BicolorProceduralParams.m_Dust1_S;
			lightDarkColor.b = m_BicolorProceduralParams.m_Dust1_B;
			lightDarkColor.a = m_BicolorProceduralParams.m_Dust1_A;
            var main = backgroundParam.m_DustSettings.m_DustList[0].GetComponent<ParticleSystem>().main;
            main.startColor = lightDarkColor.ToColor();
			
			lightLightColor.s = m_BicolorProceduralParams.m_Dust2_S;
			lightLightColor.b = m_BicolorProceduralParams.m_Dust2_B;
			lightLightColor.a = m_BicolorProceduralParams.m_Dust2_A;
            var main1 = backgroundParam.m_DustSettings.m_DustList[1].GetComponent<ParticleSystem>().main;
            main1.startColor = lightLightColor.ToColor();
		}
		else if (NextSlopeParam.m_ProceduralGenerationType == EProceduralGenerationType.WhiteAndColor)
		{
			// White and colour swaps the roles: the slope bodies, the light slope's shade and the
			// first dust derive from white, while the main shade, the dark slope's shade, the sky
			// and the second dust use the primary hue.
			HSBColor lightDarkColor = new HSBColor(Color.white);
			HSBColor lightLightColor = new HSBColor(NextSlopeParam.m_PrimaryColor);
			
			lightLightColor.s = m_WhiteAndColorProceduralParams.m_LightDark_S;
			lightLightColor.b = m_WhiteAndColorProceduralParams.m_LightDark_B;
			lightLightColor.a = m_WhiteAndColorProceduralParams.m_LightDark_A;
			backgroundParam.m_SlopeMainShadeAbove = lightLightColor.ToColor();
			
			lightDarkColor.s = m_WhiteAndColorProceduralParams.m_SlopeDark_S;
			lightDarkColor.b = m_WhiteAndColorProceduralParams.m_SlopeDark_B;
			lightDarkColor.a = m_WhiteAndColorProceduralParams.m_SlopeDark_A;
			m_SlopeDark.SlopeParams.m_SharedMaterial.color = lightDarkColor.ToColor();
			m_SlopeDark.SlopeParams.m_SharedMaterialTopLayer.color = lightDarkColor.ToColor();
			
			lightLightColor.s = m_WhiteAndColorProceduralParams.m_LightLight_S;
			lightLightColor.b = m_WhiteAndColorProceduralParams.m_LightLight_B;
			lightLightColor.a = m_WhiteAndColorProceduralParams.m_LightLight_A;
			m_SlopeDark.SlopeParams.m_SharedMaterialShadeAbove.color = lightLightColor.ToColor();
			
			
			lightDarkColor.s = m_WhiteAndColorProceduralParams.m_SlopeLight_S;
			lightDarkColor.b = m_WhiteAndColorProceduralParams.m_SlopeLight_B;
			lightDarkColor.a = m_WhiteAndColorProceduralParams.m_SlopeLight_A;
			m_SlopeLight.SlopeParams.m_SharedMaterial.color = lightDarkColor.ToColor();
			m_SlopeLight.SlopeParams.m_SharedMaterialTopLayer.color = lightDarkColor.ToColor();
			
			lightDarkColor.s = m_WhiteAndColorProceduralParams.m_LightSky_S;
			lightDarkColor.b = m_WhiteAndColorProceduralParams.m_LightSky_B;
			lightDarkColor.a = m_WhiteAndColorProceduralParams.m_LightSky_A;
			m_SlopeLight.SlopeParams.m_SharedMaterialShadeAbove.color = lightDarkColor.ToColor();
			
			lightLightColor.s = m_WhiteAndColorProceduralParams.m_Sky_S;
			lightLightColor.b = m_WhiteAndColorProceduralParams.m_Sky_B;
			lightLightColor.a = m_WhiteAndColorProceduralParams.m_Sky_A;
			backgroundParam.m_Sky = lightLightColor.ToColor();
		
			lightDarkColor.s = m_WhiteAndColorProceduralParams.m_Dust1_S;
			lightDarkColor.b = m_WhiteAndColorProceduralParams.m_Dust1_B;
			lightDarkColor.a = m_WhiteAndColorProceduralParams.m_Dust1_A;
            var main = backgroundParam.m_DustSettings.m_DustList[0].GetComponent<ParticleSystem>().main;
            main.startColor = lightDarkColor.ToColor();
			
			lightLightColor.s = m_WhiteAndColorProceduralParams.m_Dust2_S;
			lightLightColor.b = m_WhiteAndColorProceduralParams.m_Dust2_B;
			lightLightColor.a = m_WhiteAndColorProceduralParams.m_Dust2_A;
            var main1 = backgroundParam.m_DustSettings.m_DustList[1].GetComponent<ParticleSystem>().main;
            main1.startColor = lightLightColor.ToColor();
		}

		// Unity's bool conversion skips an unassigned or destroyed slope; trees are recoloured
		// from the body colour just written.
		if (m_SlopeDark)
		{
			//Update tree of this slope with right color by reconstructing it
			Spawner_Tree[] trees = m_SlopeDark.GetComponentsInChildren<Spawner_Tree>();
			foreach (Spawner_Tree tree in trees)
				tree.UpdateColor(m_SlopeDark.SlopeParams.m_SharedMaterial.color);
		}

		if (m_SlopeLight)
		{
			//Update tree of this slope with right color by reconstructing it
			Spawner_Tree[] trees = m_SlopeLight.GetComponentsInChildren<Spawner_Tree>();
			foreach (Spawner_Tree tree in trees)
				tree.UpdateColor(m_SlopeLight.SlopeParams.m_SharedMaterial.color);
		}

		// After recolouring, both slopes are sent back to their first keypoint.
		m_SlopeDark.ChangeLevelInternal(m_SlopeDark.Keypoints[0], false);
		m_SlopeLight.ChangeLevelInternal(m_SlopeLight.Keypoints[0], false);

		m_bReady = true;
	}
	
	System.Collections.IEnumerator HideBackground(bool bImmediate) 
	{
		// With three elements this hides index 2, waits that element's hide pause, then does index
		// 1 and then 0, each with its own pause; the immediate path hides all of them in one pass
		// without yielding.
		for (int i = m_RotatingElements.Length - 1; i >= 0; i--)
		{
			m_RotatingElements[i].Hide(bImmediate);
			if (!bImmediate)
				yield return new WaitForSeconds(m_RotatingElements[i].PauseBeforeNextOnHiding);
		}
	}

	System.Collections.IEnumerator ShowBackground(bool bImmediate) 
	{
		// Both fades start before any element shows and use the colours SetNewBackground stored.
		m_SkyChangeMaterialColor.StartChange(backgroundParam.m_Sky, bImmediate);
		m_LightDarkChangeMaterialColor.StartChange(backgroundParam.m_SlopeMainShadeAbove, bImmediate);

		if (!bImmediate)
			yield return new WaitForSeconds(0.5f);

		// The index maps i from Length-1 down to 0 onto 0 up to Length-1, so elements show first
		// to last, the reverse of hiding: with three elements, i = 2, 1, 0 shows 0, 1, 2.
		for (int i = m_RotatingElements.Length - 1; i >= 0; i--)
		{
			m_RotatingElements[m_RotatingElements.Length - 1 - i].Show(bImmediate);
			if (!bImmediate)
				yield return new WaitForSeconds(m_RotatingElements[m_RotatingElements.Length - 1 - i].PauseBeforeNextOnShowing);
		}

		// Runs for immediate changes too, including the first one from Start.
		ShuttlePlayerController.Instance().OnLevelChange();
		if (ShuttlePlayerController.Instance().Pawn.NbLevels > 1 && GameMusic.Instance().bPlayAudioEffect)
			m_LevelChangeAudioFx.Play();
		
		// Cleared last so IsChanging stays true through the notification and the sound.
		m_bChanging = false;
	}
}
