using UnityEngine;

public class TutoHelpBtn : MonoBehaviour
{
	public GameObject m_TutoPrefab = null;

	// Use this for initialization
	void Start ()
	{
		if(App.Singleton.Data.Tuto.bShowHelpButton == false)
            Destroy(this.gameObject);
	}
	    	
	// Update is called once per frame
	void Update ()
	{
		if(App.Singleton.Data.Tuto.bShowHelpButton == false)
            Destroy(this.gameObject);
	}

	void OnCustomMouseEnter()
	{
		Instantiate(m_TutoPrefab);
	}
}
