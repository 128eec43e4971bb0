/*
 * Persists the player's GameData (nickname, rating, selected character, gems and purchases) as
 * JSON in PlayerPrefs under GAMEDATA_KEY. OnCreate loads it, and Save writes it back; the purchase
 * and gem helpers call Save themselves, and so does OnRelese. It also maps a rating to an icon and
 * a grade through RatingInfoTable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;

[System.Serializable]
public class GameData
{
    //게임시 사용하는 닉네임
    public string NickName;

    public int Rating;

    //과일 아이디. 0 이하일때는 셋팅된것을 없는 값임으로 셋팅해 주어야함.
    public byte SelectId;

    public int Gem;
    public int[] PurchaseCharacters;
}

public class GlobalData : Singleton<GlobalData>
{
    public static string GAMEDATA_KEY = "userdata";
    
    public GameData GlobalGameData;
    public int UserID;
    public int RoomID;

    /// <summary>
    /// Excluded from serialization; GameScene uses it as the total player count per local match,
    /// the user plus 4 bots.
    /// </summary>
    [System.NonSerialized]
    public int MaxPlayerCount = 5;

    protected override void OnCreate()
    {
        string jdata = PlayerPrefs.GetString(GAMEDATA_KEY);
        GlobalGameData = JsonUtility.FromJson<GameData>(jdata);

        // When deserialization yields no object, a blank GameData is used, so every caller can
        // assume GlobalGameData is set.
        if (GlobalGameData == null)
        {
            GlobalGameData = new GameData();
        }
    }

    // Update is called once per frame
    void Update ()
    {
    }

    protected override void OnRelese()
    {
        Save();
    }

    /// <summary>
    /// Removes the stored key and resets the data in memory; nothing is written back until the next
    /// Save.
    /// </summary>
    public void Clear()
    {
        PlayerPrefs.DeleteKey(GAMEDATA_KEY);
        GlobalGameData = new GameData();
    }

    public void Save()
    {
        if (GlobalGameData != null)
        {
            string jdata = JsonUtility.ToJson(GlobalGameData);
            PlayerPrefs.SetString(GAMEDATA_KEY, jdata);    
        }
    }

    public void AddPurchaseCharacter(int id)
    {
        List<int> purchased = new List<int>();
        if (GlobalGameData.PurchaseCharacters != null)
            purchased.AddRange(GlobalGameData.PurchaseCharacters);
        // The id is appended without a membership check, so buying the same id twice stores it
        // twice.
        purchased.Add(id);
        GlobalGameData.PurchaseCharacters = purchased.ToArray();
        Save();
    }

    public bool HasCharacter(int id)
    {
        List<int> purchased = new List<int>();
        if (GlobalGameData.PurchaseCharacters != null)
            purchased.AddRange(GlobalGameData.PurchaseCharacters);
        // A null purchase array is treated as empty, so this returns false rather than throwing.
        return purchased.Where(x => x == id).Any();
    }

    public string GetRatingIcon(long rating)
    {
        // Both range bounds are inclusive, and the first matching table entry wins; if no range
        // matches, the result is null.
        return RatingInfoTable.TableData.Values.Where(x => x.MinRating <= rating && x.MaxRating >= rating).Select(x => x.Icon).FirstOrDefault();
    }

    public int GetRatingGrade(long rating)
    {
        // Returns 0 when the rating falls outside every range.
        return RatingInfoTable.TableData.Values.Where(x => x.MinRating <= rating && x.MaxRating >= rating).Select(x => x.Grade).FirstOrDefault();
    }

    public void AddGem(int gem)
    {
        GlobalGameData.Gem += gem;
        Save();
    }
}
