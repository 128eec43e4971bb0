/*
 * Drives one player's body: steering, the ball it holds, death, and sending its position. Update
 * moves the transform along Direction at the character's speed and grows the held ball by the
 * distance covered. For the local player on a remote server, it also sends the position at most
 * every sendInterval seconds. Hits push the Rigidbody, and FixedUpdate lets that push die out.
 * Shooting releases the ball and, when playing locally, hands out a new one after the character's
 * cooldown.
 */
using System.Collections;
using UnityEngine;

public class BallHolderController : MonoBehaviour
{
    public bool isDead;
    public bool GameStarted;
    public string PlayerName;
    public long Rating;
    public bool MySelf;
    public Character CharData;
    public Transform Root;
    public Vector3 Direction;
    public SnowBall heldBall;

    // A push loses this share of its horizontal speed per second.
    private float pushDamping = 1.5f;
    /// <summary>
    /// The position is sent at most ten times a second, and only when it has changed.
    /// </summary>
    private float sendInterval = 0.1f;

    private Rigidbody body;
    private Transform anchor;
    private Vector3 sentPos;
    private float nextSendTime;

    /// <summary>
    /// Looked up on Root at every use, so Root must be set before Update runs.
    /// </summary>
    private Animator Anim { get { return Root.GetComponent<Animator>(); } }

    private void Awake()
    {
        body = GetComponent<Rigidbody>();
        // The ball anchor is a child of the player, half a unit up and one ahead, so a held ball
        // follows the player and its facing.
        anchor = new GameObject("BallAnchor").transform;
        anchor.SetParent(transform, false);
        anchor.localPosition = new Vector3(0f, 0.5f, 1f);
    }

    private void Update()
    {
        if (!GameStarted || isDead)
        {
            return;
        }

        bool moving = Direction.sqrMagnitude > 0f;
        Anim.SetBool("run", moving);
        if (moving)
        {
            // Normalizing keeps speed independent of Direction's length. With MoveSpeed 5 and a
            // 0.02 s frame, the step is 0.1 units and the ball grows by 0.1.
            Vector3 step = Direction.normalized * CharData.MoveSpeed * Time.deltaTime;
            transform.position += step;
            // This runs only while moving, since a zero step has no facing to look along.
            transform.rotation = Quaternion.LookRotation(step);
            if (heldBall != null)
            {
                heldBall.UpdateSize(step.magnitude);
            }
        }

        if (MySelf && GameScene.UseRemoteServer && Time.time >= nextSendTime && transform.position != sentPos)
        {
            sentPos = transform.position;
            nextSendTime = Time.time + sendInterval;
            // The position goes out as x and z on the ground plane plus the yaw in degrees.
            ServerProxy.MoveCommand(Singleton<GlobalData>.Instance.RoomID, Singleton<GlobalData>.Instance.UserID, sentPos.x, sentPos.z, transform.eulerAngles.y);
        }
    }

    private void FixedUpdate()
    {
        // Steering moves the transform; only a hit's push lives in the velocity, and it dies out.
        Vector3 v = body.velocity;
        // With pushDamping 1.5 and a 0.02 s step, keep is 0.97, so a push loses 3% per step.
        // Vertical speed is left to gravity.
        float keep = 1f - pushDamping * Time.fixedDeltaTime;
        body.velocity = new Vector3(v.x * keep, v.y, v.z * keep);
    }

    private void OnTriggerEnter(Collider other)
    {
        // A dead player ignores later triggers, so it is counted once.
        if (isDead || !other.CompareTag("DeadArea"))
        {
            return;
        }

        isDead = true;
        if (heldBall != null)
        {
            heldBall.Crash();
        }
        ResultManager.Instance.AddDeadPlayer(this);
    }

    public void SetSnowBall()
    {
        MakeBall(0);
    }

    public SnowBall MakeBall(int ballId)
    {
        // The ball prefab path comes from the character data. Locally the id is 0; on a remote
        // server, MakeBall is given the server's id.
        var go = Instantiate(Resources.Load<GameObject>(CharData.Projecttile));
        heldBall = go.GetComponent<SnowBall>();
        heldBall.BallId = ballId;
        heldBall.Init(this, anchor, CharData.Power_lv_1);
        return heldBall;
    }

    public void Shoot()
    {
        if (heldBall == null)
        {
            return;
        }

        // Unparenting frees the ball from the anchor. The reference is cleared before GiveNewBall,
        // so the cooldown's new ball is not overwritten.
        heldBall.transform.SetParent(null);
        heldBall.shoot = true;
        heldBall.AccelDirection = transform.forward;
        heldBall = null;
        GiveNewBall();
    }

    public void OnMove(float x, float z, float dir)
    {
        // The height stays put and only the ground position jumps. The held ball grows by the
        // distance jumped, as it would by walking.
        Vector3 pos = new Vector3(x, transform.position.y, z);
        if (heldBall != null)
        {
            heldBall.UpdateSize(Vector3.Distance(pos, transform.position));
        }
        transform.position = pos;
        transform.rotation = Quaternion.Euler(0f, dir, 0f);
    }

    public void OnHitBySnowBall(Vector3 dir, float size, BallHolderController attacker)
    {
        // One physics step of force, lessened by the fighter's tolerance.
        body.AddForce(dir * (1f - CharData.Tolerance));
        StartCoroutine(CoAnimation("hit1"));
    }

    public void HitSnowballToEnemy()
    {
        StartCoroutine(CoAnimation("right hook"));
    }

    public void OnDestroyOwnsBall(SnowBall ball)
    {
        // Balls that were already shot are ignored. Only losing the held ball triggers a
        // replacement.
        if (heldBall == null || ball != heldBall)
        {
            return;
        }

        heldBall = null;
        GiveNewBall();
    }

    public void PlayWinnerAnimation()
    {
        body.velocity = Vector3.zero;
        Anim.SetBool("run", false);
        Anim.SetBool("jump1", true);
    }

    // With a remote server, new balls come from its make-ball call.
    private void GiveNewBall()
    {
        if (!GameScene.UseRemoteServer)
        {
            StartCoroutine(CoNewBall());
        }
    }

    private IEnumerator CoNewBall()
    {
        yield return new WaitForSeconds(CharData.ShotCoolTime);
        // A player who died during the cooldown gets no ball.
        if (!isDead)
        {
            SetSnowBall();
        }
    }

    private IEnumerator CoAnimation(string name)
    {
        Anim.SetBool(name, true);
        yield return new WaitForSeconds(0.3f);
        Anim.SetBool(name, false);
    }
}
