/*
 * Runs one non-player character in a 2D Unity scene. Each frame while Active, it may take the
 * Player as its target and then idles, walks toward it, or runs a behaviour chosen by strings in
 * _Buff such as Joker, OldMan or Cat. The CD list holds four countdown timers. CD[0] gates
 * targeting, movement, item pickup and hit-back, and Hurt, DropItem, ItemTrigger and HitBack each
 * reset it. Collision callbacks keep Ground, facing and _GroundVec current, and trigger callbacks
 * send touching Units and Items to UnitTrigger, ItemTrigger or HitBack.
 */
using System.Collections.Generic;
using UnityEngine;

public class Unit : MonoBehaviour
{
    // Start is called before the first frame update    
    public bool Active; //是否再作用範圍內
    public bool Stop; //是否不動作(在轉場的時候不能動)
    public string Condition; //可以吃的道具條件
    /// <summary>
    /// Hit points. At zero or below, _Action switches to the death branch.
    /// </summary>
    public int _Hp;
    /// <summary>
    /// Behaviour flags matched by exact string with Contains, such as Enemy, Cat, Joker, SendItem,
    /// HitBack or Zombie.
    /// </summary>
    public List<string> _Buff;
    public float speed;
    public List<GameObject> _Items;
    public GameObject Target;
    /// <summary>
    /// Horizontal reach. With 2, _Target picks up the Player within 6 units and Follow walks until
    /// the gap is 2 or less.
    /// </summary>
    public float ActionTargetFar;
    public Vector3 NoTargetWay;
    public List<GameObject> Effect;
    Animator an;
    /// <summary>
    /// Set while Follow walks and cleared by the OldMan branch, so the sit animation fires once per
    /// arrival.
    /// </summary>
    bool OnOff;
    Player player;
    Rigidbody2D rig;
    /// <summary>
    /// Reset lengths for the CD timers. Index 0 is read by DropItem, ItemTrigger and HitBack, and
    /// index 3 by the Joker lunge.
    /// </summary>
    public List<float> CDTime;
    /// <summary>
    /// Remaining seconds per timer, counted down by _CD.
    /// </summary>
    public List<float> CD;
    public GameObject handpoint;
    public List<GameObject> _Voice;
    //無敵時間
    public bool Invincible;
    //攻擊後丟出道具
    public bool DropAction;
    public GameObject _Item;
    //有吃道東西的動畫
    bool EatActive;
    public bool OpenDoor;
    //是否在地面
    public bool Ground;
    //地面位置
    public Vector3 _GroundVec;

    void Start()
    {
        // Appends rather than replaces, so entries set in the inspector stay in front and the
        // zeros land after them.
        for (int i = 0; i < 4; i++)
        {
            CD.Add(0);   
        }
        rig = GetComponent<Rigidbody2D>();
        // Needs an object tagged Player. FindWithTag returns null without one, and this line then
        // throws.
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        if (gameObject.GetComponent<Animator>())
            an = gameObject.GetComponent<Animator>();
        // The integer Random.Range excludes its upper bound, so the offset is a whole number from
        // -7 to 7.
        NoTargetWay=transform.position + new Vector3(Random.Range(-7,8),0,0);
    }

    // Update is called once per frame

    void Update()
    {
        if (Active)
        {
            // Turned on every active frame. When _Hp is at zero or below, _Action turns it off
            // again in the same frame.
            GetComponent<Collider2D>().enabled = true;
            // While CD[0] runs after a hit or an item action, no new target is taken.
            if (CD[0] <= 0)
            {
                _Target();
            }
            _Action();
        }
        else
            rig.velocity = new Vector2(0, 0);
        // Runs whether or not Active, so a carried item keeps being held or thrown.
        if (_Buff.Contains("SendItem")&&_Item!=null)
        {
            DropItem(_Item);
        }
        // Timers tick every frame, even while inactive.
        _CD();
    }

    void _Action()
    {
        if (_Hp>0)
        {
            if (GetComponent<Item>())
            {
                // A held unit that also has an Item component plays the carried pose instead of
                // moving.
                if (GetComponent<Item>().keep)
                {
                    an.SetInteger("action", 2);
                    an.SetBool("ground", true);
                }
                else
                {
                    an.SetBool("ground", true);
                    if(Target==null)
                    {
                        Idle();
                    }
                    else
                    {
                        Follow();
                    }
                }
            }
            else if(CD[0]<=0)
            {
                if(Target==null)
                {
                    Idle();
                }
                else
                {
                    Follow();
                }
            }
        }
        else
        { 
            // Death state: plays the death animation, lets gravity take the body, drops the target
            // and disables the collider.
            an.SetInteger("action", -2);
            rig.gravityScale = 2;
            Target = null;
            GetComponent<Collider2D>().enabled = false;
        }
    }

    void _Target()
    {
        if (_Buff.Contains("Enemy"))
        {
            // Outside a 5-unit vertical band the target is dropped, even one set by Hurt.
            if (System.Math.Abs(transform.position.y - player.transform.position.y) < 5)
            {
                // A target is only taken when none is held, so inside the band an existing target
                // is kept at any distance.
                if (System.Math.Abs(transform.position.x - player.transform.position.x) < ActionTargetFar * 3&&Target == null)
                {
                    Target = player.gameObject;
                }
            }
            else
                Target = null;
        }
    }

    void Idle()
    {
        an.SetInteger("action", 0);
    }

    void Follow()
    {
        if (System.Math.Abs(transform.position.y - Target.transform.position.y) < 5)
        {
            if (System.Math.Abs(transform.position.x - Target.transform.position.x) > ActionTargetFar)
            {
                // The unit does not steer in the air. While falling it shows the airborne
                // animation.
                if (!Ground)
                {
                    if (rig.velocity.y < 0)
                    {
                        an.SetBool("ground", false);
                    }
                }
                else
                {
                    if (transform.position.x - Target.transform.position.x > 0)
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                    else
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                    an.SetInteger("action", 1);
                    OnOff = true;
                    // Multiplying by localScale.x (±1) sets the direction. For example, speed 3 at
                    // deltaTime 0.02 moves 0.06 units.
                    transform.Translate(Vector3.right * transform.localScale.x * speed * Time.deltaTime);
                }
            }
            else
            {
                if (_Buff.Contains("Joker"))
                {
                    // The lunge waits out CD[3], set from CDTime[3] by the last lunge.
                    if (Ground && CD[3] <= 0)
                    {
                        // Zeroing velocity first keeps the impulse from stacking on current
                        // motion.
                        rig.velocity = new Vector2(0, 0);
                        rig.AddForce(Vector3.right * transform.localScale.x * 450+Vector3.up*200);
                        an.SetInteger("action", 4);
                        CD[3] = CDTime[3];
                        // Cleared here so the lunge cannot repeat before OnCollisionStay2D sets
                        // Ground again.
                        Ground = false;
                    }
                    if (System.Math.Abs(transform.position.x - Target.transform.position.x)<0.5)
                    {
                        // Inside 0.5 units the lunge knocks the Player over.
                        player.Tumble();
                    }
                }
                if(_Buff.Contains("OldMan")&&OnOff)
                {
                    an.SetInteger("action", 4);
                    an.SetTrigger("sit");
                    transform.localScale = new Vector3(-1, 1, 1);
                    OnOff = false;
                }
                if (_Buff.Contains("Cat"))
                {
                    if (Ground)
                    {
                        an.SetInteger("action", 0);
                    }
                    else if (rig.velocity.y < 0)
                    {
                        an.SetBool("ground", false);
                    }
                }
            }
            NoTargetWay = transform.position;
        }
        else
        {
            // Beyond the vertical band only a Cat keeps moving, walking in its current facing.
            if(_Buff.Contains("Cat"))
            {
                if (!Ground)
                {
                    if (rig.velocity.y < 0)
                    {
                        an.SetBool("ground", false);
                    }
                }
                else
                {

                    transform.Translate(Vector3.right * transform.localScale.x * speed * Time.deltaTime);
                    an.SetInteger("action", 1);
                }
            }
        }
    }

    public void Hurt(int Damage)
    {
        if (!Invincible)
        {
            // Not clamped. For example, _Hp 3 with Damage 5 gives -2, and _Action then takes the
            // death branch.
            _Hp=_Hp-Damage;
            an.SetTrigger("hurt");
            an.SetInteger("action", 3);
            int effect= UnityEngine.Random.Range(0, Effect.Count);
            RaycastHit2D[] hits =Physics2D.RaycastAll(transform.position, Vector3.down);
            foreach (var h in hits)
            {
                // Spawns one effect, drawn at random from Effect, at the first Land under the unit.
                if (h.collider.tag == "Land" && Effect.Count > 0)
                {
                    Instantiate(Effect[effect], h.point, Quaternion.identity);
                    break;
                }
            }
            // Any hit makes the Player the target, whatever _Buff holds.
            Target = player.gameObject;
            if (_Voice.Count > 0)
            {
                var voice = Instantiate(_Voice[0], transform.position, Quaternion.identity);
                Destroy(voice, 1);
            }
            // Sets a one-second pause on targeting and movement, and blocks pickup in ItemTrigger
            // and HitBack.
            CD[0] = 1;
        }
    }

    void DropItem(GameObject I)
    {
        if(!EatActive)
        {
            // While CD[0] runs, the item is pinned to handpoint. Once CD[0] ends, it is thrown
            // forward and CD[0] restarts from CDTime[0].
            if (CD[0] > 0)
            {
                an.SetFloat("keep", 1);
                I.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
                I.transform.position = handpoint.transform.position;
                I.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                I.GetComponent<Item>().keep = false;
                an.SetFloat("keep", 0);
                an.SetInteger("action", 4);
                I.GetComponent<Rigidbody2D>().AddForce(Vector3.up * 150 + Vector3.right * 350 * transform.localScale.x);
                I.GetComponent<Rigidbody2D>().gravityScale = 2;
                CD[0] = CDTime[0];
                // Detaches the item from handpoint, so it no longer moves with the unit.
                I.transform.parent = transform.parent;
                _Item = null;
            }
        }
        else
        {
            // Eating path: the item stays parented to the hand and is flagged SelfDestroy.
            I.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            I.transform.position = handpoint.transform.position;
            I.transform.parent = handpoint.transform;
            I.GetComponent<Item>().SelfDestroy = true;
            if (I.GetComponent<Item>().DestroyTime>0)
            {
                an.SetFloat("keep", 2);
            }
            else
            {
                // Once DestroyTime is spent, _Items[0] becomes the carried item and EatActive
                // clears. From the next frame the throw path handles it.
                _Item = _Items[0];
                EatActive = false;
            }
        }
        
        
    }

    void ItemTrigger(GameObject I)
    {
        if(_Buff.Contains("BottonCreat")&& I.GetComponent<Item>().Condition == Condition)
        {
            // Every Land hit moves _Items[0]; the last hit found wins.
            RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, transform.localScale.x*Vector3.down * 5);
            Debug.DrawLine(transform.position, transform.position + transform.localScale.x * Vector3.down * 5);
            foreach(var h in hits)
            {
                if (h.collider.tag == "Land")
                {
                    _Items[0].SetActive(true);
                    _Items[0].transform.position = h.point + new Vector2(0, 0.5f);
                }
            } 
        }
        
        if (_Buff.Contains("Weakness")&& I.GetComponent<Item>().Condition == Condition)
        {
            // This always leaves 1. For example, _Hp 10 becomes 10 - 9 = 1.
            _Hp =_Hp -(_Hp - 1);
            // Requires a scene object named BoxPoint. The matching item is moved there.
            I.transform.position = GameObject.Find("BoxPoint").transform.position;
        }
        // Pickup only happens while CD[0] is idle. Gravity is switched off and the item is
        // parented to the hand, then turned toward the Player.
        if(_Buff.Contains("SendItem")&&CD[0]<=0)
        {
            I.GetComponent<Item>().keep = true;
            I.GetComponent<Rigidbody2D>().gravityScale = 0;
            I.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            I.transform.position = handpoint.transform.position;
            I.transform.parent = handpoint.transform;
            I.transform.rotation = Quaternion.Euler(0, 0, 0);
            an.SetFloat("keep", 1);
            an.SetInteger("action", 0);
            if (transform.position.x-player.transform.position.x>0)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            // An item whose _Buff holds this unit's Condition is eaten: CD[0] becomes 2 and
            // EatActive is set. Any other item is held for CDTime[0] and then thrown.
            if (I.GetComponent<Item>()._Buff.Contains(Condition))
            {
                CD[0] = 2;
                EatActive = true;
            }
            else
            {
                CD[0] = CDTime[0];
            }
            _Item = I;
        }
        
    }

    void UnitTrigger(GameObject other)
    {
        // The other object must carry a Unit component.
        if(_Buff.Contains("Cat")&&other.GetComponent<Unit>()._Buff.Contains("Enemy"))
        {
            // The Cat itself takes 5 damage.
            Hurt(5);
        }
    }

    void HitBack(GameObject I)
    {
        //吃道具的時候不會被打
        if (_Buff.Contains("HitBack")&&CD[0]<=0)
        {
            // A weapon pushes the unit along the Player's facing and upward.
            if(I.GetComponent<Item>()._Buff.Contains("Weapon"))
            {
                rig.velocity = new Vector2(0, 0);
                rig.AddForce(Vector3.right * player.transform.localScale.x * 300 + Vector3.up * 200);
            }
            // The timer restarts even for items that are not weapons.
            CD[0] = CDTime[0];
        }
    }

    void _CD()
    {
        
        if (CD.Count>0)
        {
            if (CD[0] > 0)
            {
                CD[0] = CD[0] - Time.deltaTime;
            }
            else if (CDTime[0] == 1)
            {
                CDTime[0] = 0;
            }
        }
        if (CD.Count > 1&&CD[1] > 0)
        {
            CD[1] = CD[1] - Time.deltaTime;
        }
        if (CD.Count > 2&&CD[2] > 0)
        {
            CD[2] = CD[2] - Time.deltaTime;
        }
        if (CD.Count > 3 && CD[3] > 0)
        {
            CD[3] = CD[3] - Time.deltaTime;
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Matches the object name Land, not the tag. With no hit, _GroundVec keeps its last value.
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector3.down);
        foreach (var h in hits)
        {
            if (h.collider.gameObject.name == "Land")
            {
                Debug.DrawLine(transform.position, h.point,Color.black);
                _GroundVec = h.point;
                break;
            }
        }

        // A collider at or above the ground height is treated as a wall.
        if (other.transform.position.y >= _GroundVec.y)
        {
            if (Target == null)
            {
                // With no target, a wall turns the unit around.
                if (transform.localScale.x == 1)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    transform.localScale = new Vector3(1, 1, 1);
                }
            }
            else
            {
                if (_Buff.Contains("WallJump"))
                {
                    // Jumps only when the wall lies between the unit and the Player.
                    if ((other.transform.position.x < transform.position.x && other.transform.position.x > player.transform.position.x)
                    || (other.transform.position.x > transform.position.x && other.transform.position.x < player.transform.position.x))
                    {
                        rig.AddForce(Vector3.up * 500 + Vector3.right * transform.localScale.x * 100);
                    }
                }
                // Requires an Item component on this unit.
                if (_Buff.Contains("Cat")&&!Ground&&!GetComponent<Item>().keep)
                {
                    // When the wall is on the same side of both the unit and the Player, the unit
                    // jumps up and back, against its facing.
                    if ((other.transform.position.x<transform.position.x&&(other.transform.position.x<player.transform.position.x))||
                        (other.transform.position.x > transform.position.x && (other.transform.position.x > player.transform.position.x)))
                    {
                        rig.velocity = new Vector3(0, 0, 0);
                        rig.AddForce(Vector3.up * 400 + Vector3.left * transform.localScale.x * 100);
                    }
                }
            }
        }
        if (_Buff.Contains("Zombie"))
        {
            // Adds an upward push on every collision, whatever was hit.
            GetComponent<Rigidbody2D>().AddForce(Vector3.up * 200);
        }
    }

    void OnCollisionStay2D(Collision2D other)
    {
        // Any contact counts as ground, walls included.
        Ground = true;
        // Turns the unit to face away from a wall: one on the right makes it face left, and one on
        // the left makes it face right.
        if (other.transform.position.y >= _GroundVec.y)
        {
            if (other.transform.position.x > transform.position.x)
            {
                if (transform.localScale.x == 1)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
            }
            else
            {
                if (transform.localScale.x == -1)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }
    }

    void OnCollisionExit2D(Collision2D other)
    {
        // Leaving any collider clears Ground, even while the unit still touches another.
        Ground = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A dead unit ignores other units but still reacts to items.
        if (other.tag == "Unit" && _Hp > 0)
        {
            UnitTrigger(other.gameObject);
        }
        if (other.tag == "Item")
        {
            // A loose item goes to ItemTrigger. One already held by someone goes to HitBack.
            if (!other.GetComponent<Item>().keep)
            {
                ItemTrigger(other.gameObject);
            }
            else
            {
                HitBack(other.gameObject);
            }
        }
    }
    
}
