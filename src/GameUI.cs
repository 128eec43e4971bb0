/*
 * Drives the in-match HUD: the loading screen, the 3-2-1-0 countdown, the rank icon, the winner
 * banner, and the exit and next-player buttons. GameScene calls StartLoading on entry and
 * StopLoading when it is ready; the countdown then invokes its callback at zero. After
 * ShowExitButton, Update keeps the camera on one living player, and OnClickNextPlayer advances
 * which one. OnClickExit stops that tracking and shows a rewarded ad before the results screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Advertisements;

public class GameUI : MonoBehaviour
{
    public Image FullImage;
    public Image RankIcon;
    public Image LoadingText;
    public Button Restart;
    public Button NextPlayer;
    public Button SkipLoading;
    public Image CountDown3, CountDown2, CountDown1, CountDown0;
    public NaviUI NavigationUI;
    public Image WinnerImage;

    List<Player> players;
    Player currentTracking;
    int currentIndex;
    bool showAds = false;
    public bool IsSkip;

    private void OnEnable()
    {
        RankIcon.sprite = Resources.Load<Sprite>("icon/Rank_Icon_05");
        // The subscription is paired with the Unsubscribe in OnDisable, so each activation of the
        // UI holds exactly one handler.
        EventAggregator.Instance.Subscribe<UserRankEvent>(OnUserRankEvent);
    }

    private void OnUserRankEvent(UserRankEvent e)
    {
        // Rank 3 loads "icon/Rank_Icon_03"; if no sprite exists at the built path, the current
        // icon is kept.
        var sprite = Resources.Load<Sprite>($"icon/Rank_Icon_0{e.Rank}");
        if (sprite != null)
        {
            RankIcon.sprite = sprite;
            RankIcon.SetNativeSize();
        }
    }

    public void StartLoading()
    {
        IsSkip = false;

        FullImage.enabled = true;
        LoadingText.enabled = true;
        RankIcon.gameObject.SetActive(false);
        Restart.gameObject.SetActive(false);
        NextPlayer.gameObject.SetActive(false);
        CountDown3.gameObject.SetActive(false);
        CountDown2.gameObject.SetActive(false);
        CountDown1.gameObject.SetActive(false);
        CountDown0.gameObject.SetActive(false);
        SkipLoading.gameObject.SetActive(true);
        NavigationUI.gameObject.SetActive(false);
        WinnerImage.gameObject.SetActive(false);

        showAds = false;
    }

    public void StopLoading(Action onCompleted)
    {
        FullImage.enabled = false;
        LoadingText.enabled = false;
        RankIcon.gameObject.SetActive(true);
        SkipLoading.gameObject.SetActive(false);
        NavigationUI.gameObject.SetActive(true);

        StartCoroutine(CoStartGame(onCompleted));
    }

    IEnumerator CoStartGame(Action onCompleted)
    {
        CountDown3.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        CountDown3.gameObject.SetActive(false);
        CountDown2.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        CountDown2.gameObject.SetActive(false);
        CountDown1.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        CountDown1.gameObject.SetActive(false);
        CountDown0.gameObject.SetActive(true);
        // The callback fires as the 0 image appears, three seconds after StopLoading; the 0 image
        // then stays visible for one more second.
        onCompleted?.Invoke();

        yield return new WaitForSeconds(1f);
        CountDown0.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        EventAggregator.Instance.Unsubscribe<UserRankEvent>(OnUserRankEvent);
        // Clearing the spectator state here keeps Update from following players of a finished
        // match when the UI is shown again.
        players = null;
        currentTracking = null;
        currentIndex = 0;
    }

    public void ShowExitButton(List<Player> players)
    {
        Restart.gameObject.SetActive(true);
        NextPlayer.gameObject.SetActive(true);

        // This is a snapshot of the players alive at this moment; Update keeps narrowing it as
        // more of them die.
        this.players = players.Where(x => !x.BallController.isDead).ToList();
        currentIndex = 0;
    }

    public void OnClickExit()
    {
        // Setting showAds stops Update from moving the camera while the ad and the results are
        // shown.
        showAds = true;
        Singleton<AdManager>.Instance.ShowRewardedAd((result) =>
        {
            // The gem is granted only for a fully watched ad, but the results screen appears
            // whatever the ad's outcome.
            if (result == ShowResult.Finished)
            {
                Singleton<GlobalData>.Instance.GlobalGameData.Gem += 1;
                Singleton<GlobalData>.Instance.Save();
                Singleton<UIManagers>.Instance.AddMessage("Add Gem +1", MessageType.eOnlyText);
            }
            ResultManager.Instance.ShowResultUI();
        });
        Singleton<SoundManager>.Instance.PlaySound(TSound.Button_01);
    }

    public void OnClickNextPlayer()
    {
        // The index may run past the list end; Update wraps it back to 0.
        currentIndex++;
    }

    public void OnClickSkipLoading()
    {
        IsSkip = true;
    }

    public void ShowWinner()
    {
        WinnerImage.gameObject.SetActive(true);
    }

    private void Update()
    {
        if (showAds)
            return;
        if (players != null)
        {
            // With one or no survivor left there is no one to cycle through, so tracking stops for
            // good.
            if (players.Where(x => !x.BallController.isDead).Count() <= 1)
            {
                showAds = true;
                return;
            }
            players = players.Where(x => !x.BallController.isDead).ToList();
            // For example, with 3 alive and index 2, if one player dies the list shrinks to 2 and
            // the index resets to 0.
            if (players.Count <= currentIndex)
                currentIndex = 0;
            // The camera is retargeted only when the tracked player changes, not every frame.
            if (currentTracking != players[currentIndex])
            {
                currentTracking = players[currentIndex];
                Singleton<CameraController>.Instance.CachedTarget = currentTracking.transform;
                Singleton<CameraController>.Instance.Set();
            }

        }
    }
}
