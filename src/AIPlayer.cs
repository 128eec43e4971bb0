using UnityEngine;

/// <summary>
/// A bot: chases a random living player and shoots when it is near and ahead. Idle with a remote
/// server, where OnMove places it.
/// </summary>
public class AIPlayer : Player
{
    private float shotRange = 6f;

    private Player target;
    private float retargetTime;
    private float nextShotTime;

    protected new void Update()
    {
        if (GameScene.UseRemoteServer || !BallController.GameStarted || BallController.isDead)
        {
            return;
        }

        if (target == null || target.BallController.isDead || Time.time >= retargetTime)
        {
            target = GameScene.Instance.FindRandPlayer(this);
            retargetTime = Time.time + Random.Range(3f, 6f);
        }

        if (target == null)
        {
            BallController.Direction = Vector3.zero;
            return;
        }

        Vector3 toTarget = target.transform.position - transform.position;
        toTarget.y = 0f;
        BallController.Direction = toTarget;

        // A random pause between shots keeps bots beatable.
        if (BallController.heldBall != null && Time.time >= nextShotTime &&
            toTarget.magnitude < shotRange && Vector3.Dot(transform.forward, toTarget.normalized) > 0.9f)
        {
            BallController.Shoot();
            nextShotTime = Time.time + Random.Range(0.5f, 2f);
        }
    }
}
