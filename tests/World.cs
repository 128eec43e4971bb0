using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Test helper: a fresh world with the scene as MainScene builds it, driven as a player drives it.
public static class World
{
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "snowball-tests-" + System.Environment.ProcessId + ".json");

    public static void Start(string nickName = "Tester", int gem = 0, int rating = 0, float seconds = 1f)
    {
        // A match left running by an earlier test is left as the program leaves it.
        if (Singleton<SceneManager>.Instance != null && Singleton<SceneManager>.Instance.CurrentState() is GameScene)
        {
            GameScene.Instance.Exit(Singleton<SceneManager>.Instance);
        }
        Simulation.Reset();
        CharacterTable.TableData.Clear();
        ConfigurationTable.TableData.Clear();
        GroundPanaltyTable.TableData.Clear();
        LocalizeTable.TableData.Clear();
        RatingInfoTable.TableData.Clear();
        RewardTable.TableData.Clear();
        UsableCharTable.TableData.Clear();
        // The splash signs in once per process; each test's world starts before that sign-in.
        typeof(SplashScene).GetField("loginSocial", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(SplashScene.Instance, false);
        GameScene.UseRemoteServer = false;
        File.Delete(PrefsFile);
        PlayerPrefs.FilePath = PrefsFile;
        if (nickName != null)
        {
            PlayerPrefs.SetString(GlobalData.GAMEDATA_KEY, JsonUtility.ToJson(new GameData { NickName = nickName, Gem = gem, Rating = rating }));
        }
        MainScene.Load();
        Simulation.Run(seconds);
    }

    public static GameObject Find(string name)
    {
        return Simulation.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public static void Click(string name)
    {
        var button = Find(name)?.GetComponent<Button>();
        Assert.True(button != null, "no active button " + name);
        button.onClick.Invoke();
        Simulation.Frame();
    }

    public static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    public static GameData Data => Singleton<GlobalData>.Instance.GlobalGameData;
}
