/*
 * A snowball that sits on a holder's anchor until it is shot. It then rolls along AccelDirection
 * on each physics step, grows with the distance it covers and is destroyed outside a 50-by-50
 * area. In local play its contacts knock back other players, or make it break against other balls
 * or the dead area, and it reports back to the owning BallHolderController. Crash is the common
 * exit that destroys the ball and notifies the owner.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class SnowBall : MonoBehaviour
{
    public int BallId;
    private float speed = 0.12f;
    public Transform HolderAnchor;
    
    public float SizeUpRatio { get; set; }
    

    public Vector3 AccelDirection { get; set; }
    
    public float Size { get; set; }
    public bool shoot = false;


    public BallHolderController owner { get; private set; }

    private Vector3 prevPos = default;

    private bool isInited = false;

    private Transform self;
    
    private void OnEnable()
    {
        // Subscribes only on the first enable, so re-enabling does not stack handlers; the handler
        // returns early once self compares equal to null, which Unity's overloaded == does for a
        // destroyed object.
        if (!isInited)
        {
            isInited = true;
            // 타이틀 씬을 시작할 경우 구르고 있던 공은 파괴한다.
            EventAggregator.Instance.Subscribe<TitleSceneStartEvent>(msg =>
            {
                if (self == null)
                {
                    return;
                }

                if (!gameObject.activeSelf)
                {
                    return;
                }

                Destroy(gameObject);
            }, keepAlive: false);
        }
        
        // Reset on every enable, so a re-enabled ball stays still until AccelDirection is set
        // again.
        self = this.transform;
        prevPos = this.transform.position;
        AccelDirection = Vector3.zero;
    }

    private void FixedUpdate()
    {
        UpdateRolling();
    }
    
    public void Init(BallHolderController owner, Transform anchor, float size)
    {
        this.owner = owner;
        Transform t = this.transform;
        t.SetParent(anchor);
        t.localPosition = Vector3.zero;
        prevPos = anchor.position;
        this.Size = size;
        t.localScale = Vector3.one * size;
        HolderAnchor = anchor;
        t.rotation = Quaternion.identity;
        SizeUpRatio = 0.035f;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // When GameScene.UseRemoteServer is set, contacts have no local effect.
        if (GameScene.UseRemoteServer)
        {
            return;
        }
        
        if(collision.gameObject.CompareTag("SnowBall"))
        {
            
        }
        else if (collision.gameObject.CompareTag("Player"))
        {
            OnHitPlayer(Size, collision.gameObject);
        }
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (GameScene.UseRemoteServer)
        {
            return;
        }

        if (!this.gameObject.activeSelf)
        {
            return;
        }
        
        if (other.gameObject.CompareTag("DeadArea"))
        {
            OnExitField();
        }
        else if (other.gameObject.CompareTag("SnowBall"))
        {
            OnHitSnowBall(other.gameObject.GetComponent<SnowBall>());
        }
        else if (other.gameObject.CompareTag("Player"))
        {
            OnHitPlayer(Size, other.gameObject);
        }
    }

    private void UpdateRolling()
    {
        if (!shoot)
        {
            return;
        }

        prevPos = this.transform.position;

        if (AccelDirection.magnitude > 0f)
        {
            // The step length is AccelDirection.magnitude times speed: a unit direction moves 0.12
            // per FixedUpdate, and that distance feeds UpdateSize.
            Vector3 nextPos = this.transform.position + AccelDirection * speed;
            Vector3 diff = nextPos - this.transform.position;
            this.transform.position = nextPos;
            UpdateSize(diff.magnitude);

            if (this.transform.position.x < -25f || 
                this.transform.position.x > 25f ||
                this.transform.position.z < -25f ||
                this.transform.position.z > 25f)
            {
                Destroy(this.gameObject);
            }
        }
    }

    public void UpdateSize(float distance)
    {
        // Growth slows as the ball gets bigger. With Size 1, SizeUpRatio 0.035 and distance 0.12,
        // Size rises by 0.035 * 0.12 / 1.1, about 0.0038. The 0.1 keeps the divisor positive at
        // Size 0, and the owner's Power_lv_2 caps the result.
        Size += SizeUpRatio * distance / (Size + 0.1f);
        if (owner != null && Size > owner.CharData.Power_lv_2)
        {
            Size = owner.CharData.Power_lv_2;
        }
        this.transform.localScale = new Vector3(Size, Size, Size);
    }

    private void OnHitSnowBall(SnowBall otherBall)
    {
        GameObject attackedEffectPrefab = Resources.Load<GameObject>("effect/AttackedEffect");
        var go = Instantiate(attackedEffectPrefab);
        go.transform.position = this.transform.position;
        
        AttackedDirectlyBySnowball();
    }

    public void OnHitPlayer(Player other)
    {
        OnHitPlayer(Size, other.gameObject);
    }
    
    private void OnHitPlayer(float size, GameObject player)
    {
        // Without a player or an owner there is no one to push or credit, so the ball simply
        // breaks.
        if (player == null ||
            owner == null)
        {
            Crash();
            return;
        }
        
        // The owner's own body is ignored and the ball keeps going.
        if (player.Equals(owner.gameObject))
        {
            return;
        }

        GameObject attackedEffectPrefab = Resources.Load<GameObject>("effect/AttackedEffect");
        var go = Instantiate(attackedEffectPrefab);
        go.transform.position = this.transform.position;
        Singleton<SoundManager>.Instance.PlaySound(TSound.Hit_02);
        
        Vector3 dir = player.transform.position - (this.transform.position + this.transform.forward * 0.5f);
        dir = dir.normalized;
        // The vertical part is set after normalizing, so the push is not unit length. A flat hit
        // along x, (1,0,0), becomes (1,1.4,0); with the 65 scale and size 0.5 it is multiplied by
        // 65 and then by 2, giving (130,182,0).
        dir.y = Mathf.Abs(dir.x) + Mathf.Abs(dir.z);
        dir.y *= 1.4f;
        if (owner.MySelf)
        {
            dir *= 65f;
        }
        else
        {
            dir *= 85f;
        }
        
        dir *= 1f + size * 2f;
        
        // 스피드, 파워
        player.GetComponent<BallHolderController>().OnHitBySnowBall(
            dir, Size, owner);
        owner.HitSnowballToEnemy();
        Crash();
    }

    private void OnExitField()
    {
        Crash();
    }
    
    public void AttackedDirectlyBySnowball()
    {
        if (owner != null)
        {
            owner.OnDestroyOwnsBall(this);
        }
        Crash();
    }

    public void Crash()
    {
        // self is only set in OnEnable, so a ball that was never enabled, or is already destroyed,
        // is left alone.
        if (self == null)
        {
            return;
        }
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        // Destroy is deferred to the end of the frame, so the lines after it still run; owner is
        // cleared so later calls on this ball skip the notification.
        Destroy(gameObject);
        owner?.OnDestroyOwnsBall(this);
        owner = null;
    }
}
