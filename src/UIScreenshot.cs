/*
 * When the component starts, loads a PNG saved in the app's persistent data folder and shows it on
 * the attached Image. A coroutine reads the file, so the wait happens across frames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections;


public class UIScreenshot : MonoBehaviour
{
    Image m_Image;
    void Awake()
    {
        m_Image = GetComponent<Image>();
        
    }

	// Use this for initialization
	void Start ()
    {
        UpdateScreenshot();
	}

    void UpdateScreenshot()
    {
        StartCoroutine(LoadScreenshot());
    }

    IEnumerator LoadScreenshot()
    {
        WWW www;

        string screenshotPath = Path.Combine(Application.persistentDataPath, "GameScreenshot.png");
		Debug.Log(screenshotPath);
        www = new WWW(@"file://" + screenshotPath);

         // Resumes once the file request finishes; the texture is read only after that.
         yield return www;

         Texture2D texture = www.texture;

         // The sprite spans the whole texture and has its pivot at the centre.
         Sprite sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));

         m_Image.sprite = sprite;
         www.Dispose();
    }
}
