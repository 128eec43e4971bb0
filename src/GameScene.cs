/*
 * Runs one match as a single shared state of the scene state machine. Enter connects the client,
 * shows the loading UI and starts StartGame on the SceneManager. In local mode StartGame spawns
 * the user and AI players at shuffled start points and waits out the loading time. The countdown
 * callback then sets GameStarted on every player and starts coDropMap. In remote mode, the server
 * callbacks create players and start the match, and they route moves, shots, balls and hits by
 * UserID and ball id. Execute watches the death count to show exit controls and crown a winner,
 * and Exit tears down players, map, connection and ball registry.
 */
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using UnityEngine.UI;

public sealed class GameScene : FSMState<SceneManager>
{
    public static GameScene Instance { get; } = new GameScene();
    /// <summary>
    /// Read both when spawning and inside the countdown callbacks, so it must be set before Enter
    /// for a match to follow one path.
    /// </summary>
    public static bool UseRemoteServer = false;

    List<Player> players = new List<Player>();
    /// <summary>
    /// Holds server-assigned ball ids so that OnHitPlayer can find the ball OnMakeBall created; it
    /// is only emptied in Exit.
    /// </summary>
    Dictionary<int, SnowBall> balls = new Dictionary<int, SnowBall>();
    GameUI gameUI;
    /// <summary>
    /// Stays false until the countdown callback sets it, so Execute ignores deaths during loading.
    /// </summary>
    bool gameStarted;
    /// <summary>
    /// Set once the exit controls have been shown; after that only the winner check in Execute
    /// runs.
    /// </summary>
    bool showAds;
    /// <summary>
    /// Ensures StartWinnerEvent runs at most once per match, whether it is reached from the first
    /// or the second block of Execute.
    /// </summary>
    bool winnerEvent;
    GameObject map;

    private GameScene() { }

    public override void Enter(SceneManager m)
    {
        Singleton<MClient>.Instance.ConnecteServer();
        Singleton<SoundManager>.Instance.PlayMusic(TSound.Battle);
        ResultManager.Instance.Init();

        var ui = Singleton<UIManagers>.Instance.GameUI;
        ui.SetActive(true);
        gameUI = ui.GetComponent<GameUI>();
        gameUI.StartLoading();

        // A SelectId of zero means no character has been chosen yet, so character 1 is used for
        // the user's player.
        if (Singleton<GlobalData>.Instance.GlobalGameData.SelectId <= 0)
            Singleton<GlobalData>.Instance.GlobalGameData.SelectId = 1;

        m.StartCoroutine(StartGame(m));

        // These flags are reset after the coroutine is scheduled, which is still before it can
        // run, because a coroutine started here runs only to its first yield, the 0.5 second wait.
        gameStarted = false;
        showAds = false;
        winnerEvent = false;
    }

    public override void Execute(SceneManager m)
    {
        if (gameStarted && !showAds)
        {
            bool execGameUI = false;
            // The match is decided when at most one player is alive; for example, with 5 players,
            // 4 dead means a winner.
            int deadCnt = players.Where(x => x.BallController.isDead).Count();
            if (deadCnt == 0)
                return;
            else if (deadCnt >= players.Count - 1)
            {
                // Winner Player.
                Player winner = players.Where(x => !x.BallController.isDead).FirstOrDefault();
                if (winner != null)
                {
                    ResultManager.Instance.AddDeadPlayer(winner.BallController);
                    gameUI.ShowWinner();
                    StartWinnerEvent(winner, m);
                }
                // This is set even when no survivor exists, for instance when everyone died in the
                // same frame, so the winner check does not repeat.
                winnerEvent = true;

                execGameUI = true;
            }
            else
            {
                // 둘 이상이면 광고 노출 온리 싱글
                foreach (var client in players)
                {
                    if (client is AIPlayer)
                        continue;
                    if (client.BallController.isDead)
                    {
                        execGameUI = true;
                    }
                }
            }
            if (execGameUI)
            {
                showAds = true;
                gameUI.ShowExitButton(players);
            }
        }
        
        // This covers a user who died early. For example, the exit controls appeared when 2 of 5
        // players were dead, and this block crowns the winner later when the 4th one dies.
        if (!winnerEvent && showAds)
        {
            int cnt = players.Where(x => x.BallController.isDead).Count();
            if (cnt >= players.Count - 1)
            {
                // Winner Player.
                Player winner = players.Where(x => !x.BallController.isDead).FirstOrDefault();
                if (winner != null)
                {
                    ResultManager.Instance.AddDeadPlayer(winner.BallController);
                    gameUI.ShowWinner();
                    StartWinnerEvent(winner, m);
                }
                winnerEvent = true;
            }
        }
        
        // Forwards the per-frame update to the SceneManager after the match checks.
        m.GameSceneUpdate();
    }

    private void StartWinnerEvent(Player winner, SceneManager m)
    {
        //  승자를 우승 위치로 옮겨줌
        Singleton<SoundManager>.Instance.PlaySound(TSound.Winner);
        winner.GetComponentInChildren<PlayerName>().gameObject.SetActive(false);
        // Places the winner at a fixed spot for the victory display and hides the name tag.
        winner.transform.position = new Vector3(-4.46f, 0, -2.32f);
        winner.BallController.Shoot();
        Singleton<CameraController>.Instance.CachedTarget = null;
        // Stops coroutines started on m, which includes coDropMap in local mode, so no more ground
        // drops happen during the victory display.
        m.StopAllCoroutines();
        winner.BallController.PlayWinnerAnimation();
        // Clearing GameStarted and gravity keeps the winner from being controlled or falling while
        // the winner animation and WinnerPath follow it.
        winner.BallController.GameStarted = false;
        winner.PlayerRigidBody.useGravity = false;

        // Show Win UIFromScenes;
        Singleton<SettingManager>.Instance.WinnerPath.target = winner.transform;
        Singleton<SettingManager>.Instance.WinnerPath.gameObject.SetActive(true);
    }

    public override void Exit(SceneManager m)
    {
        foreach (var player in players)
        {
            // Destroying each player's root object also removes its name tag and model, which
            // CreatePlayer parented under it.
            GameObject.Destroy(player.gameObject);
        }

        players.Clear();
        Singleton<UIManagers>.Instance.GameUI.SetActive(false);
        m.StopAllCoroutines();
        GameObject.Destroy(map);

        Singleton<MClient>.Instance.Close();

        Singleton<SettingManager>.Instance.WinnerPath.gameObject.SetActive(false);
        // Only the references are dropped here; the SnowBall objects themselves are not destroyed
        // by this method.
        balls.Clear();
    }

    IEnumerator StartGame(SceneManager m)
    {
        // The start time is taken before the map loads, so map loading and the 0.5 second pause
        // count toward the 4 second minimum.
        float startTime = Time.realtimeSinceStartup;

        // 게임 로딩
        map = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("map/map"));

        // UI 가 나타날 시간 0.5초 잠시 멈춤.
        yield return new WaitForSeconds(0.5f);

        // The list is copied before shuffling, so the order of SettingManager's StartPositions is
        // left unchanged.
        var locationList = new List<Transform>(Singleton<SettingManager>.Instance.StartPositions);
        locationList.Shuffle();

        if (UseRemoteServer == false)
        {
            // 1. 본인 캐릭터 생성
            Player player = CreatePlayer(true, Singleton<GlobalData>.Instance.GlobalGameData.NickName, Singleton<GlobalData>.Instance.GlobalGameData.SelectId, Singleton<GlobalData>.Instance.GlobalGameData.Rating, locationList[0].position);
            // Removing the user's spot first lets AI i use index i. With MaxPlayerCount 5, the AI
            // players take indices 0 to 3, so at least 5 start positions are needed.
            locationList.RemoveAt(0);
            players.Add(player);

            // 2. AI, 캐릭터 랜덤이름으로 생성
            List<byte> bots = new List<byte>(CharacterTable.TableData.Keys);
            for (int i = 0; i < Singleton<GlobalData>.Instance.MaxPlayerCount - 1; i++)
            {
                // Bot models are drawn independently from the character table keys, so several
                // bots, or a bot and the user, can share a model.
                var modelID = bots[UnityEngine.Random.Range(0, bots.Count)];
                // Random.Range with int bounds excludes the upper bound, so bot ratings fall in 1
                // to 69999.
                player = CreatePlayer(false, Singleton<SettingManager>.Instance.GetName(), modelID, UnityEngine.Random.Range(1, 70000), locationList[i].position);
                players.Add(player);
            }

            // Only AI players get navigation arrows, so the user's own character never has an
            // off-screen pointer.
            gameUI.NavigationUI.Players = players.Where(x => x is AIPlayer).ToList();

            // 3. 로딩 시작 후 4초가 될 때까지 대기 (스킵 가능)
            float remainTime = Mathf.Max(4f - (Time.realtimeSinceStartup - startTime), 0);
            float currentTime = Time.realtimeSinceStartup;

            while (true)
            {
                if (Time.realtimeSinceStartup - currentTime >= remainTime || gameUI.IsSkip)
                    break;
                // Waiting one frame per pass lets the skip button set IsSkip while loading is
                // shown.
                yield return new WaitForEndOfFrame();
            }

            // StopLoading runs a three second countdown before the callback fires, so players
            // start moving only when the 0 image shows.
            gameUI.StopLoading(() =>
            {
                // AI 게임 시작
                if (UseRemoteServer == false)
                {
                    foreach (var client in players)
                        client.BallController.GameStarted = true;
                    gameStarted = true;
                    m.StartCoroutine(coDropMap());
                }
            });
        }
    }

    Player CreatePlayer(bool mySelf, string name, int modelId, long rating, Vector3 pos)
    {
        // modelId is narrowed to byte for the table lookup, so values above 255 wrap around.
        Character charInfo = CharacterTable.Get((byte)modelId);

        var prefab = Resources.Load<GameObject>(charInfo.Model);

        // The Player or AIPlayer component goes on an empty root object, and the name tag and the
        // model become its children.
        GameObject gameObject = new GameObject(mySelf ? "Player" : "AI");
        Player player = null;
        if (mySelf)
            player = gameObject.AddComponent<Player>();
        else
            player = gameObject.AddComponent<AIPlayer>();

        // 닉네임처리
        var nickName = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("prefab/PlayerName"), gameObject.transform);
        // The name tag is scaled down and raised 1.2 units above the root; the character scale
        // applied later affects only the model.
        nickName.transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
        nickName.transform.localPosition = new Vector3(0f, 1.2f, 0f);
        // The controller fields are filled before SetPlayer is handed the controller.
        player.BallController.PlayerName = name;
        player.BallController.Rating = rating;
        player.BallController.MySelf = mySelf;
        player.BallController.CharData = charInfo;
        nickName.GetComponent<PlayerName>().SetPlayer(player.BallController);

        var go = GameObject.Instantiate(prefab, gameObject.transform);

        if (mySelf)
        {
            // Only the user's own player becomes the camera target.
            Singleton<CameraController>.Instance.CachedTarget = gameObject.transform;
            Singleton<CameraController>.Instance.Set();
        }

        player.BallController.Root = go.transform;

        // In remote mode the snowball is not set up here, because balls come from OnMakeBall with
        // server ids.
        if (UseRemoteServer == false)
        {
            player.BallController.SetSnowBall();
        }

        gameObject.transform.position = pos;
        go.transform.localScale = new Vector3(charInfo.Scale, charInfo.Scale, charInfo.Scale);
        return player;
    }

    public Player FindRandPlayer(Player except)
    {
        // Picks uniformly among living players other than except, and returns null when none are
        // left.
        var exists = players.Where(x => x != except && !x.BallController.isDead).ToArray();
        if (exists.Any())
            return exists[UnityEngine.Random.Range(0, exists.Length)];
        return null;
    }

    public Player FindUserPlayer()
    {
        // Returns the first player flagged MySelf, or null when none is.
        var exists = players.Where(x => x.BallController.MySelf).ToArray();
        if (exists.Any())
            return exists[0];
        return null;
    }

    IEnumerator coDropMap()
    {
        // The waits run in sequence, so each entry's Time counts from the previous drop. For
        // example, Time 30 with alamTime 3 waits 27 seconds after the previous drop finished
        // waiting.
        foreach (var map in GroundPanaltyTable.TableData.Values)
        {
            yield return new WaitForSeconds(map.Time - DropMap.alamTime);
            // Looks up the ground piece by the name stored in Prefab and adds a DropMap component
            // to it, which drives that piece's drop.
            GameObject.Find(map.Prefab).AddComponent<DropMap>();
        }
    }

    #region Client Callback

    public void OnEnter(int userId, float x, float z)
    {
        Debug.Log("OnEnter " + userId);
    }

    public void OnUserInfo(int userId, string name, int modelId, int rating, float x, float z)
    {
        Debug.Log("OnUserInfo " + userId);

        if (UseRemoteServer)
        {
            // The player whose id matches the local UserID becomes the user's player, and every
            // other player gets an AIPlayer component. Players are placed at y 0.02.
            var player = CreatePlayer(Singleton<GlobalData>.Instance.UserID == userId, name, modelId, rating, new Vector3(x, 0.02f, z));
            player.UserID = userId;
            players.Add(player);
        }
    }

    public void OnGameStart()
    {
        if (UseRemoteServer)
        {
            // In remote mode the other users are AIPlayer instances, so they are the ones given
            // navigation arrows.
            gameUI.NavigationUI.Players = players.Where(x => x is AIPlayer).ToList();
            gameUI.StopLoading(() =>
            {
                foreach (var client in players)
                    client.BallController.GameStarted = true;
                gameStarted = true;
                Singleton<SceneManager>.Instance.StartCoroutine(coDropMap());
            });
        }
    }

    public void OnMove(List<MoveData> moves)
    {
        if (UseRemoteServer)
        {
            foreach (MoveData data in moves)
            {
                // The user's own movement is skipped, since only other players are moved from
                // server data.
                if (Singleton<GlobalData>.Instance.UserID != data.UserId)
                {
                    var player = players.Find(p => p.UserID == data.UserId);
                    if (player != null)
                    {
                        player.OnMove(data.X, data.Y, data.Dir);
                    }
                }
            }
        }
    }

    public void OnShoot(int userId, float x, float z, float dir)
    {
        if (UseRemoteServer)
        {
            var player = players.Find(p => p.UserID == userId);
            if (player != null)
            {
                // The shooter's position and direction are synced first, so the shot starts from
                // the server's reported pose.
                player.OnMove(x, z, dir);
                player.BallController.Shoot();
            }
        }
    }

    public void OnMakeBall(int userId, int ballID)
    {
        if (UseRemoteServer)
        {
            var player = players.Find(p => p.UserID == userId);
            if (player != null)
            {
                // Dictionary.Add throws if the same ballID arrives twice.
                balls.Add(ballID, player.BallController.MakeBall(ballID));
            }
        }
    }

    public void OnHitPlayer(int userId, int ballID)
    {
        if (UseRemoteServer)
        {
            // userId names the player that was hit; hits for an unknown player or ball are
            // ignored.
            var player = players.Find(p => p.UserID == userId);
            if (player != null)
            {
                if (balls.TryGetValue(ballID, out SnowBall ball))
                {
                    ball.OnHitPlayer(player);
                }
            }
        }
    }

    #endregion Client Callback
}
