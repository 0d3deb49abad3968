/*
 * Appends keypoints after the last one in the list. Each new keypoint is a copy of the previous
 * one, moved right by a random 10 to 40 units. Its height stays within 0 to 10 and alternates
 * direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KG_Menu : KeypointGenerator
{
    public KG_Menu()
    {
    }

    // Creates 6 keypoints, alternating up and down
    public override void GenerateKeypoint(List<SlopeKeypoint> keypoints)
    {
        float Dmin = 10;
        float Dmax = 30;

        float Hstep = 4;
        float Hplus = 6;

        float Hmin = 0;
        float Hmax = 10;


        SlopeKeypoint previous = keypoints[keypoints.Count - 1];
        float ascending = 1;
        for (int i = 0; i < 6; i++)
        {
            previous = new SlopeKeypoint(previous);

            previous.position.x += Dmin + UnityEngine.Random.Range(0, Dmax);

            float h = UnityEngine.Random.Range(Hmin, Hmax);

            // Tries up to 100 steps of 4 to 10 units in the current direction. If none lands in
            // range, for example when falling from below 4, the random height chosen before the
            // loop is kept.
            for(int j = 100; j-->0; )
            {
                float delta = ascending * (Hstep + UnityEngine.Random.Range(0, Hplus));
                float nextH = previous.position.y + delta;
                if(nextH <= Hmax && nextH >= Hmin)
                {
                    h = nextH;
                    break;
                }
            }
            previous.position.y = h;

            ascending = -ascending;

            AddKeypoint(keypoints,previous);
        }
    }

}
