/*
 * Title-screen state. Entering plays the opening music, publishes TitleSceneStartEvent and shows
 * the start UI; each frame defers to SceneManager.GameSceneUpdate, and leaving hides the UI again.
 */
using UnityEngine;
public sealed class GameStartUIScene : FSMState<SceneManager>
{
    /// <summary> 게임 시작전 유아이 씬 </summary>
    private GameStartUIScene() { }
    
    public static GameStartUIScene Instance { get; } = new GameStartUIScene();


    public override void Enter(SceneManager m)
    {
        Singleton<SoundManager>.Instance.PlayMusic(TSound.OpeningBgm);
        // SnowBall objects listen for this event and destroy themselves while active.
        EventAggregator.Instance.Publish<TitleSceneStartEvent>(null);
        
        Singleton<UIManagers>.Instance.StartUI.SetActive(true);
    }
    
    public override void Execute(SceneManager m)
    {
        m.GameSceneUpdate();
    }


    public override void Exit(SceneManager m)
    {
        Singleton<UIManagers>.Instance.StartUI.SetActive(false);
    }
}
