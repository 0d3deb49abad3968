/*
 * Holds a serialized button prefab reference for a shop screen.
 */
using UnityEngine;

public class UIShop : MonoBehaviour
{
    [SerializeField]
    private GameObject m_BtnPrefab;

    public void Start()
    {
    }

    private void CreateButtons()
    {
    }
}
