/*
 * Drives the app's scene flow. This singleton caps the frame rate at 60, loads all tables, starts
 * a state machine in SplashScene, ticks it every frame and lets states switch it.
 */
using UnityEngine;

public class SceneManager : Singleton<SceneManager>
{
    private FiniteStateMachine<SceneManager> SceneFSM = new FiniteStateMachine<SceneManager>();

    private void Start()
    {
        Application.targetFrameRate = 60;
        // 테이블을 미리 로딩한다.
        TableLoader.LoadAll();
        SceneFSM.Configure(this, SplashScene.Instance);
    }

    private void Update()
    {
        SceneFSM.Update();
    }

    public void ChangeState(FSMState<SceneManager> e)
    {
        SceneFSM.ChangeState(e);
    }

    public FSMState<SceneManager> CurrentState()
    {
        return SceneFSM.GetCurState();
    }


    public void GameSceneUpdate()
    {
        Input.GetKeyDown(KeyCode.Escape);
    }
}
