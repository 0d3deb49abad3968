/*
 * Static Slope helpers are checked against a keypoint pair that drops 10 units over 20. The main
 * slope is then checked against the wolf's position and its growth on demand. A KG_Run built by
 * Generator fills a keypoint list one hill at a time for the territory tests. The last test
 * follows a timed run's main slope and the triggers and markers placed along it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The slope's height and direction between keypoints, and the keypoints each territory generates.
public class SlopeTests : GameFixture
{
    /// <summary>
    /// x runs from 0 to 20 while height falls from 10 to 0.
    /// </summary>
    static readonly Vector2 s_Top = new Vector2(0f, 10f);
    static readonly Vector2 s_Bottom = new Vector2(20f, 0f);

    [Fact]
    public void HeightFollowsAHalfCosineBetweenKeypoints()
    {
        Assert.Equal(10f, Slope.GetSlopeHeight(s_Top, s_Bottom, 0f), 4);
        // At x 5 the fraction is 5/20, so the height is 5 + 5·cos(π/4), about 8.54: the mid height
        // plus half the drop times cos(π·fraction). Inputs before 0 or past 20 clamp to the end
        // heights.
        Assert.Equal(5f + 5f * Mathf.Cos(Mathf.PI / 4f), Slope.GetSlopeHeight(s_Top, s_Bottom, 5f), 4);
        Assert.Equal(5f, Slope.GetSlopeHeight(s_Top, s_Bottom, 10f), 4);
        Assert.Equal(0f, Slope.GetSlopeHeight(s_Top, s_Bottom, 20f), 4);
        Assert.Equal(10f, Slope.GetSlopeHeight(s_Top, s_Bottom, -5f), 4);
        Assert.Equal(0f, Slope.GetSlopeHeight(s_Top, s_Bottom, 30f), 4);

        float height;
        Vector2 direction;
        Slope.GetSlopeHeightDirection(s_Top, s_Bottom, 5f, out height, out direction);
        Assert.Equal(Slope.GetSlopeHeight(s_Top, s_Bottom, 5f), height, 4);
        Assert.Equal(Slope.GetSlopeDirection(s_Top, s_Bottom, 5f), direction);

        float percent;
        SlopeKeypoint k0 = new SlopeKeypoint(s_Top, 2f, null);
        SlopeKeypoint k1 = new SlopeKeypoint(s_Bottom, 6f, null);
        // Base height is linear, not cosine: halfway between ground heights 2 and 6 gives 4 with
        // percent 0.5, and past the second keypoint percent stops at 1.
        Assert.Equal(4f, Slope.GetSlopeBaseHeight(k0, k1, 10f, out percent), 4);
        Assert.Equal(0.5f, percent, 4);
        Assert.Equal(6f, Slope.GetSlopeBaseHeight(k0, k1, 25f, out percent), 4);
        Assert.Equal(1f, percent);
    }

    [Fact]
    public void DirectionLooksATenthAheadAndNeverPastTheKeypoint()
    {
        Vector2 down = Slope.GetSlopeDirection(s_Top, s_Bottom, 10f);
        // A tenth of the 20-unit span is 2, so the direction at x 10 is the normalised chord from
        // (10, 5) to the height at x 12.
        Vector2 chord = new Vector2(2f, Slope.GetSlopeHeight(s_Top, s_Bottom, 12f) - 5f);
        chord.Normalize();
        Assert.Equal(chord.x, down.x, 4);
        Assert.Equal(chord.y, down.y, 4);
        Assert.Equal(1f, down.magnitude, 4);
        Vector2 up = Slope.GetSlopeDirection(s_Bottom, s_Bottom + new Vector2(20f, 10f), 25f);
        Assert.True(up.x > 0f && up.y > 0f);
        // At x 18 the look-ahead reaches 20, the keypoint itself, so the direction matches the one
        // taken at 20.
        Assert.Equal(Slope.GetSlopeDirection(s_Top, s_Bottom, 18f), Slope.GetSlopeDirection(s_Top, s_Bottom, 20f));
    }

    [Fact]
    public void TheWolfRidesTheMainSlopeWhichGrowsOnDemand()
    {
        StartTimedRun();
        Slope slope = Slope.InstanceMainSlope();
        WaitUntil(() => Player.Pawn.bOnGround, 5f, "the wolf on the ground");
        Vector3 wolf = Player.GetTransform().position;
        int index = 1;
        float height = 0f, baseHeight = 0f, percent = 0f;
        Vector2 direction = Vector2.zero;
        // index starts at 1 and comes back as the keypoint ending the segment that holds x, so x
        // lies between keypoints index - 1 and index.
        slope.GetSlopeHeightDirectionBaseHeight(wolf.x, ref index, ref height, ref direction, ref baseHeight, ref percent);
        Assert.InRange(wolf.x, slope.Keypoints[index - 1].position.x, slope.Keypoints[index].position.x);
        Assert.Equal(height, wolf.y, 3);
        Assert.Equal(direction, Player.Pawn.SlopeDirection);

        int count = slope.Keypoints.Count;
        float far = slope.Keypoints[count - 1].position.x + 500f;
        // Asking for x 500 past the last keypoint makes the slope add keypoints until x is
        // covered.
        slope.GetSlopeHeightDirectionBaseHeight(far, ref index, ref height, ref direction, ref baseHeight, ref percent);
        Assert.True(slope.Keypoints.Count > count);
        Assert.InRange(far, slope.Keypoints[index - 1].position.x, slope.Keypoints[index].position.x);

        // The top layer's texture runs on across each seam between chunks.
        List<HillChunk> chunks = slope.getHillChunks();
        for (int i = 1; i < chunks.Count; i++)
        {
            Vector2[] before = chunks[i - 1].m_MeshFilterTopLayer.sharedMesh.uv, after = chunks[i].m_MeshFilterTopLayer.sharedMesh.uv;
            Assert.Equal(before[before.Length - 1].x, after[0].x, 3);
        }
    }

    static KG_Run Generator(int level, List<SlopeKeypoint> keypoints)
    {
        KG_Run generator = new GameObject("KG_Run").AddComponent<KG_Run>();
        // One keypoint at the origin with ground height 0 is added before SetLevel, so
        // GenerateKeypoint has a previous keypoint to build on.
        keypoints.Add(new SlopeKeypoint(Vector2.zero, 0f, null));
        generator.SetLevel(level);
        return generator;
    }

    [Fact]
    public void Territory1OpensWithACliffThenLongAndMediumHills()
    {
        List<SlopeKeypoint> keypoints = new List<SlopeKeypoint>();
        KG_Run generator = Generator(1, keypoints);
        generator.GenerateKeypoint(keypoints);
        // The first call adds (12.5, 7) and (50, 0); each later call adds an up and a down of
        // equal width, 18.75 or 9.375.
        Assert.Equal(new Vector2(12.5f, 7f), keypoints[1].position);
        Assert.Equal(new Vector2(50f, 0f), keypoints[2].position);
        for (int hill = 0; hill < 100; hill++)
        {
            generator.GenerateKeypoint(keypoints);
        }
        for (int i = 3; i + 1 < keypoints.Count; i += 2)
        {
            Vector2 up = keypoints[i].position - keypoints[i - 1].position;
            Vector2 down = keypoints[i + 1].position - keypoints[i].position;
            Assert.Contains(up.x, new[] { 18.75f, 9.375f });
            Assert.Equal(up.x, down.x);
            Assert.True(up.y > 0f && down.y < 0f);
        }
    }

    [Fact]
    public void Territory4ClimbsItsGroundAndCliffsKeepItUnder40()
    {
        List<SlopeKeypoint> keypoints = new List<SlopeKeypoint>();
        KG_Run generator = Generator(4, keypoints);
        float highest = 0f;
        bool bDropped = false;
        for (int hill = 0; hill < 300; hill++)
        {
            float before = keypoints[keypoints.Count - 1].groundHeight;
            generator.GenerateKeypoint(keypoints);
            float after = keypoints[keypoints.Count - 1].groundHeight;
            // Over 300 hills the ground height never passes 40, yet climbs above 20 and drops at
            // least once.
            Assert.True(after <= 40f);
            highest = Mathf.Max(highest, after);
            bDropped |= after < before;
        }
        Assert.True(highest > 20f);
        Assert.True(bDropped);
    }

    [Fact]
    public void TimedRunTerritoriesChangeAfter1000ThenEvery1400UnitsAndNotInTheMenu()
    {
        StartInMenu();
        Slope slope = Slope.InstanceMainSlope();
        // In the menu the slope reaches x 5000 but places no territory triggers.
        while (slope.Keypoints[slope.Keypoints.Count - 1].position.x < 5000f)
        {
            slope.generateKeypoints();
        }
        Frames(1);
        Assert.Empty(Object.FindObjectsOfType<TriggerChangeBackground>());

        Click("PlayBtn");
        WaitForMode<GMTimeRun>(EGameModeState.Waiting);
        slope = Slope.InstanceMainSlope();
        float start = slope.Keypoints[0].position.x;
        while (slope.Keypoints[slope.Keypoints.Count - 1].position.x < start + 5000f)
        {
            slope.generateKeypoints();
        }
        Frames(1);
        TriggerChangeBackground[] triggers = Object.FindObjectsOfType<TriggerChangeBackground>().OrderBy(t => t.transform.position.x).ToArray();
        // The first trigger is 1000 to 1300 past the start and each next one 1400 to 1700 further,
        // so a fourth would lie at least 5200 away, beyond the 5000 generated.
        Assert.Equal(3, triggers.Length);
        Assert.InRange(triggers[0].transform.position.x - start, 1000f, 1300f);
        for (int i = 1; i < triggers.Length; i++)
        {
            Assert.InRange(triggers[i].transform.position.x - triggers[i - 1].transform.position.x, 1400f, 1700f);
            Assert.NotEqual(triggers[i - 1].ChangeSlopeParams, triggers[i].ChangeSlopeParams);
        }

        // The border marker plays its effect when the wolf passes it, then goes.
        SpawnerPicked border = Object.FindObjectsOfType<SpawnerPicked>().OrderBy(b => b.transform.position.x).First();
        Player.transform.position = border.transform.position;
        Frames(2);
        Assert.True(border.m_ParticleSystem.isPlaying);
        Commands.Wait(1.5f);
        // A destroyed Unity object converts to false, so this checks the marker is gone 1.5 s
        // after it played.
        Assert.False(border);

        // Crossing into the next territory flips the background layers away, the first one included.
        Player.transform.position = triggers[0].transform.position;
        Commands.Wait(1.2f);
        // Each RotatingElement under the background must end turned 90 degrees on x within 1.2 s.
        Assert.All(Object.FindObjectOfType<Background>().GetComponentsInChildren<RotatingElement>(), r => Assert.Equal(90f, r.transform.localRotation.eulerAngles.x, 1));
    }
}
