// Stand-in for the Unity engine: SceneManager (scenes are built in code by builders the host hands in). Plain .NET, draws nothing.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Action[] s_Builders = new Action[0];
        static int s_Pending = -1;

        // Host: builders[i] builds the scene with build index i.
        public static void SetBuilders(params Action[] builders) { s_Builders = builders; }

        // Done at the end of the frame (or at the start of the next one when asked outside a frame).
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Builders.Length)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            s_Pending = sceneBuildIndex;
        }

        // Destroys every root not kept by DontDestroyOnLoad (OnDisable, OnDestroy), then builds the scene.
        internal static bool LoadPending()
        {
            if (s_Pending < 0) return false;
            int index = s_Pending;
            s_Pending = -1;
            foreach (GameObject g in GameObject.s_All.ToArray())
                if (!g.m_Destroyed && g.transform.m_Parent == null && !g.m_DontDestroyOnLoad) g.DestroyTree();
            GameObject.Sweep();
            s_Builders[index]();
            return true;
        }

        internal static void Reset() { s_Pending = -1; }
    }
}
