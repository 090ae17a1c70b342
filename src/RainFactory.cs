/*
 * Spawns rain drops under a moving cloud by cloning a prefab on three repeating timers, and
 * removes them again. Each drop's position comes from the factory, the offset, a random horizontal
 * spread and the cloud. The drop is then moved under rainRoot, so StopRain can destroy them all in
 * one pass after cancelling the timers.
 */
using System.Collections.Generic;
using UnityEngine;

public class RainFactory : MonoBehaviour
{
    public RectTransform prefab;

    public float Length;

    public Vector3 offset;

    public RectTransform cloudRoot;
    public Transform rainRoot;

    public void StartRain()
    {
        // Three identical timers, each with a 0.02 interval, add one drop per tick each.
        TimerManager.AddTimerRepeat("RainFactory", 0.02f, (args) =>
        {
            RectTransform drop = Instantiate(prefab);
            drop.AttachTo(transform);
            // Example: factory at (0, 0, 0), offset (0, -50, 0), cloud at (300, 200, 0) and a
            // random 40 give (340, 150, 0); the random x spans -Length to Length.
            drop.anchoredPosition3D = ((RectTransform)transform).anchoredPosition3D + offset + new Vector3(UnityEngine.Random.Range(-Length, Length), 0, 0) + cloudRoot.anchoredPosition3D;
            drop.SetParent(rainRoot);
            // SetParent kept the world position, and this makes the local scale one under the new
            // parent.
            drop.transform.localScale = Vector3.one;
            drop.gameObject.SetActive(true);
        });
        TimerManager.AddTimerRepeat("RainFactory2", 0.02f, (args) =>
        {
            RectTransform drop = Instantiate(prefab);
            drop.AttachTo(transform);
            drop.anchoredPosition3D = ((RectTransform)transform).anchoredPosition3D + offset + new Vector3(UnityEngine.Random.Range(-Length, Length), 0, 0) + cloudRoot.anchoredPosition3D;
            drop.SetParent(rainRoot);
            drop.transform.localScale = Vector3.one;
            drop.gameObject.SetActive(true);
        });
        TimerManager.AddTimerRepeat("RainFactory3", 0.02f, (args) =>
        {
            RectTransform drop = Instantiate(prefab);
            drop.AttachTo(transform);
            drop.anchoredPosition3D = ((RectTransform)transform).anchoredPosition3D + offset + new Vector3(UnityEngine.Random.Range(-Length, Length), 0, 0) + cloudRoot.anchoredPosition3D;
            drop.SetParent(rainRoot);
            drop.transform.localScale = Vector3.one;
            drop.gameObject.SetActive(true);
        });
    }

    public void StopRain()
    {
        TimerManager.Destroy("RainFactory");
        TimerManager.Destroy("RainFactory2");
        TimerManager.Destroy("RainFactory3");
        // Destroys every child of rainRoot, not only the drops made here.
        List<GameObject> drops = new List<GameObject>();
        for (int i = 0; i < rainRoot.childCount; i++)
        {
            drops.Add(rainRoot.GetChild(i).gameObject);
        }
        foreach (var item in drops)
        {
            Destroy(item);
        }
    }
}
