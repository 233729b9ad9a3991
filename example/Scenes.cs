using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Unity's part: builds each scene's objects when it loads and wires the scripts' fields, as the
/// scene files would, runs the frames and delivers the button clicks.
/// </summary>
public static class Scenes {
    public const float frameStep = 1f / 30;
    // The script whose public methods the scene's buttons call.
    public static MonoBehaviour script;
    static readonly Dictionary<string, float[]> levelTimes = new Dictionary<string, float[]>();

    static Scenes()
    {
        EngineLoop.sceneLoaded = Build;
        // The menu is scene 0.
        Application.LoadLevel("Menu");
    }

    public static void Level(string name, float minutes, float seconds)
    {
        levelTimes[name] = new float[] { minutes, seconds };
        Load(name);
    }

    public static void Guns()
    {
        Load("GunSelection");
    }

    // Loads the scene and runs its first frame, in which its scripts start.
    static void Load(string name)
    {
        Application.LoadLevel(name);
        EngineLoop.Frame(frameStep);
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)System.Math.Round(seconds / frameStep); i > 0; i--)
            EngineLoop.Frame(frameStep);
    }

    /// <summary>
    /// The level's target is gone, as its gameplay would leave it.
    /// </summary>
    public static void Shoot()
    {
        GameObject.FindGameObjectWithTag("Finish").SetActive(false);
    }

    public static void Click(string method, string argument)
    {
        object[] arguments = argument == null ? null : new object[] { argument };
        script.GetType().GetMethod(method).Invoke(script, arguments);
    }

    static void Build(string name)
    {
        script = null;
        float[] time;
        if (name == "GunSelection")
        {
            GunSelection guns = new GameObject("GunSelection").AddComponent<GunSelection>();
            guns.Guns = new GameObject[] { new GameObject("Rifle"), new GameObject("Sniper") };
            guns.LockBtn = new GameObject("LockBtn");
            guns.SelectBtn = new GameObject("SelectBtn");
            guns.buyBtn = new GameObject("buyBtn");
            guns.buyText = new GameObject("buyText").AddComponent<Text>();
            guns.coinsText = new GameObject("coinsText").AddComponent<Text>();
            guns.rifle1Panel = new GameObject("rifle1Panel");
            guns.rifle2Panel = new GameObject("rifle2Panel");
            guns.LoadingPanel = new GameObject("LoadingPanel");
            guns.fillBar = new GameObject("fillBar").AddComponent<Image>();
            guns.falseNow = new GameObject("falseNow");
            script = guns;
        }
        else if (levelTimes.TryGetValue(name, out time))
        {
            GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
            manager.minutes = time[0];
            manager.seconds = time[1];
            manager.timeText = new GameObject("timeText").AddComponent<Text>();
            manager.coinsText = new GameObject("coinsText").AddComponent<Text>();
            manager.CompletePanel = Hidden("CompletePanel");
            manager.PausePanel = Hidden("PausePanel");
            manager.FailedPanel = Hidden("FailedPanel");
            new GameObject("ActionCamera").AddComponent<AS_ActionCamera>();
            new GameObject("Target").tag = "Finish";
            script = manager;
        }
    }

    static GameObject Hidden(string name)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(false);
        return obj;
    }
}
