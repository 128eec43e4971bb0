/*
 * Scene-wide settings singleton. It holds the winner camera path and the player start points,
 * hides the winner path when it first becomes the singleton, and hands out random display names
 * from a fixed pool. Callers read its Inspector-assigned references through Instance and call
 * GetName whenever they need a name.
 */
using DG.Tweening;
using UnityEngine;

public class SettingManager : Singleton<SettingManager>
{
    /// <summary>
    /// Must be assigned in the Inspector, because OnCreate dereferences it; it starts hidden, so
    /// whatever plays the winner path has to activate its GameObject first.
    /// </summary>
    public CPC_CameraPath WinnerPath;
    /// <summary>
    /// Spawn transforms set in the Inspector; this class only stores them and never reads them
    /// itself.
    /// </summary>
    public Transform[] StartPositions;
    
    /// <summary>
    /// Static, so every instance shares one pool. Entries repeat, which weights the draw: BBQ
    /// appears four times, so GetName returns it four times as often as a name listed once. The
    /// pool mixes Latin, kana and CJK text, so any label showing these names needs a font with
    /// glyphs for those scripts. Single letters and emoticons count as names too, and the trailing
    /// comma after the last entry adds no empty element.
    /// </summary>
    private static string[] nameList = new string[]
    {
        "Patches", "Vamos", "Senpai", "FireKeep","Chantal", "Nicole", "Wendy", "Jooooo", "BeerWard", "Anony", "Howitzer",
        "oshim", "n0xz", "dargons", "flore5", "just4me", "fishymam", ":)", "-_-", "chat0021", "Mr.C",
        "ミカド", "Baitsua", "Boss", "Master", "Doctor", "Zodiac", "Viper", "Snake", "X", "Z", "FD", "HQ",
        "Earl", "HAL", "Bishop", "Jr.", "Buster", "ライト", "Volt", "ハヤシ", "8-bit", "Comet", "Hubble", "nova",
        "Dark", "Agent999", "Alias", "berry", "Butterfly", "ジャニーズ", "Chardo", "Lotus", "Widow", "Dahlia",
        "Dollface", "Firefly", "Frostbite", "Lunar", "Ai", "Neptune", "Shadow", "Venus", "Vivi", "Zelda", "Ivy",
        "JoJo", "Juno", "Dorothy", "Scarlet", "Sherry", "SodaPop", "Pixy", "景気", "Jolly", "中国", "Juice", "Juiz",
        "Aqua", "Pigtail", "CooCoo", "Kitten", "Tetra", "Iris", "Lilac", "Penny", "Ruby", "Aurora", "Crystal", "Lapis",
        "Lele", "Coco", "BBQ", "Pizza", "BBQ", "Pizza", "BBQ", "Pizza", "BBQ", "Choco", "Mustard", "Cheese", "Cheeser",
        "Choco", "Mustard", "Cheese", "Lion", "Pandei", "Mari", "心心", "4423", "Locopony", "スミス", "Aquason", "Retoast",
        "Jam", "crimsama", "Timmy", "jump", "Enigma", "Zoze", "Xylos", "A04", "五百井", "中央", "パピー", "Mona", "ゆうた",
        "Ray", "Rio", "A10", "なぜわたし", "つみもないひと", "Zen", "Sato", "Pro", "NINJA", "J", "Hi", "K", "Alex", "King",
        "Bob", "Jay", "Killer", "joined", "join", "lol", "G", "Jeff", "Winner", "boi", "gg", "Jelly", "yourmom", "Santa",
        "Max", "Jake", "daddy", "FBI", "Dan", "Jacob", "Kevin", "Blue", "James", "._.", "●", "XxX", "Daddy", "Frosty",
        "Yeet", "Me", "u", "Master", "Snow", "Oof", "mom", "Boi", "Jack", "T", "P", "Beast", "Santa", "Unicorn", "Otome",
        "Ryan", "Seal", "Sam", "Bella", "Yo", "Angel", "Rose", "あ", "aaaa", "ああああ", "Mia", "Mason", "Ben", "Tyler", "Ash",
        "Mike", "Pinky", "Emily", "Hunter", "Hero", "Fighter", "Daniel", "kiki", "Kevin", "Somber", "techeb", "menitrac",
        "Abcronet", "Ablentis", "Aboutici", "Report", "Affaller", "Agensiq", "Agent", "Ahontach", "Aksight", "Albandet",
        "Alisten", "Allgold", "Alumind", "Alystero", "capeer", "icarlea", "nistech", "putusin", "Amyell", "ceival",
        "doviran", "pika", "linstle", "Anguv", "Aqua", "Lucy", "Arc", "chronal", "Gutsy", "catch", "pexafru", "toriana",
        "Ato", "Bandit", "Glossy", "fran", "Bank", "Basem", "Baueral", "hextke", "gilya", "dizor", "iconds", "dagon", "Deep",
        "Better", "wiresi", "cory", "dikin", "gruscra", "Pitcher", "Birdield", "Boatrati", "Informer", "Bolton", "agro", "Bomber",
        "Boosh", "Bradle", "Braient", "Blond", "BrainyCy", "Bill", "Breastar", "Breez", "Brideway", "Bright", "Brill", "Brist", "Broad",
        "aki", "wayal", "eique", "cal", "inet", "ヴァニラ", "aley", "Baby", "farail", "CakeIon", "Cakeriahei", "Calypsi", "Capvaubr",
        "Cardeenv", "Caroster", "soe", "Bird", "cept", "Celinkia", "Cert", "Shabby", "Chan", "チャンネル", "可否", "Charm", "Chaser",
        "Chatty", "Claw", "逆転", "Cherist", "kernath", "kknock", "Sun", "dia", "Dio", "Log", "dixel", "Water", "2cute", "istu", "son",
        "Chro", "ChunkyP", "Cire", "ポポ", "Classy", "systic", "auder", "emijal", "veranka", "いい", "Clown", "travi", "コイン", "Comvest",
        "line", "firen", "Jung", "nonvan", "onosis", "vira", "plix", "Culuenab", "Cybeerty", "Cyntmar", "data", "Dailynxtp", "Dalendi",
        "Dance", "DariI", "Puppy", "DaySchool", "view", "Daysmas", "spoton", "systest", "stopl", "Defenet", "Delfide", "Dendixel", "Despath",
        "Detectr", "Deuth", "Djettot", "データ", "Doll", "Donesses", "dlector", "DoomSon", "Doublah", "Double", "ローソン", "Double", "Doubly", "kitty",
        "Silly", "mannon", "Giggly", "Skater", "Dred", "Drighten", "Drummer", "Dubyar", "Dubya", "Ductorgi", "Crawler", "Eadexter", "Eagerla", "Eastruma",
        "Elganste", "Eliasig", "Eliopal", "Embrani", "Emplogy", "Empsolin", "Enbeesar", "Endorks", "Enexify", "Enterand", "Enumedia", "Envizqui", "Erlkinsa",
        "Estelgut", "Exotic", "Expee", "lios", "terco", "ExtraD", "xtrasyst", "yeshaiser", "yeSoZaib", "Ticker", "Facer", "tiosi", "Factecto", "Factuson",
        "sapixtu", "Frog", "Fruit", "Fully", "Fullster", "Fun", "Funnym", "FuzzyIs", "ペイジー", "Gazet", "zettell", "Genedata", "Gener", "Geoment", "GiveTeen",
        "Glace", "lamourer", "clumi", "limmerbo", "Elite", "Glosconn", "Box", "dannaly", "fylfhe", "Goofmay", "SleekS", "Gorgeou", "Goshipod", "plity", "BuddieV2",
        "Eternal", "Phreek", "Prep", "ddadre", "enspela", "HellI", "ワンダー", "Hemparry", "Heral", "Hil", "Hippo", "lentus", "Hirost", "Hition", "Witha", "IamaMega",
        "Ianywa", "Icontrat", "IcyAnime", "Scorpion", "lometek", "llerma", "Hear", "looptaso", "Imparma", "Inacelij", "DoggBeat", "Sweetie", "Inemmeca", "Innomeder",
        "Innovil", "tagr", "lych", "Insight", "Shiny", "Instan", "Jean", "Jelly", "Jessary", "Jewel", "ダンス", "Jingol", "eust", "KidPhia", "Kingerie", "あなた",
        "Kinsysik", "Kitcher", "netmak", "Kiwi", "Klerwrit", "Knight", "Knote", "Knowler", "Koith", "LinkAce", "Lipsx", "Zoom", "ipeop", "ocharie", "cankyiv", "Lola",
        "Lolly", "Lord", "Puppy", "Gurly", "Lovstorm", "fin", "Maklae", "ManCapo", "Manitear", "csysto", "MercyLou", "lorce", "Materfer", "Megsto", "Mello", "マリオ", "Menterra",
        "Meradida", "Merry", "rouper", "buckin", "burydg", "Mildrja", "MindWel", "entech", "Miranne", "Monkey", "erro", "Thin", "nexoft", "もも", "More", "Expert", "Mulleximi",
        "Murante", "Mura", "Myher", "Naboba", "Nanopo", "Netfla", "Newlist", "ネト", "Nghinkie", "endsman", "Crunch", "Norikava", "Norworks", "Note", "Numtecol", "Occuldi",
        "Ofarains", "Offerpub", "Olograir", "Packeit", "Pargins", "PatFlirt", "chembour", "iscover", "Peaker", "Peer", "Platinum", "Platix", "roset", "Plextote", "CoverPod",
        "PlusNath", "Snoopy", "troufr", "PodPost", "ransul", "larlita", "sield", "tiverh", "Posten", "geTara", "Priceo", "Prigand", "Produlc", "monanz", "Prop", "Proud", "Reader",
        "弁当", "アクセス", "Rela", "Relax", "six", "チェン", "Rider", "fishot", "Rimerna", "Robo", "lect", "音暖", "Rock", "Place", "RonzGin", "Rosa", "celess", "Saiga", "Saiya",
        "SandAir", "Sandleaf", "arson", "Saren", "illam", "Saveret", "Scanner", "Scanzat", "Schoo", "starbu", "Shardex", "Crossed", "kerissi", "sketta", "Shay", "Chrome", "ForGo",
        "Rappa", "Farer", "yatea", "andleas", "omator", "oophili", "riesbygg", "Storie", "Streate", "Striksa", "ロング", "Super", "Slayer", "Surrield", "quarfo", "Sveriks", "Inca",
        "venci", "int", "PuffFrog", "Tarlemed", "Kissez", "cubell", "Deluxe", "Tearis", "Glossy", "軌道", "Thumbou", "Tiger", "TimeRat", "Toptech", "Towney", "seal", "Tracker",
        "nesch", "vondo", "blonca", "blevlis", "Bliki", "kkiss", "umpBorn", "Trusta", "Unctorer", "Unguerie", "quester", "Krool", "Heart", "ワンダー", "ZineCar", "Wasabi", "Asta", "tina",
        "グエン", "Weblo", "mind", "sive", "risi", "CoolLove", "Twilight", "kiwi", "Wether", "Wisdom", "World", "cati", "mave", "Wyatt", "Xcap", "Xoxo", "Xines", "Yau", "apeeple", "丁目",
        "Zeet",
    };

    /// <summary>
    /// Called from Singleton.Awake only for the instance that becomes the singleton; a duplicate is
    /// destroyed without reaching it, so the winner path is hidden once for each instance that
    /// takes the singleton slot.
    /// </summary>
    protected override void OnCreate()
    {
        WinnerPath.gameObject.SetActive(false);
    }

    public string GetName()
    {
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Length - 1; with ten entries it would be 0 through 9. Each call draws independently, so
        // two players can receive the same name and nothing here prevents repeats.
        return nameList[Random.Range(0, nameList.Length)];
    }
}
