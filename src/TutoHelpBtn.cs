using UnityEngine;

public class TutoHelpBtn : MonoBehaviour
{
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
}
