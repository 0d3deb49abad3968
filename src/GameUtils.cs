/*
 * Keeps the last awakened instance as a global holder of inspector-assigned sprites and offers a
 * helper that returns the hue-opposite of a colour.
 */
using UnityEngine;

public class GameUtils : MonoBehaviour
{
    static GameUtils s_Instance;

    public Sprite SpriteBoost;
    public Sprite SpriteUp;
    public Sprite SpriteCloud;
    public Sprite SpriteSpace;
    public Sprite SpriteFever;

    void Awake()
    {
        s_Instance = this;
    }

    public static GameUtils Singleton
    {
        get { return s_Instance; }
    }
    


	public static Color getSecondaryColor(Color primaryColor)
	{ 
		HSBColor hsbColor = new HSBColor(primaryColor) ;
		// Adding half a turn gives the complementary hue, wrapped back into 0..1: hue 0.7 becomes
		// 1.2, then 0.2.
		hsbColor.h += 0.5f;
		if (hsbColor.h > 1.0f)
		{
			hsbColor.h--;
		}

		return hsbColor.ToColor();

	}

   
}
