/*
 * Stores a non-empty nickname in the global game data, saves it, and then switches to the game
 * start UI scene; an empty field does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class NickNameUI : MonoBehaviour
{
    public InputField NickName;

    void Start()
    {

    }

    public void OnSubmit()
    {
        if (!string.IsNullOrEmpty(NickName.text))
        {
            Singleton<GlobalData>.Instance.GlobalGameData.NickName = NickName.text;
            Singleton<GlobalData>.Instance.Save();

            Singleton<SceneManager>.Instance.ChangeState(GameStartUIScene.Instance);
        }        
    }

    void Update()
    {

    }
}
