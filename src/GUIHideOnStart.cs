/*
 * Deactivates its object on the first Update, then removes this component.
 */
using UnityEngine;

public class GUIHideOnStart : MonoBehaviour
{
	void Update ()
    {
        gameObject.SetActive(false);
        Destroy(this);
	}
}
