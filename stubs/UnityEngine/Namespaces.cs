// Stand-in for the Unity engine (not Unity): UI, events, scene loading and the single local player
// of the networking API.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Slider : Component
    {
        public float minValue, maxValue = 1;
        float current;

        // Kept between minValue and maxValue, as Unity's Slider keeps it.
        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The scene is changed at the end of the frame, from the host's Engine.scenes.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}

namespace UnityEngine.Networking
{
    /// <summary>No network: every instance is the one local player.</summary>
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer => true;
        public virtual void OnStartLocalPlayer() { }
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
    }

    public class NetworkWriter
    {
    }

    public class NetworkReader
    {
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}
