/*
 * Splash state. It shows the splash UI and waits fSplashTime seconds, then starts one social
 * login; when that callback runs it moves to the title state if a nickname is stored, or to
 * nickname entry otherwise.
 */
using UnityEngine;
public sealed class SplashScene : FSMState<SceneManager>
{
    private const float fSplashTime = 0.8f;

    private float fTime;

    private SplashScene()
    {

    }

    public static SplashScene Instance { get; } = new SplashScene();

    public override void Enter(SceneManager m)
    {
        Singleton<UIManagers>.Instance.SplashUI.SetActive(true);
        fTime = Time.time;
    }


    /// <summary>
    /// Set before Login is called, so later frames don't start another login while the callback is
    /// still pending.
    /// </summary>
    private bool loginSocial = false;
    
    public override void Execute(SceneManager m)
    {
        if (Time.time - fTime >= fSplashTime && !loginSocial)
        {
            loginSocial = true;
            Singleton<SocialManager>.Instance.Login((sucess) =>
            {
                if (!string.IsNullOrEmpty(Singleton<GlobalData>.Instance.GlobalGameData.NickName))
                {
                    m.ChangeState(GameStartUIScene.Instance);
                }
                else
                {
                    m.ChangeState(NickNameScene.Instance);
                }
            });
        }
    }


    public override void Exit(SceneManager m)
    {
        Singleton<UIManagers>.Instance.SplashUI.SetActive(false);

    }
}
