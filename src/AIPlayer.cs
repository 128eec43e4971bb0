using UnityEngine;

/// <summary>
/// A bot: leaves warned panels, chases a random living player and shoots when it is near. Idle
/// with a remote server, where OnMove places it.
/// </summary>
public class AIPlayer : Player
{
    private float shotRange = 6f;
    private float keepAway = 2f;

    private Player target;
    private float retargetTime;
    private float nextShotTime;

    protected new void Update()
    {
        if (GameScene.UseRemoteServer || !BallController.GameStarted || BallController.isDead)
        {
            return;
        }

        // Off a warned panel first, toward the map's middle, which never drops.
        if (DropMap.Threatens(transform.position))
        {
            BallController.Direction = new Vector3(-transform.position.x, 0f, -transform.position.z);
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
        // Bots stop short of the target instead of piling onto it, but keep facing it.
        BallController.Direction = toTarget.magnitude > keepAway ? toTarget : Vector3.zero;
        if (toTarget != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(toTarget);
        }

        // A random pause between shots keeps bots beatable.
        if (BallController.heldBall != null && Time.time >= nextShotTime && toTarget.magnitude < shotRange)
        {
            BallController.Shoot();
            nextShotTime = Time.time + Random.Range(0.5f, 2f);
        }
    }
}
