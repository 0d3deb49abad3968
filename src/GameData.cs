/*
 * Serializable holder for an app start count and a played-time total.
 */
using System.Xml.Serialization;

[System.Serializable]
public class GameData
{
    public int NbAppStart;
    public double TimePlayed;
}
