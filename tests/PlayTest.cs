using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine stand-in is static: each test starts from an empty engine and PlayerPrefs.</summary>
public abstract class PlayTest
{
    protected PlayTest()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        InterstitialAd.shows = 0;
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static Player P => Find<Player>("Player");

    protected static LevelGenerator Level => Find<LevelGenerator>("LevelGenerator");

    protected static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);

    protected static int Count(string name) => Engine.Live().Count(g => g.name == name);

    /// <summary>Puts an item of that tag on the player, as a drone would bring it, and plays a frame.</summary>
    protected static GameObject Give(string tag)
    {
        var item = Object.Instantiate(Level.items.First(i => i.tag == tag), P.transform.position, Quaternion.identity);
        Host.Frame();
        return item;
    }

    /// <summary>Drops the player 7 below the camera and waits out the 1 s before DieFunction.</summary>
    protected static void Die()
    {
        P.transform.position = new Vector3(0, Camera.main.transform.position.y - 7);
        Host.Run(1.2f);
    }
}
