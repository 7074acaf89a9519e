using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: loads a play stage (first argument, "PlayStage1" or "PlayStage2"), builds its scene
/// and plays the host's part, reading one line a step from standard input:
///   tap NAME               taps the active object of that name (or path, such as 000/BuyButton)
///   call NAME METHOD ARGS  calls a public method of a script on that object
///   wait SECONDS           runs that much game time
///   quit                   quits, which saves (so does the end of input)
/// After each line it prints a status line read from the game's objects.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        FarmScene.Build(args.Length > 0 ? args[0] : "PlayStage1");
        FarmScene.Run(0.5f);
        Console.WriteLine(Status());

        string sLine;
        while (null != (sLine = Console.ReadLine()))
        {
            string[] asWord = sLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (0 == asWord.Length)
                continue;
            if ("quit" == asWord[0])
                break;

            try
            {
                switch (asWord[0])
                {
                    case "tap":
                        UICamera.Tap(Find(asWord[1]));
                        break;
                    case "call":
                        Call(Find(asWord[1]), asWord[2], asWord.Skip(3).ToArray());
                        break;
                    case "wait":
                        FarmScene.Run(float.Parse(asWord[1], CultureInfo.InvariantCulture));
                        break;
                    default:
                        Console.WriteLine("tap NAME | call NAME METHOD ARGS | wait SECONDS | quit");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }

            FarmScene.Run(FarmScene.FRAME);
            Console.WriteLine(Status());
        }

        Application.Quit();
    }

    static GameObject Find(string sName)
    {
        GameObject go = GameObject.Find(sName);
        if (null == go)
            throw new ArgumentException("no active object " + sName);
        return go;
    }

    // Arguments: text, numbers, true/false, enum names, and x,y,z for a Vector3.
    static void Call(GameObject go, string sMethod, string[] asArg)
    {
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = b.GetType().GetMethods().FirstOrDefault(mi => mi.Name == sMethod && mi.GetParameters().Length == asArg.Length);
            if (null == m)
                continue;
            object[] aArg = m.GetParameters().Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, asArg[i])
                : p.ParameterType == typeof(Vector3) ? Vector(asArg[i])
                : Convert.ChangeType(asArg[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            m.Invoke(b, aArg);
            return;
        }
        throw new ArgumentException("no method " + sMethod + " of " + asArg.Length + " arguments on " + go.name);
    }

    static object Vector(string s)
    {
        float[] af = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(af[0], af[1], af[2]);
    }

    static string Status()
    {
        string s = PlayerManager.instance
            ? "coins " + PlayerManager.instance.m_nPlayerPoint + " xp " + PlayerManager.instance.m_nPlayerXP + " level " + PlayerManager.instance.m_nLevel
            : "no player";
        s += " | popup " + (PopupManager.instance ? PopupManager.instance.m_ePopupType.ToString() : "-") + " | animals:";
        if (AnimalManager.instance && null != AnimalManager.instance.GetAnimalData())
        {
            foreach (AnimalInfo p in AnimalManager.instance.GetAnimalData())
                s += " " + p.name + " " + p.m_eNowType + " " + p.m_eNowStep + " " + p.m_eNowState + ";";
        }
        // What the open windows show.
        foreach (ShopContent p in Rows<ShopContent>(PlayScene.instance.m_goShopWindow.GetComponent<ShopList>().m_ugdContent))
            s += " | " + p.name + " " + p.m_ulbName.text + " " + p.m_ulbCoinPrice.text;
        foreach (UpgradeContent p in Rows<UpgradeContent>(PlayScene.instance.m_goUpgradeWindow.GetComponent<UpgradeWindow>().m_ugdContent))
            s += " | " + p.name + " " + p.m_ulTitle.text + " " + p.m_ulLevel.text + " " + (p.m_ulPrice.gameObject.activeSelf ? p.m_ulPrice.text : "FULL");
        return s;
    }

    static T[] Rows<T>(UIGrid pGrid)
    {
        return Enumerable.Range(0, pGrid.transform.childCount).Select(i => pGrid.transform.GetChild(i).gameObject)
            .Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).ToArray();
    }
}
