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

    protected static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
}
