using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player: walks with LeftArrow/A and RightArrow/D, picks up and drops with X, uses the item
/// in hand with Z, and uses the trigger in reach with UpArrow/W.
/// </summary>
public class Player : MonoBehaviour
{
    public bool _Active = true; //醒著且站著
    public bool _Stop; //大圖打開時不動作
    public GameObject _Item; //手上的道具
    public GameObject _LoadItem; //可以撿的道具
    public GameObject T_Target; //可以使用的機關
    public GameObject _HandKeepWay;
    public GameObject _WaistKeepWay;
    public GameObject _LeftkeepWay;
    public float speed;
    public int _ankeep; //0空手 1拿著 2吃
    // 0: action lock, 1: knock-down time, 2: the night song's timer.
    public List<float> _CD = new List<float> { 0, 0, 0 };
    public int _Hp = 3;
    public bool Hurt;
    public bool sleep;
    public Animator an;
    public Rigidbody2D rig;

    void Start()
    {
        an = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        _CDTime();
        an.SetFloat("keep", _ankeep);
        if (_Stop || _CD[0] > 0)
        {
            return;
        }
        int way = 0;
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            way = -1;
        }
        else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            way = 1;
        }
        // Asleep or seated, a walk key only wakes or stands the player.
        if (!_Active)
        {
            if (way != 0)
            {
                if (sleep)
                {
                    Sleep(false);
                }
                _Active = true;
            }
            return;
        }
        Walk(way);
        if (Input.GetKeyDown(KeyCode.X))
        {
            KeepDown();
        }
        if (Input.GetKeyDown(KeyCode.Z) && _Item != null)
        {
            _Item.GetComponent<Item>().Use();
        }
        if ((Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)) && T_Target != null)
        {
            // Each acts only on its own _Buff strings: ChangeWay for doors and seats, Use for the rest.
            T_Target.GetComponent<Trigger>().ChangeWay();
            T_Target.GetComponent<Trigger>().Use();
        }
    }

    void Walk(int way)
    {
        if (way == 0)
        {
            an.SetInteger("action", 0);
            return;
        }
        transform.localScale = new Vector3(way, 1, 1);
        an.SetInteger("action", 1);
        transform.Translate(Vector3.right * transform.localScale.x * speed * Time.deltaTime);
    }

    void KeepDown()
    {
        if (_Item == null)
        {
            if (_LoadItem != null)
            {
                _Item = _LoadItem;
                _Item.GetComponent<Item>().KeepDown(false);
            }
        }
        else
        {
            _Item.GetComponent<Item>().KeepDown(true);
        }
    }

    void _CDTime()
    {
        for (int i = 0; i < _CD.Count; i++)
        {
            if (_CD[i] > 0)
            {
                _CD[i] = _CD[i] - Time.deltaTime;
            }
        }
        if (Hurt && _CD[1] <= 0)
        {
            Hurt = false;
        }
    }

    /// <summary>
    /// Knocked down by the Joker. Called every frame while it is close, so it acts once per
    /// knock: one HP, and a second when no key is taken.
    /// </summary>
    public void Tumble()
    {
        if (!Hurt)
        {
            Hurt = true;
            _Hp = _Hp - 1;
            an.SetTrigger("hurt");
            _CD[0] = 1;
            _CD[1] = 1;
        }
    }

    public void Sleep(bool s)
    {
        sleep = s;
        _Active = !s;
        an.SetBool("sleep", s);
    }

    public void Sit()
    {
        _Active = false;
        an.SetTrigger("sit");
    }

    public void PlayerState(string state)
    {
        an.SetTrigger(state);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Reach(other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        Reach(other);
    }

    void Reach(Collider2D other)
    {
        // Only a loose item: one held in a box, pan or record player (Keeped) is not taken.
        if (other.tag == "Item" && !other.GetComponent<Item>().Keeped)
        {
            _LoadItem = other.gameObject;
        }
        if (other.tag == "Trigger")
        {
            T_Target = other.gameObject;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == _LoadItem)
        {
            _LoadItem = null;
        }
        if (other.gameObject == T_Target)
        {
            T_Target = null;
        }
    }
}
