/*
 * Nickname-entry state, which SplashScene picks when no nickname is stored; it only shows the
 * nickname UI on entry and hides it on exit.
 */
using UnityEngine;
public sealed class NickNameScene : FSMState<SceneManager>
{
    /// <summary> 사용자 닉네임 설정 씬 </summary>
    public static NickNameScene Instance { get; } = new NickNameScene();

    private NickNameScene()
    {

    }

    public override void Enter(SceneManager m)
    {
        Singleton<UIManagers>.Instance.NickNameUI.SetActive(true);
    }
    
    public override void Execute(SceneManager m)
    {
      
    }


    public override void Exit(SceneManager m)
    {
        Singleton<UIManagers>.Instance.NickNameUI.SetActive(false);
    }
}
