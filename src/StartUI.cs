/*
 * Drives the character select screen. It copies the character table's keys into an index list and
 * shows one character at a time as a preview model under the title dummy, cycling it through a
 * looping animation. Each Load checks the player's rating and ownership against the
 * usable-character table to pick a locked, buy or start state, and the start, lock and purchase
 * handlers read that state back. Purchases, rewarded-ad gems and post-match rating changes all
 * write to the shared GlobalData singleton, save it and refresh the header labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class StartUI : MonoBehaviour
{
    public Text CharacterName;

    public Text NickName;
    public Text RatingText;
    /// <summary>
    /// Shown when the player's rating is below the character's required rating; OnClickStart reads
    /// its active flag to block starting.
    /// </summary>
    public GameObject LockedImage;
    /// <summary>
    /// Shown when the character costs gems and isn't owned; OnClickStart also reads this flag.
    /// </summary>
    public GameObject GemLockedImage;

    private GameObject currentModel;

    /// <summary>
    /// Position in keys of the shown character. It stays -1 until the first Load finds a character,
    /// and the arrow buttons step from it.
    /// </summary>
    private int currentIndex = -1;

    private Animator animator;

    private Coroutine animationRoutine;

    public Image Rank;

    public Text GainRating;

    public Text TotalRating;

    public Text GemCount;

    public TitleDummy Title;

    public GameObject Purchase;

    public GameObject StartButton;

    /// <summary>
    /// Copy of CharacterTable's keys taken in OnEnable, in the dictionary's enumeration order; Load
    /// and the arrows work with positions in this list.
    /// </summary>
    List<byte> keys;

    /// <summary>
    /// Start-button sprite for the rating-locked state; EnableSprite is used when the character is
    /// playable.
    /// </summary>
    public Sprite DiableSprite;

    public Sprite EnableSprite;

    public Image RankImage;

    /// <summary>
    /// keys must be rebuilt before LoadDefault, which indexes into it. The rank icon and gain text
    /// stay hidden until SetResultData fills them.
    /// </summary>
    void OnEnable()
    {
        Title.gameObject.SetActive(true);
        keys = new List<byte>(CharacterTable.TableData.Keys);
        RefreshUI();
        GainRating.text = "";
        Rank.gameObject.SetActive(false);
        LoadDefault();
    }

    void RefreshUI(){
        NickName.text = Singleton<GlobalData>.Instance.GlobalGameData.NickName;
        RatingText.text = $"{Singleton<GlobalData>.Instance.GlobalGameData.Rating}";
        GemCount.text = $"{Singleton<GlobalData>.Instance.GlobalGameData.Gem}";
        // GlobalData maps the rating to an icon name, and the sprite is loaded from the Resources
        // "icon" folder.
        RankImage.sprite = Resources.Load<Sprite>($"icon/{Singleton<GlobalData>.Instance.GetRatingIcon(Singleton<GlobalData>.Instance.GlobalGameData.Rating)}");
    }

    void LoadDefault(){
        // A saved selection is looked up by key. If it isn't in keys, IndexOf gives -1 and Load
        // wraps that to the last entry.
        if(Singleton<GlobalData>.Instance.GlobalGameData.SelectId>0){
            var index = keys.IndexOf(Singleton<GlobalData>.Instance.GlobalGameData.SelectId);
            Load(index);
            return;
        }
        // With no saved selection, list position 1 is shown, which is the second key and not a key
        // whose value is 1.
        Load(1);
    }

    void OnDisable(){
        // Unity's overloaded null check also treats a destroyed Title as null, so this step is
        // skipped once Title is gone.
        if(Title != null) Title.gameObject.SetActive(false);
    }

    void Load(int idx){
        // Resets to the start state first; only the buy branch below flips these back.
        Purchase.gameObject.SetActive(false);
        StartButton.gameObject.SetActive(true);
        var img = StartButton.GetComponent<Image>();
        // Out-of-range positions wrap around. With five keys, 5 becomes 0 and -1 becomes 4, which
        // lets the arrow buttons cycle endlessly.
        if(keys.Count <= idx)idx = 0;
        if(idx < 0)idx = keys.Count - 1;
        var chara = CharacterTable.Get(keys[idx]);
        // If the key has no character, nothing below runs, so currentIndex and the old model stay
        // as they were.
        if(chara!=null){
            var uchar = UsableCharTable.Get(keys[idx]);
            // The rating lock wins over the price: a character above the player's rating shows the
            // lock icon and disabled sprite even if it also costs gems, and the start button stays
            // visible.
            if(Singleton<GlobalData>.Instance.GlobalGameData.Rating < uchar.Rating){
                LockedImage.SetActive(true);
                GemLockedImage.SetActive(false);
                img.sprite = DiableSprite;
            }else if(uchar.BuyPrice > 0 && !Singleton<GlobalData>.Instance.HasCharacter(uchar.ID)){
                LockedImage.SetActive(false);
                GemLockedImage.SetActive(true);
                Purchase.gameObject.SetActive(true);
                StartButton.gameObject.SetActive(false);
            }else{
                LockedImage.SetActive(false);
                GemLockedImage.SetActive(false);
                img.sprite = EnableSprite;
            }
            // Set only after a character is found, so later handlers index keys with a valid
            // position.
            currentIndex = idx;
            var model = Resources.Load<GameObject>(chara.Model);
            // The previous preview is destroyed so only one model sits under the dummy.
            if(currentModel){
                Destroy(currentModel);
            }
            currentModel = Instantiate(model,Title.CharacterDummy.transform);
            animator = currentModel.GetComponent<Animator>();
            // The preview layer is applied to the model and all its children, and the model is
            // then turned 180 degrees about the vertical axis.
            currentModel.transform.SetLayersRecursively(LayerMask.NameToLayer("preview"));
            currentModel.transform.eulerAngles = new Vector3(0,180,0);
            CharacterName.text = chara.Name;
            // Stopping the old routine keeps a single animation loop running against the new
            // animator.
            if(animationRoutine != null) StopCoroutine(animationRoutine);
            animationRoutine = StartCoroutine(coChangeAnimation());
        }
    }

    /// <summary>
    /// Loops for as long as the coroutine runs, and one pass takes 21.5 seconds
    /// (1.5+2+1.5+2+2+2+2+2+2.5+1+1+2). It reads the animator field at each step, so it drives
    /// whichever model Load created last.
    /// </summary>
    IEnumerator coChangeAnimation(){
        while(true){
            yield return new WaitForSeconds(1.5f);
            // at step 1.
            animator.SetBool("run",false);
            animator.SetBool("idle2",true);
            
            yield return new WaitForSeconds(2f);
            // at step 2.
            animator.SetBool("right hook",true);
            yield return new WaitForSeconds(1.5f);
            // Right hook is switched off before left hook, so only one hook bool is true at a
            // time.
            animator.SetBool("right hook",false);
            animator.SetBool("left hook",true);
            yield return new WaitForSeconds(2f);
            
            // at step 3.
            animator.SetBool("idle2",false);
            // All pose bools are cleared before run is set, so no flag from the earlier steps is
            // left on.
            animator.SetBool("right hook",false);
            animator.SetBool("left hook",false);
            yield return new WaitForSeconds(2f);
            animator.SetBool("run",true);
            yield return new WaitForSeconds(2f);
            
            // at step 4.
            animator.SetBool("run",false);
            animator.SetBool("idle3",true);
            yield return new WaitForSeconds(2f);
            animator.SetBool("hit1",true);
            yield return new WaitForSeconds(2f);
            animator.SetBool("hit1",false);
            yield return new WaitForSeconds(2.5f);
            animator.SetBool("idle3",false);
            yield return new WaitForSeconds(1f);
            animator.SetBool("jump1",true);
            yield return new WaitForSeconds(1f);
            animator.SetBool("jump1",false);
            
            
            yield return new WaitForSeconds(2f);
        }
    }

    public void OnClickRight(){
        Singleton<SoundManager>.Instance.PlaySound(TSound.Button_01);
        // Load wraps currentIndex+1 past the end back to 0.
        Load(currentIndex+1);
    }

    public void OnClickLeft(){
        Singleton<SoundManager>.Instance.PlaySound(TSound.Button_01);
        Load(currentIndex-1);
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void OnClickLockButton(){
        Singleton<SoundManager>.Instance.PlaySound(TSound.Button_01);
        // Looks up the shown character's usable entry. When neither the rating nor a price
        // applies, the click does nothing beyond the sound.
        var uchar = UsableCharTable.Get(keys[currentIndex]);
        if(Singleton<GlobalData>.Instance.GlobalGameData.Rating < uchar.Rating){
            ShowRating(uchar.Rating);
        }else if(uchar.BuyPrice > 0){
            ShowBerryBuy(uchar.BuyPrice,uchar.CharacterID);
        }
    }

    public void OnClickStart()
    {
        Singleton<SoundManager>.Instance.PlaySound(TSound.Button_01);
        // Load set these flags, so they reflect the character currently shown.
        if(LockedImage.activeSelf || GemLockedImage.activeSelf){
            var uchar = UsableCharTable.Get(keys[currentIndex]);
            if(Singleton<GlobalData>.Instance.GlobalGameData.Rating < uchar.Rating){
                ShowRating(uchar.Rating);
                return;
            }
            // Only the gem lock reaches this check; a zero price falls through to the return
            // without a dialog.
            if(uchar.BuyPrice>0){
                ShowBerryBuy(uchar.BuyPrice,uchar.CharacterID);
            }
            return;
        }
        // The preview is destroyed before the state changes, and the chosen key is stored so that
        // LoadDefault reselects it next time.
        Destroy(currentModel);
        currentModel = null;
        Singleton<GlobalData>.Instance.GlobalGameData.SelectId = keys[currentIndex];
        Singleton<SceneManager>.Instance.ChangeState(GameScene.Instance);
    }

    public void OnClickLeaderBoard(){
        Singleton<SoundManager>.Instance.PlaySound(TSound.Button_01);
        Singleton<SocialManager>.Instance.ShowLeaderBoard();
    }

    /// <summary>
    /// Applies a finished match. The rank icon name appends the rank to "Rank_Icon_0", so rank 3
    /// loads "icon/Rank_Icon_03".
    /// </summary>
    public void SetResultData(ResultData resultData)
    {
        Rank.gameObject.SetActive(true);
        Rank.sprite = Resources.Load<Sprite>($"icon/Rank_Icon_0{resultData.Rank}");
        var gainRate = GetRatingFromRank(resultData.Rank);
        // The rating is clamped at zero: at 5 with a gain of -10 it becomes 0, though GainRating
        // still shows -10.
        Singleton<GlobalData>.Instance.GlobalGameData.Rating += gainRate;
        if(Singleton<GlobalData>.Instance.GlobalGameData.Rating < 0){
            Singleton<GlobalData>.Instance.GlobalGameData.Rating = 0;
        }
        // The clamped rating is sent to the leaderboard and saved after the labels are set.
        Singleton<SocialManager>.Instance.UpdateLeaderBoard(Singleton<GlobalData>.Instance.GlobalGameData.Rating);
        GainRating.text = $"{gainRate}";
        TotalRating.text = $"{Singleton<GlobalData>.Instance.GlobalGameData.Rating}";
        Singleton<GlobalData>.Instance.Save();
    }

    int GetRatingFromRank(int rank){
        // Compares rank with the dictionary key, which Load fills from Reward.Id. With no match,
        // FirstOrDefault returns a default pair whose Value is null.
        var reward = RewardTable.TableData.Where(x=>x.Key == rank).FirstOrDefault();
        if(reward.Value!=null)
        return reward.Value.GetRatingPoint;
        
        // Falls back to the reward whose key is last in the key list, so ranks not in the table
        // get that entry's points.
        return RewardTable.Get(RewardTable.TableData.Keys.ToList()[RewardTable.TableData.Keys.ToList().Count-1]).GetRatingPoint;
    }

    string GetRankString(int rank){
        // Ordinal suffix: 1, 2 and 3 get st, nd and rd, and any other number gets th, so 4 gives
        // "4th".
        if(rank==1)return "1st";
        if(rank==2)return "2nd";
        if(rank==3)return "3rd";
        return $"{rank}th";
    }

    public void OnClickGainGem()
    {
        Singleton<SoundManager>.Instance.PlaySound(TSound.Button_01);
        // Only a fully watched ad (Finished) grants a gem; other results change nothing.
        Singleton<AdManager>.Instance.ShowRewardedAdForGainGem((r)=>{
            if (r == ShowResult.Finished)
            {                
                Singleton<GlobalData>.Instance.GlobalGameData.Gem++;
                Singleton<GlobalData>.Instance.Save();
                Singleton<UIManagers>.Instance.AddMessage("Add Gem +1", MessageType.eOnlyText);
                RefreshUI();
            }
        });
    }

    public void OnClickRename(){
        Singleton<SoundManager>.Instance.PlaySound(TSound.Button_01);
        Singleton<SceneManager>.Instance.ChangeState(NickNameScene.Instance);
    }

    public void OnClickHome(){
        Singleton<SoundManager>.Instance.PlaySound(TSound.Button_01);
        Application.OpenURL("https://twitter.com/examplegame");
    }

    public void OnClickPurcahse(){
        Singleton<SoundManager>.Instance.PlaySound(TSound.Button_01);
        // Buys the shown character at its table price, passing its CharacterID.
        var uchar = UsableCharTable.Get(keys[currentIndex]);
        ShowBerryBuy(uchar.BuyPrice,uchar.CharacterID);
    }

    void ShowRating(int needRate){
        // The third argument is false here and true in ShowBerryBuy; the last argument carries the
        // required rating.
        Singleton<UIManagers>.Instance.ShowMessageBox("", (r) => { }, false, needRate);
    }

    void ShowBerryBuy(int buyPrice, int id){
        // Declining, or having too few gems, closes the box with no change.
        Singleton<UIManagers>.Instance.ShowMessageBox("", (r) => { 
            if(r == MessageBoxEventType.eOk){
                if(buyPrice <= Singleton<GlobalData>.Instance.GlobalGameData.Gem){
                    Singleton<GlobalData>.Instance.AddGem(-buyPrice);
                    Singleton<GlobalData>.Instance.AddPurchaseCharacter(id);
                    Singleton<UIManagers>.Instance.AddMessage("Thank you", MessageType.eOnlyText);
                    RefreshUI();
                    // Reloading the same position reruns the lock checks, so the newly owned
                    // character shows the start button.
                    Load(currentIndex);
                }
            }
        }, true, buyPrice);
    }
}
