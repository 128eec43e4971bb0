/*
 * Lazily created singleton that records players in the order they die and gives each a rank
 * counted down from the maximum player count. ShowResultUI returns to the start UI scene and
 * passes the local player's entry, if one was recorded, to StartUI.
 */
using System.Collections.Generic;
using System.Linq;

public class ResultData
{
	public string Name;
	public int Rank;
	public long Rating;
	public bool MySelf;
}
public class ResultManager
{
	public static ResultManager Instance { get { return StaticInstance.Value; } }
	private static readonly System.Lazy<ResultManager> StaticInstance = new System.Lazy<ResultManager>(() => {
		return new ResultManager(); });

	private List<ResultData> resultDatas = new List<ResultData>();

	private bool isUserDied = false;
	/// <summary>
	/// Call this before each match, so ranks count down from the maximum again.
	/// </summary>
	public void Init()
	{
		resultDatas.Clear();

		isUserDied = false;

	}

	/// <summary>
	/// With MaxPlayerCount 10, the first death is stored as rank 10 but published as 9; the stored
	/// and published ranks always differ by one.
	/// </summary>
	public void AddDeadPlayer(BallHolderController player)
	{
		int count = resultDatas.Count;
		resultDatas.Add(new ResultData
		{
			Name = player.PlayerName,

			Rank = Singleton<GlobalData>.Instance.MaxPlayerCount - count, // 내 로컬 용
			Rating = player.Rating,
			MySelf = player.MySelf,
		});
		
		EventAggregator.Instance.Publish(new UserRankEvent {Rank = Singleton<GlobalData>.Instance.MaxPlayerCount - count - 1});
	}

	public void ShowResultUI()
	{
		Singleton<SceneManager>.Instance.ChangeState(GameStartUIScene.Instance);

		var startUi = Singleton<UIManagers>.Instance.StartUI.GetComponent<StartUI>();

		var data = resultDatas.Where(x => x.MySelf).FirstOrDefault();
		if (data != null)
		{
			startUi.SetResultData(data);
		}
	}
}
