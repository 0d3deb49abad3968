/*
 * Base for a background layer that shifts its content each frame by the player pawn's movement,
 * scaled per axis, according to the chosen translate mode. Subclasses implement translate to move
 * their content and SetShowLayer to react to visibility, which the bShowLayer setter forwards.
 * SetSortingOrder copies the configured sorting layer and order onto a renderer.
 */
using UnityEngine;

public enum eTranslateType
{
    None,
    RelToCameraX,
    RelToCameraXY,
}
public abstract class IBackgroundLayer : MonoBehaviour
{
    public string RenderSortingLayerName
    {
        get { return m_RenderSortingLayerName; }
    }
    public int RenderSortingOrder
    {
        get { return m_RenderSortingOrder; }
    }
    [SerializeField] eTranslateType m_TranslateType = eTranslateType.None;
    [SerializeField] Vector2 m_TranslateCoef = Vector2.one;
    [SerializeField] string m_RenderSortingLayerName = "Background";
    [SerializeField] int m_RenderSortingOrder;

    public bool m_bShowLayer = true;
    public bool bShowLayer 
    {
        get { return m_bShowLayer; }
        set
        {
            // The subclass is only notified on an actual change, so assigning the same value twice
            // does no work.
            if (value != m_bShowLayer)
            {
                m_bShowLayer = value;
                SetShowLayer(value);
            }
        }
    }
    protected abstract void SetShowLayer(bool bShow);

    public abstract void translate(float x, float y);

    public void SetSortingOrder(Renderer _renderer )
    {
        _renderer.sortingLayerName = m_RenderSortingLayerName;
        _renderer.sortingOrder = m_RenderSortingOrder;
    }

    protected virtual void Update()
    {
        var player = ShuttlePlayerController.Instance();
        if (player != null)
        {
            switch (m_TranslateType)
            {
                case eTranslateType.None:
                    break;
                case eTranslateType.RelToCameraX:
                    // Example: with a DeltaPosition.x of 0.5 and a coefficient of 0.2, the layer
                    // moves 0.1 this frame, and vertical movement is ignored.
                    translate(player.Pawn.DeltaPosition.x * m_TranslateCoef.x, 0f);
                    break;
                case eTranslateType.RelToCameraXY:
                    translate(player.Pawn.DeltaPosition.x * m_TranslateCoef.x, player.Pawn.DeltaPosition.y * m_TranslateCoef.y);
                    break;
            }
        }
    }
}
