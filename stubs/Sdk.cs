// Stand-in for the publisher's SDK: ads (TJAds), analytics (TJGsa), the app (TJApp) and
// TJ.DevKit.EventType. No ad network is reachable, so it acts as one with no ad to show; analytics
// events are printed. Own code, written from the game's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using TJ.DevKit;

namespace TJ.DevKit
{
    public enum EventType
    {
        发放奖励,
        关闭,
        没有广告,
    }
}

public static class TJAds
{
    public class Param
    {
        public Dictionary<EventType, Action> cbi = new Dictionary<EventType, Action>();
        public bool extraAd;
    }

    /// <summary>For tests alone: when true, a rewarded ad is watched to the end.</summary>
    public static bool DeliverRewards { get; set; }

    public static bool RewardReady()
    {
        return DeliverRewards;
    }

    public static void ShowReward(Param param)
    {
        if (!DeliverRewards)
        {
            Invoke(param, EventType.没有广告);
            return;
        }
        Console.WriteLine("ad: rewarded video watched");
        Invoke(param, EventType.发放奖励);
        Invoke(param, EventType.关闭);
    }

    static void Invoke(Param param, EventType type)
    {
        if (param.cbi.TryGetValue(type, out var callback)) callback();
    }

    public static void ShowNormal()
    {
        Console.WriteLine("ad: no interstitial ad shown");
    }

    public static void ShowBanner()
    {
        Console.WriteLine("ad: no banner ad shown");
    }
}

public static class TJGsa
{
    public class Param
    {
        public string id;
        public Dictionary<string, string> dic = new Dictionary<string, string>();
    }

    public static void LevelStart(Param param) { Print("LevelStart", param); }
    public static void LevelFail(Param param) { Print("LevelFail", param); }
    public static void LevelFinish(Param param) { Print("LevelFinish", param); }
    public static void Event(Param param) { Print("Event", param); }

    static void Print(string kind, Param param)
    {
        Console.WriteLine("analytics: " + kind + " " + param.id + string.Concat(param.dic.Select(p => " " + p.Key + "=" + p.Value)));
    }
}

public static class TJApp
{
    public static string channel = string.Empty;

    public static void Quit()
    {
        UnityEngine.Application.Quit();
    }
}
