using UnityEngine;

/// <summary>
/// Applies a sorting layer and sorting order to all child renderers
/// </summary>
public class SetRenderOrder : MonoBehaviour
{
    [SerializeField]
    private int m_sortingOrder;

    [SerializeField]
    private string m_SortingLayerName = "Default";

    private void Awake()
    {
        SetSortingOrder();
    }

    private void Update()
    {
        SetSortingOrder();
    }

    private void SetSortingOrder()
    {
        var renderers = GetComponentsInChildren<Renderer>();
        foreach (var r in renderers)
        {
            r.sortingLayerName = m_SortingLayerName;
            r.sortingOrder = m_sortingOrder;
        }
    }
}
