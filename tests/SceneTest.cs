using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in holds static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world and its own PlayerPrefs file, and builds the example's
/// scene.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly string m_sPrefs = Path.Combine(Path.GetTempPath(), "farm-test-" + Guid.NewGuid() + ".txt");
    readonly StringWriter m_pLog = new StringWriter();

    protected SceneTest()
    {
        Application.Unload();
        PlayerPrefs.Load(m_sPrefs);
        Models();
        Console.SetOut(m_pLog);
    }

    public void Dispose()
    {
        Application.Unload();
        File.Delete(m_sPrefs);
    }

    protected string Log { get { return m_pLog.ToString(); } }

    protected static List<AnimalInfo> Herd { get { return AnimalManager.instance.GetAnimalData(); } }

    protected static void Start(string sLevel = "PlayStage1", string sGameID = FarmScene.ADS_GAME_ID)
    {
        FarmScene.Build(sLevel, sGameID);
        FarmScene.Run(0.5f);
    }

    /// <summary>
    /// Quits (which saves) and starts the stage again in an empty world with the same saves.
    /// </summary>
    protected void Restart(string sLevel = "PlayStage1")
    {
        Application.Quit();
        Application.Unload();
        PlayerPrefs.Load(m_sPrefs);
        Models();
        Start(sLevel);
    }

    protected static void Tap(string sName)
    {
        GameObject go = GameObject.Find(sName);
        Assert.True(go, "no active " + sName);
        UICamera.Tap(go);
        FarmScene.Run(FarmScene.FRAME);
    }

    protected static void Buy(string sRow)
    {
        Tap("ShopButton");
        Tap(sRow);
    }

    /// <summary>
    /// Registers each model that an animal can get as a prefab that bears its path, so that a test
    /// can tell which one an animal was given.
    /// </summary>
    static void Models()
    {
        foreach (string sStage in new[] { "Stage1", "Stage2" })
        {
            Resources.Register("Animal/" + sStage + "/Step1", Model("Animal/" + sStage + "/Step1"));
            for (int nStep = 2; nStep <= 5; nStep++)
                for (int n = 1; n <= 5; n++)
                    Resources.Register("Animal/" + sStage + "/Step" + nStep + "_" + n, Model("Animal/" + sStage + "/Step" + nStep + "_" + n));
        }
    }

    static GameObject Model(string sPath)
    {
        GameObject go = new GameObject("Model");
        new GameObject(sPath).transform.parent = go.transform;
        return go;
    }

    protected static string ModelOf(AnimalInfo p)
    {
        Transform t = p.m_goChild.transform;
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name).First(s => s.StartsWith("Animal/"));
    }

    protected static T Get<T>(string sName)
    {
        return GameObject.Find(sName).GetComponent<T>();
    }
}
