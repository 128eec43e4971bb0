/*
 * Floating name tag for one BallHolderController that faces along the main camera's forward each
 * LateUpdate. SetPlayer must run before the first LateUpdate, because the tag destroys itself
 * whenever it has no player or its player is dead.
 */
using System;
using TMPro;
using UnityEngine;
using DG.Tweening;

public class PlayerName : MonoBehaviour
{
	public TextMeshPro text;
	public SpriteRenderer rankIcon;
	
	private BallHolderController Player = null;

	private Transform Target;

	bool isInited = false;
	void OnEnable()
	{
		// Subscribes only once per component, however often it is re-enabled.
		if (isInited == false)
		{
			isInited = true;
			EventAggregator.Instance.Subscribe<TitleSceneStartEvent> (msg => {
				if (text == null) return;
				Destroy (this.gameObject);
			}, false);
		}
	}

	void Start()
	{

	}

	void LateUpdate()
	{
		if (Player == null ||  Player.isDead)
		{
			Destroy(this.gameObject);
			return;
		}
		
		transform.forward = Camera.main.transform.forward;
	}

	public void SetPlayer(BallHolderController player)
	{
		Player = player;
		Target = player.transform;

		text.text = Player.PlayerName;
		rankIcon.sprite = Resources.Load<Sprite>("icon/" + Singleton<GlobalData>.Instance.GetRatingIcon(player.Rating));
	}
}
