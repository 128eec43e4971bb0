/*
 * Loads binary tables from Resources "table/" text assets into static dictionaries keyed by each
 * record's id byte. Each file starts with an Int32 record count, followed by records whose fields
 * are read in declaration order. Strings are stored as an Int16 byte length followed by that many
 * UTF-8 bytes, and numbers are little-endian as BinaryReader reads them. LoadAll fills every
 * table, and Get returns null for an absent id instead of throwing.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class Configuration
{
public byte Id;
public string ConfigName;
public byte Value_0;
public byte Value_1;

/// <summary>
/// Field order must match the file exactly; one extra or missing read shifts every later record.
/// </summary>
public void Parse(BinaryReader br){
 this.Id = br.ReadByte();
 // The length is a byte count, not a character count, and as an Int16 it allows at most 32767
 // bytes.
 var currSize_ConfigName = br.ReadInt16();
 this.ConfigName = Encoding.UTF8.GetString(br.ReadBytes(currSize_ConfigName));
 this.Value_0 = br.ReadByte();
 this.Value_1 = br.ReadByte();
}
}

public class ConfigurationTable
{
    /// <summary>
    /// Filled by Load. Add throws on a duplicate id, so loading twice without clearing fails.
    /// </summary>
    public static Dictionary<byte,Configuration> TableData = new Dictionary<byte,Configuration>();

    public static void Load(){
        TextAsset asset = Resources.Load("table/Configuration") as TextAsset;
        using ( var ms = new MemoryStream(asset.bytes )) {
            using ( var stream = new BinaryReader(ms )) {
                // The leading count of records that follow.
                var nDataSize = stream.ReadInt32();
                for( int i = 0; i < nDataSize; i++)
                {
                    var data = new Configuration();
                    data.Parse(stream);
                    TableData.Add(data.Id, data);
                }
            }
        }
    }

    public static Configuration Get(byte id){
        Configuration outdata;
        TableData.TryGetValue(id,out outdata);
        return outdata;
    }
}

public class Character
{
public byte Id;
public string Name;
public string Model;
public string Projecttile;
public float MoveSpeed;
public float Power_lv_1;
public float Power_lv_2;
/// <summary>
/// A single byte (0–255), unlike the float fields around it.
/// </summary>
public byte ShotChargeTime;
public float ShotCoolTime;
public float Tolerance;
public float Scale;

public void Parse(BinaryReader br){
 this.Id = br.ReadByte();
 var currSize_Name = br.ReadInt16();
 this.Name = Encoding.UTF8.GetString(br.ReadBytes(currSize_Name));
 var currSize_Model = br.ReadInt16();
 this.Model = Encoding.UTF8.GetString(br.ReadBytes(currSize_Model));
 var currSize_Projecttile = br.ReadInt16();
 this.Projecttile = Encoding.UTF8.GetString(br.ReadBytes(currSize_Projecttile));
 this.MoveSpeed = br.ReadSingle();
 this.Power_lv_1 = br.ReadSingle();
 this.Power_lv_2 = br.ReadSingle();
 this.ShotChargeTime = br.ReadByte();
 this.ShotCoolTime = br.ReadSingle();
 this.Tolerance = br.ReadSingle();
 this.Scale = br.ReadSingle();
}
}

public class CharacterTable
{
    /// <summary>
    /// The constructor argument is only an initial capacity, not a limit.
    /// </summary>
    public static Dictionary<byte,Character> TableData = new Dictionary<byte,Character>(22);

    public static void Load(){
        TextAsset asset = Resources.Load("table/Character") as TextAsset;
        using ( var ms = new MemoryStream(asset.bytes )) {
            using ( var stream = new BinaryReader(ms )) {
                var nDataSize = stream.ReadInt32();
                for( int i = 0; i < nDataSize; i++)
                {
                    var data = new Character();
                    data.Parse(stream);
                    TableData.Add(data.Id, data);
                }
            }
        }
    }

    /// <summary>
    /// TryGetValue leaves outdata null on a miss, so callers such as StartUI.Load check for null.
    /// </summary>
    public static Character Get(byte id){
        Character outdata;
        TableData.TryGetValue(id,out outdata);
        return outdata;
    }
}

public class GroundPanalty
{
public byte Id;
public string Prefab;
public byte Time;

public void Parse(BinaryReader br){
 this.Id = br.ReadByte();
 var currSize_Prefab = br.ReadInt16();
 this.Prefab = Encoding.UTF8.GetString(br.ReadBytes(currSize_Prefab));
 this.Time = br.ReadByte();
}
}

public class GroundPanaltyTable
{
    public static Dictionary<byte,GroundPanalty> TableData = new Dictionary<byte,GroundPanalty>(6);

    public static void Load(){
        TextAsset asset = Resources.Load("table/GroundPanalty") as TextAsset;
        using ( var ms = new MemoryStream(asset.bytes )) {
            using ( var stream = new BinaryReader(ms )) {
                var nDataSize = stream.ReadInt32();
                for( int i = 0; i < nDataSize; i++)
                {
                    var data = new GroundPanalty();
                    data.Parse(stream);
                    TableData.Add(data.Id, data);
                }
            }
        }
    }

    public static GroundPanalty Get(byte id){
        GroundPanalty outdata;
        TableData.TryGetValue(id,out outdata);
        return outdata;
    }
}

/// <summary>
/// One string per language column, read in the order shown; this table is keyed by the lower-case
/// id field.
/// </summary>
public class Localize
{
public byte id;
public string KOR;
public string ENG;
public string JPN;
public string CHN;
public string FRA;
public string ESP;

public void Parse(BinaryReader br){
 this.id = br.ReadByte();
 var currSize_KOR = br.ReadInt16();
 this.KOR = Encoding.UTF8.GetString(br.ReadBytes(currSize_KOR));
 var currSize_ENG = br.ReadInt16();
 this.ENG = Encoding.UTF8.GetString(br.ReadBytes(currSize_ENG));
 var currSize_JPN = br.ReadInt16();
 this.JPN = Encoding.UTF8.GetString(br.ReadBytes(currSize_JPN));
 var currSize_CHN = br.ReadInt16();
 this.CHN = Encoding.UTF8.GetString(br.ReadBytes(currSize_CHN));
 var currSize_FRA = br.ReadInt16();
 this.FRA = Encoding.UTF8.GetString(br.ReadBytes(currSize_FRA));
 var currSize_ESP = br.ReadInt16();
 this.ESP = Encoding.UTF8.GetString(br.ReadBytes(currSize_ESP));
}
}

public class LocalizeTable
{
    public static Dictionary<byte,Localize> TableData = new Dictionary<byte,Localize>(5);

    public static void Load(){
        TextAsset asset = Resources.Load("table/Localize") as TextAsset;
        using ( var ms = new MemoryStream(asset.bytes )) {
            using ( var stream = new BinaryReader(ms )) {
                var nDataSize = stream.ReadInt32();
                for( int i = 0; i < nDataSize; i++)
                {
                    var data = new Localize();
                    data.Parse(stream);
                    TableData.Add(data.id, data);
                }
            }
        }
    }

    public static Localize Get(byte id){
        Localize outdata;
        TableData.TryGetValue(id,out outdata);
        return outdata;
    }
}

public class RatingInfo
{
public byte Id;
public byte Grade;
/// <summary>
/// The minimum and maximum rating are each read as an Int32.
/// </summary>
public int MinRating;
public int MaxRating;
public string Icon;

public void Parse(BinaryReader br){
 this.Id = br.ReadByte();
 this.Grade = br.ReadByte();
 this.MinRating = br.ReadInt32();
 this.MaxRating = br.ReadInt32();
 var currSize_Icon = br.ReadInt16();
 this.Icon = Encoding.UTF8.GetString(br.ReadBytes(currSize_Icon));
}
}

public class RatingInfoTable
{
    public static Dictionary<byte,RatingInfo> TableData = new Dictionary<byte,RatingInfo>(14);

    public static void Load(){
        TextAsset asset = Resources.Load("table/RatingInfo") as TextAsset;
        using ( var ms = new MemoryStream(asset.bytes )) {
            using ( var stream = new BinaryReader(ms )) {
                var nDataSize = stream.ReadInt32();
                for( int i = 0; i < nDataSize; i++)
                {
                    var data = new RatingInfo();
                    data.Parse(stream);
                    TableData.Add(data.Id, data);
                }
            }
        }
    }

    public static RatingInfo Get(byte id){
        RatingInfo outdata;
        TableData.TryGetValue(id,out outdata);
        return outdata;
    }
}

public class Reward
{
public byte Id;
/// <summary>
/// Rank is read from the file, but the dictionary key is Id, and StartUI looks rewards up by key.
/// </summary>
public byte Rank;
public int GetRatingPoint;

public void Parse(BinaryReader br){
 this.Id = br.ReadByte();
 this.Rank = br.ReadByte();
 this.GetRatingPoint = br.ReadInt32();
}
}

public class RewardTable
{
    public static Dictionary<byte,Reward> TableData = new Dictionary<byte,Reward>(4);

    public static void Load(){
        TextAsset asset = Resources.Load("table/Reward") as TextAsset;
        using ( var ms = new MemoryStream(asset.bytes )) {
            using ( var stream = new BinaryReader(ms )) {
                var nDataSize = stream.ReadInt32();
                for( int i = 0; i < nDataSize; i++)
                {
                    var data = new Reward();
                    data.Parse(stream);
                    TableData.Add(data.Id, data);
                }
            }
        }
    }

    public static Reward Get(byte id){
        Reward outdata;
        TableData.TryGetValue(id,out outdata);
        return outdata;
    }
}

public static class TableLoader
{
    /// <summary>
    /// Each table reads its own asset, so their order here doesn't matter. All of them must load
    /// before StartUI.OnEnable copies CharacterTable's keys.
    /// </summary>
    public static void LoadAll() 
    {
        CharacterTable.Load();
        ConfigurationTable.Load();
        GroundPanaltyTable.Load();
        LocalizeTable.Load();
        RatingInfoTable.Load();
        RewardTable.Load();
        UsableCharTable.Load();
    }
}

public class UsableChar
{
public byte ID;
public byte CharacterID;
/// <summary>
/// The required rating that StartUI compares with the player's rating.
/// </summary>
public int Rating;
/// <summary>
/// A single byte, so prices run 0–255; StartUI treats 0 as free.
/// </summary>
public byte BuyPrice;

public void Parse(BinaryReader br){
 this.ID = br.ReadByte();
 this.CharacterID = br.ReadByte();
 this.Rating = br.ReadInt32();
 this.BuyPrice = br.ReadByte();
}
}

public class UsableCharTable
{
    public static Dictionary<byte,UsableChar> TableData = new Dictionary<byte,UsableChar>(22);

    public static void Load(){
        // A missing asset leaves asset null, and the next line then throws.
        TextAsset asset = Resources.Load("table/UsableChar") as TextAsset;
        using ( var ms = new MemoryStream(asset.bytes )) {
            using ( var stream = new BinaryReader(ms )) {
                var nDataSize = stream.ReadInt32();
                for( int i = 0; i < nDataSize; i++)
                {
                    var data = new UsableChar();
                    data.Parse(stream);
                    // Keyed by ID, which StartUI looks up with CharacterTable's keys, so both
                    // tables share ids.
                    TableData.Add(data.ID, data);
                }
            }
        }
    }

    public static UsableChar Get(byte id){
        UsableChar outdata;
        TableData.TryGetValue(id,out outdata);
        return outdata;
    }
}
