// Stand-in for Unity's audio and scene modules and TextMesh Pro: only what src/ and the example call.
// SceneManager.scenes, the stand-in's own, holds what builds each scene in build order.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        Dictionary<string, float> values = new();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static List<Action> scenes = new();
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            foreach (var g in Object.FindObjectsOfType<GameObject>())
                Object.Destroy(g);
            active.buildIndex = sceneBuildIndex;
            Time.timeSinceLevelLoad = 0;
            scenes[sceneBuildIndex]();
        }
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text;
    }
}
