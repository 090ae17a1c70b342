// Stand-in for the Unity engine: sound (a speaker that prints what starts), Animator and Animation,
// Camera, Canvas, CanvasGroup and the assets (Sprite, Material, AudioClip, AnimationClip, AnimationCurve).
// Own code, written from the game's callers; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class AnimationCurve
    {
    }

    public class Collision2D
    {
        public GameObject gameObject { get; set; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>The speaker: prints "sound: clip" when a clip starts; it plays for the clip's length unless it loops.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;

        public bool isPlaying
        {
            get { return playing && isActiveAndEnabled && clip != null && (loop || Time.now - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.now;
            if (clip != null) Console.WriteLine("sound: " + clip.name);
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public sealed class AnimationClip : Object
    {
        public float length = 1;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
        }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    /// <summary>Plays the clips the scene gives it; an event's function is sent to this object when the clip reaches its time.</summary>
    public sealed class Animator : Behaviour
    {
        public AnimationClip[] clips = new AnimationClip[0];
        [NonSerialized] AnimationClip current;
        [NonSerialized] float time;

        public void Play(string stateName)
        {
            var clip = clips.FirstOrDefault(c => c.name == stateName);
            if (clip == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName);
                return;
            }
            current = clip;
            time = 0;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var clip = current ?? clips.FirstOrDefault();
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
        }

        void Update()
        {
            if (current == null) return;
            var clip = current;
            float before = time;
            time = Math.Min(time + Time.deltaTime, clip.length);
            foreach (var e in clip.events.ToArray())
                if (e.time > before && e.time <= time && current == clip) SendMessage(e.functionName);
        }
    }

    public sealed class Animation : Behaviour
    {
        public bool Play()
        {
            return true;
        }
    }

    public sealed class Camera : Behaviour
    {
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }
}
