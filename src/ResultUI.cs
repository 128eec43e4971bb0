/*
 * Result screen confirm handler: plays the button sound and returns to the game start UI scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultUI : MonoBehaviour
{
	public Text TopRankText;
	public Text[] RankTests;

	void OnEnable()
	{
	}

	void OnDiable()
	{
	}

	public void OnClickConfirm()
	{
		Singleton<SoundManager>.Instance.PlaySound(TSound.Button_01);

		Singleton<SceneManager>.Instance.ChangeState(GameStartUIScene.Instance);
	}
}
