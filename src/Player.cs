/*
 * Sets up a physics player at Awake by adding a rotation-locked Rigidbody, a capsule collider and
 * a BallHolderController. Once the game has started, each frame turns mouse drags into a steering
 * offset on that controller. Releasing the left button shoots: it either sends the position and
 * yaw to the server proxy or calls Shoot locally.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public int UserID;
	public Rigidbody PlayerRigidBody;

	private int playerLayer;
	private float sensitivity = 0.1f;

	public BallHolderController BallController;

	private Vector3 prevPos;
	private Vector3 currentPos;

	protected void Awake()
	{
		playerLayer = LayerMask.NameToLayer("player");
		this.gameObject.layer = playerLayer;

		PlayerRigidBody = this.gameObject.AddComponent<Rigidbody>();
		PlayerRigidBody.constraints = RigidbodyConstraints.FreezeRotation;
        
		CapsuleCollider capsuleCollider = this.gameObject.AddComponent<CapsuleCollider>();
		capsuleCollider.center = new Vector3(0, 0.8f, 0);
		capsuleCollider.height = 1.56f;
		capsuleCollider.radius = 0.45f;

		this.gameObject.tag = "Player";
		
		BallController = this.gameObject.AddComponent<BallHolderController>();
	}

	protected void Update()
	{
		if (!BallController.GameStarted) return;
		
		UpdateMousePosition();
		UpdateController();
		
		// Earlier this frame, UpdateMousePosition has already zeroed Direction for this release,
		// before the shot goes out.
		if (Input.GetMouseButtonUp(0))
		{
			if (GameScene.UseRemoteServer)
			{
				ServerProxy.ShootCommand(Singleton<GlobalData>.Instance.RoomID, Singleton<GlobalData>.Instance.UserID, transform.position.x, transform.position.z, transform.eulerAngles.y);
			}
			else
			{
				BallController.Shoot();
			}
		}
	}
	
	protected void OnDestroy()
	{
		if (gameObject.activeSelf)
			BallController.StopAllCoroutines();

		BallController.heldBall?.Crash();
	}

	/// <summary>
	/// On press, both samples reset to the cursor so the first frame adds no jump. While the button
	/// is held, the pair shifts each frame, so their difference is one frame's movement. On release
	/// the pair collapses and Direction is cleared.
	/// </summary>
	private void UpdateMousePosition()
	{
		bool downInput = Input.GetMouseButtonDown(0);
		bool holdInput = Input.GetMouseButton(0);
		bool upInput = Input.GetMouseButtonUp(0);

		if (downInput)
		{
			prevPos = currentPos = Input.mousePosition;
		}
		
		if (holdInput)
		{
			prevPos = currentPos;
			currentPos = Input.mousePosition;
		}
		
		if (upInput)
		{
			prevPos = currentPos;
			BallController.Direction = Vector3.zero;
		}
	}

	/// <summary>
	/// Screen y maps to world z; for example, a 20 by 10 pixel drag adds (2, 0, 1) to Direction,
	/// which keeps accumulating across frames.
	/// </summary>
	private void UpdateController()
	{
		Vector3 diff = (currentPos - prevPos);
			
		diff.z = diff.y;
		diff.y = 0;
		BallController.Direction += diff * sensitivity;
	}

	public void OnMove(float x, float z, float dir)
	{
		if (BallController != null)
			BallController.OnMove(x, z, dir);
	}
}
