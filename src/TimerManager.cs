using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计时器: a timer's name is its key, so adding under a name in use replaces that timer. A delay
/// timer fires once, a repeat timer every interval until destroyed. Advanced by Update.
/// </summary>
public class TimerManager : MonoBehaviour
{
    class Timer
    {
        public float interval;
        public float elapsed;
        public bool repeat;
        public Action<object[]> callback;
    }

    static Dictionary<string, Timer> timers = new Dictionary<string, Timer>();

    public static void AddTimerRepeat(string name, float seconds, Action<object[]> callback)
    {
        timers[name] = new Timer { interval = seconds, repeat = true, callback = callback };
    }

    public static void AddDelayTimer(string name, float seconds, Action<object[]> callback)
    {
        timers[name] = new Timer { interval = seconds, repeat = false, callback = callback };
    }

    public static void Destroy(string name)
    {
        timers.Remove(name);
    }

    public static void ClearTimer()
    {
        timers.Clear();
    }

    void Update()
    {
        // A copy, since callbacks add, replace and destroy timers.
        foreach (var pair in new List<KeyValuePair<string, Timer>>(timers))
        {
            Timer timer = pair.Value;
            timer.elapsed += Time.deltaTime;
            Timer current;
            while (timer.elapsed + 0.0001f >= timer.interval && timers.TryGetValue(pair.Key, out current) && current == timer)
            {
                timer.elapsed -= timer.interval;
                if (!timer.repeat)
                {
                    timers.Remove(pair.Key);
                }
                timer.callback(new object[] { pair.Key });
            }
        }
    }
}
