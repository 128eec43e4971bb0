using UnityEngine;

/// <summary>
/// A bot: leaves warned panels, chases a random living player and shoots when it is near. Idle
/// with a remote server, where OnMove places it.
/// </summary>
public class AIPlayer : Player
{
    private float shotRange = 6f;
    private float keepAway = 4f;

    private Player target;
    private float retargetTime;
    private float nextShotTime;
    private bool fleeing;

    protected new void Update()
    {
        if (GameScene.UseRemoteServer || !BallController.GameStarted || BallController.isDead)
        {
            return;
        }

        // Off a warned panel first, all the way to the map's middle, which never drops.
        if (DropMap.Threatens(transform.position))
        {
            fleeing = true;
        }
        if (fleeing)
        {
            Vector3 home = new Vector3(-transform.position.x, 0f, -transform.position.z);
            fleeing = home.magnitude > 1f;
            BallController.Direction = home;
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

        // A target in the air may be over a gap: wait for it to land. Bots keep about keepAway from
        // the target; closer, two held balls would meet and break each other.
        Vector3 toTarget = target.transform.position - transform.position;
        bool grounded = Mathf.Abs(toTarget.y) < 0.3f;
        toTarget.y = 0f;
        float distance = toTarget.magnitude;
        BallController.Direction = !grounded ? Vector3.zero :
            distance > keepAway ? toTarget : distance < keepAway - 1f ? -toTarget : Vector3.zero;
        if (distance == 0f)
        {
            return;
        }

        // A standing bot turns side-on (a moving one faces its way) and aims only to shoot, so its
        // held ball doesn't screen it and duels end. A random pause between shots keeps bots beatable.
        transform.rotation = Quaternion.LookRotation(Vector3.Cross(Vector3.up, toTarget));
        if (BallController.heldBall != null && Time.time >= nextShotTime && distance < shotRange)
        {
            transform.rotation = Quaternion.LookRotation(toTarget);
            BallController.Shoot();
            nextShotTime = Time.time + Random.Range(0.5f, 2f);
        }
    }
}
