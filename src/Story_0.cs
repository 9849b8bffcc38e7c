/*
 * Runs a scene's time-of-day cycle and its scripted events, frame by frame. Start caches scene
 * objects and records where each time-slot object group sits, then calls DayTime once to enter the
 * first slot. Update calls Story, Moon and Music in that order. Story calls DayTime each time the
 * player falls asleep, which moves ThisTime through 1, 2, 3 and back to 1. DayTime parks the
 * objects of the other slots at point and puts the current slot's objects back at their saved
 * positions. Progress survives scene loads through the PlayerPrefs keys "First", "_1" and "_1_0"
 * to "_1_2".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
public class Story_0 : MonoBehaviour
{
    /// <summary>
    /// Current time slot. DayTime raises it before using it, so a starting value of 0 makes the
    /// first slot 1. Values wrap: 4 becomes 1, and 0 or less becomes 3.
    /// </summary>
    public int ThisTime;
    public List<SpriteRenderer> SkyPic;
    public Light HouseLight;
    public Light DayLight;
    /// <summary>
    /// Player, Enemy_0 and Camera are looked up by tag or name in Start. Enemy_0 is the object
    /// named "Joker", and its Target drives Music.
    /// </summary>
    Player player;
    Unit Enemy_0;
    CameraScr Camera;

    /// <summary>
    /// Event stage flags, one per event. Index 0 is the candle event (1 to 0 to -1). Index 1 is 1
    /// until "JolerBox1" exists, then 0. Index 2 is the song sequence (2 to 1 to 0 to -1).
    /// </summary>
    public List< int> _Story;
    /// <summary>
    /// Only index 2 is read: a countdown in seconds before _StoryObject[0]'s animation is
    /// triggered.
    /// </summary>
    public List<float> _StoryTime;
    public List<GameObject> _StoryObject;
    public List<GameObject> _StoryTriggerObject;
    public List<GameObject> _Voise;
    public List<AudioClip> _Music;
    /// <summary>
    /// Fade timer in seconds. Volume is _MusicTime * 2 / 10, so 3 gives 0.6 and the volume falls
    /// linearly to 0 over 3 seconds.
    /// </summary>
    public float _MusicTime;
    public List<GameObject> _Item;
    public List<Unit> _Unit;
    public List<Trigger> _Trigger;
    public List<Vector3> _ItemPos;
    public List<Vector3> _UnitPos;
    GameObject Moon_Pic;
    public int Day;
    /// <summary>
    /// Objects that belong to one time slot. Time_N_Pos holds, at the same index, where each object
    /// returns when its slot comes back. Start fills the Pos lists with Add, so they must start
    /// empty or the indices drift apart.
    /// </summary>
    public List<GameObject> Time_1_Active;
    public List<GameObject> Time_2_Active;
    public List<GameObject> Time_3_Active;


    public List<Vector3> Time_1_Pos;
    public List<Vector3> Time_2_Pos;
    public List<Vector3> Time_3_Pos;
    /// <summary>
    /// Parking spot for hidden objects. DayTime treats y below -10 as hidden and y above -10 as
    /// shown, so this spot must lie below -10. point2 parks inactive units, and point3 is where the
    /// chasing unit appears.
    /// </summary>
    public GameObject point;
    public GameObject point2;
    public GameObject point3;
    public int[] a;
    public GameObject SleepPoint;
    public Trigger DiskBox;
    public Text tex;
    /// <summary>
    /// Detects the moment the player goes from awake to asleep. DayTime runs only on that
    /// transition, not on every frame the player sleeps.
    /// </summary>
    bool wasAwake;
    /// <summary>
    /// Refreshed by Moon every frame. The DayTime call in Start runs before the first Moon call, so
    /// the moon is placed using x 0 on that first call.
    /// </summary>
    Vector3 cameraPos = new Vector3(0, 0, 0);

    public List<Text> teachtext;
    public GameObject[] cateyes;
    public GameObject Finish;
    public GameObject Finish1;
    public GameObject DeathWay;
    public GameObject ChangeSceneWay;
    public GameObject BackHomeBotton;

    public SpriteRenderer JokerFace;
    public Sprite jokerfacePic;
    public bool AP = true;

    /// <summary>
    /// Lets the fresh-save sleeping setup in Story run only once per scene load.
    /// </summary>
    bool startAsleep = true;
    void Start()
    {

        // Units 0 and 1 and item 0 start disabled, and unit 0's starting spot is saved before
        // DayTime may bring them back.
        _Unit[0].Active = false;
        _Item[0].SetActive(false);
        _UnitPos[0] = _Unit[0].transform.position;
        _Unit[1].Active = false;

        // The "Public" object is optional. Clothes change only when it exists, and the prints only
        // log which case happened.
        if (GameObject.Find("Public") != null)
        {
            print("成功");
            GameObject.Find("Public").GetComponent<Public>().ChangeClothes();
        }
        else
        {
            print("失败");

        }
        Camera = GameObject.Find("Main Camera").GetComponent<CameraScr>();
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        Enemy_0 = GameObject.Find("Joker").GetComponent<Unit>();
        Moon_Pic = GameObject.Find("moon");

        // Records each slot object's starting position, so the first hide and restore in DayTime
        // have somewhere to return to.
        foreach (GameObject obj in Time_1_Active)
        {
            Time_1_Pos.Add(obj.transform.position);
        }
        foreach (GameObject obj in Time_2_Active)
        {
            Time_2_Pos.Add(obj.transform.position);
        }
        foreach (GameObject obj in Time_3_Active)
        {
            Time_3_Pos.Add(obj.transform.position);
        }

        // With ThisTime at 0 this enters slot 1 and raises Day, so the Day > 0 cleanup inside
        // DayTime already runs here.
        DayTime();


        // Tagged items are appended after the inspector entries, so _Item[0] to _Item[2] refer to
        // the entries placed before these.
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Item"))
        {
            _Item.Add(obj);
            _ItemPos.Add(obj.transform.position);
        }



        // "_1" is set when the player leaves through ChangeSceneWay. The home button appears only
        // after that has happened.
        if (PlayerPrefs.GetInt("_1") == 0)
        {
            BackHomeBotton.SetActive(false);
        }
        else
        {
            BackHomeBotton.SetActive(true);
        }


        Camera.bt = true;

    }

    // Update is called once per frame
    void Update()
    {
        // M wipes every saved key, so "First" reads 0 again and the next load starts with the
        // player asleep. GetInt returns 0 for a missing key, so the print shows 0.
        if (Input.GetKeyDown(KeyCode.M))
        {
            PlayerPrefs.DeleteAll();
            print(PlayerPrefs.GetInt("First"));
        }
        // Story runs first, so a DayTime triggered by sleeping in this frame sets the moon's y
        // before Moon adjusts its x.
        Story();
        Moon();
        Music();

    }

    /// <summary>
    /// Plays _Music[0] on this object's AudioSource while Enemy_0 has a target, holding the volume
    /// at 0.6. Once the target is lost, the music fades: after 1 second _MusicTime is 2 and the
    /// volume is 0.4. Playback stops when the timer reaches 0.
    /// </summary>
    public void Music()
    {
        if (Enemy_0.Target != null)
        {
            // The clip is assigned only when nothing is playing, so the track is not restarted
            // every frame while the target is held.
            if (GetComponent<AudioSource>().isPlaying == false)
            {
                GetComponent<AudioSource>().clip = _Music[0];
                GetComponent<AudioSource>().Play();
                _MusicTime = 3;
                GetComponent<AudioSource>().volume = _MusicTime * 2 / 10;
            }
            else
            {
                _MusicTime = 3;
                GetComponent<AudioSource>().volume = _MusicTime * 2 / 10;
            }

        }
        else
        {
            if (GetComponent<AudioSource>().isPlaying == true)
            {
                if (_MusicTime > 0)
                {
                    _MusicTime -= Time.deltaTime;
                    GetComponent<AudioSource>().volume = _MusicTime * 2 / 10;
                }
                else
                {
                    GetComponent<AudioSource>().Stop();
                }
            }
        }
    }
    /// <summary>
    /// Advances one time slot and resets unit 1's speed and invulnerability from the chase set up
    /// in Story. DiskBox.Use is also called on every slot change.
    /// </summary>
    public void DayTime()
    {
        _Unit[1].speed = 4;
        _Unit[1].Invincible = false;
        Camera.bt = true;
        DiskBox.Use();


        ThisTime++;


        // Worked example: ThisTime 3 plus 1 gives 4, which wraps to 1.
        if (ThisTime >= 4)
        {
            ThisTime = 1;
        }
        if (ThisTime <= 0)
        {
            ThisTime = 3;
        }

        // Item 0 stays shown on every slot change once _Story[1] has dropped to 0.
        if (_Story[1] == 0)
        {
            _Item[0].SetActive(true);
        }

        // Day is counted only here, so it counts visits to slot 1.
        if (ThisTime == 1)
        {
            cateyes[0].GetComponent<SpriteRenderer>().color = new Color(0.23529412f, 0.23529412f, 0.23529412f, 1);
            cateyes[1].GetComponent<SpriteRenderer>().color = new Color(0.23529412f, 0.23529412f, 0.23529412f, 1);
            Day++;
            Moon_Pic.transform.position = new Vector3(cameraPos.x / 5, -15, 0);
            DayLight.color = new Color(0.5294118f, 0.5529412f, 0.6156863f, 1);
            HouseLight.color = new Color(0.34509805f, 0.3764706f, 0.45882353f, 1);
            foreach (SpriteRenderer sp in SkyPic)
            {
                sp.color = new Color(0.41568628f, 0.58431375f, 0.7411765f, sp.color.a);
            }
            // Only parked objects (below -10) are moved back, so an object already in view keeps
            // its current spot.
            for (int i = 0; i < Time_1_Active.Count; i++)
            {
                if (Time_1_Active[i].transform.position.y < -10)
                {
                    Time_1_Active[i].transform.position = Time_1_Pos[i];
                }
            }
            // An object in view saves where it is before it is parked. An object already below -10
            // gets point as its return spot, so it stays out of view when slot 3 returns.
            for (int i = 0; i < Time_3_Active.Count; i++)
            {
                if (Time_3_Active[i].transform.position.y > -10)
                {
                    Time_3_Pos[i] = Time_3_Active[i].transform.position;
                    Time_3_Active[i].transform.position = point.transform.position;
                }
                else
                {
                    Time_3_Pos[i] = point.transform.position;
                }
            }
            // Unlike the other hiding loops, there is no else branch here, so a slot 2 object
            // already below -10 keeps its earlier saved return spot.
            for (int i = 0; i < Time_2_Active.Count; i++)
            {
                if (Time_2_Active[i].transform.position.y > -10)
                {
                    Time_2_Pos[i] = Time_2_Active[i].transform.position;
                    Time_2_Active[i].transform.position = point.transform.position;
                }
            }


            if (_Story[1] == 0)
            {
                tex.text = "悬 物 小 镇 的 物 品 消 失 有 了 应 对 方 法，某 科 研 公 司 研 发 小 灰 包......\n／";
            }
            else
            {
                tex.text = "悬 物 小 镇 镇 民 离 奇 消 失......\n／";
            }

            if (_Story[1] == 0)
            {
                // Unit 1 comes back only while alive. It appears 1 unit above "EnemyPoint", faces
                // scale 1 and has its velocity cleared.
                if (_Unit[1]._Hp > 0)
                {
                    _Unit[1].Active = true;
                    _Unit[1].transform.position = GameObject.Find("EnemyPoint").transform.position + new Vector3(0, 1, 0);
                    _Unit[1].transform.localScale = new Vector3(1, 1, 1);
                    _Unit[1].GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                }
            }
        }
        if (ThisTime == 2)
        {
            // In slot 2, unit 1 is parked at point2 and unit 0 returns to the spot recorded in
            // Start. Dead units are left untouched.
            if (_Unit[1]._Hp > 0)
            {
                _Unit[1].Active = false;
                _Unit[1].transform.position = point2.transform.position;
                _Unit[1].GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
            if (_Unit[0]._Hp > 0)
            {
                _Unit[0].transform.position = _UnitPos[0];
                _Unit[0].Active = true;
            }
            Moon_Pic.transform.position = new Vector3(cameraPos.x / 5, -15, 0);
            DayLight.color = new Color(1, 1, 1, 1);
            HouseLight.color = new Color(1, 1, 1, 1);
            foreach (SpriteRenderer sp in SkyPic)
            {
                sp.color = new Color(0.77254903f, 0.8509804f, 1, sp.color.a);
            }
            for (int i = 0; i < Time_2_Active.Count; i++)
            {
                if (Time_2_Active[i].transform.position.y < -10)
                {
                    Time_2_Active[i].transform.position = Time_2_Pos[i];
                }
            }
            for (int i = 0; i < Time_1_Active.Count; i++)
            {
                if (Time_1_Active[i].transform.position.y > -10)
                {
                    Time_1_Pos[i] = Time_1_Active[i].transform.position;
                    Time_1_Active[i].transform.position = point.transform.position;
                }
                else
                {
                    Time_1_Pos[i] = point.transform.position;
                }
            }
            for (int i = 0; i < Time_3_Active.Count; i++)
            {
                if (Time_3_Active[i].transform.position.y > -10)
                {
                    Time_3_Pos[i] = Time_3_Active[i].transform.position;
                    Time_3_Active[i].transform.position = point.transform.position;
                }

            }
            tex.text = "近 期 有 穿 着 奇 装 异 服 的 恶 人 四 处 对 人 下 手，请 某 市 附 近 市 民 警 惕 行 动 怪 异 的 人 员\n／";
        }
        if (ThisTime == 3)
        {
            if (_Unit[1]._Hp > 0)
            {
                _Unit[1].Active = false;
                _Unit[1].transform.position = point2.transform.position;
                _Unit[1].GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
            // Slot 3 turns the cat eyes red. Slot 1 sets them back to dark grey.
            cateyes[0].GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
            cateyes[1].GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);

            Moon_Pic.transform.position = new Vector3(cameraPos.x / 5, 4.6f, 0);
            DayLight.color = new Color(0, 0, 0, 1);
            HouseLight.color = new Color(0.08f, 0.08f, 0.08f, 1);
            foreach (SpriteRenderer sp in SkyPic)
            {
                sp.color = new Color(0.007843138f, 0.007843138f, 0.06666667f, sp.color.a);
            }
            for (int i = 0; i < Time_3_Active.Count; i++)
            {
                if (Time_3_Active[i].transform.position.y < -10)
                {
                    Time_3_Active[i].transform.position = Time_3_Pos[i];
                }
            }
            for (int i = 0; i < Time_2_Active.Count; i++)
            {
                if (Time_2_Active[i].transform.position.y > -10)
                {
                    Time_2_Pos[i] = Time_2_Active[i].transform.position;
                    Time_2_Active[i].transform.position = point.transform.position;
                }
                else
                {
                    Time_2_Pos[i] = point.transform.position;
                }
            }
            for (int i = 0; i < Time_1_Active.Count; i++)
            {
                if (Time_1_Active[i].transform.position.y > -10)
                {
                    Time_1_Pos[i] = Time_1_Active[i].transform.position;
                    Time_1_Active[i].transform.position = point.transform.position;
                }

            }
            tex.text = "悬 物 小 镇 奇 异 现 象 。 在 不 同 时 段 所 买 的 物 品 只 会 在 该 时 段 现 身 且 被 人 使 用\n／";

            if (_Unit[0]._Hp > 0)
            {
                _Unit[0].Active = false;
                _Unit[0].transform.position = point2.transform.position;
            }
        }
        // From the first slot 1 visit on, every non-null item that _Trigger[0] holds is switched
        // off and marked inactive on each slot change.
        if (Day > 0)
        {
            for (int i = 0; i < _Trigger[0]._Item.Count; i++)
            {
                if (_Trigger[0]._Item[i] != null)
                {
                    _Trigger[0]._Active[i] = false;
                    _Trigger[0]._Item[i].SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Places the moon at one eighth of the camera's x for a parallax effect. This replaces the /5
    /// x set in DayTime, while the y from DayTime (-15 hidden, 4.6 in slot 3) is kept.
    /// </summary>
    public void Moon()
    {
        cameraPos = Camera.transform.position;
        Moon_Pic.transform.position = new Vector3(cameraPos.x / 8, Moon_Pic.transform.position.y, 0);
    }
    /// <summary>
    /// Checks the event conditions once per frame against the player's state and position. Several
    /// triggers are zones defined by a marker object: within 5 units vertically, left of the marker
    /// and right of x -18.
    /// </summary>
    public void Story()
    {
        // On a fresh save the player starts asleep at a fixed spot once per scene load; startAsleep
        // blocks any repeat.
        if (PlayerPrefs.GetInt("First") == 0)
        {
            if (startAsleep)
            {
                Camera.bt = true;
                player.transform.position = new Vector2(-84.02f, -2.04f);
                player.Sit();
                player.transform.localScale = new Vector3(1, 1, 1);
                player.Sleep(true);
                player._Hp = 3;
                player.Hurt = false;
                startAsleep = false;
            }


        }
        // Crossing x 8 marks the save as started, so later loads skip the sleeping start.
        if (player.transform.position.x > 8)
        {
            if (PlayerPrefs.GetInt("First") == 0)
            {
                PlayerPrefs.SetInt("First", 1);
            }
        }



        // Tutorial hint texts change according to the name of the item the player is carrying.
        if (player._LoadItem != null)
        {
            if (player._LoadItem.name == "key_0_0")
            {
                teachtext[1].text = "箱子里掉出了一把钥匙，你可以试着拿着钥匙到门旁边的门禁......\n/";
            }
            if (player._LoadItem.name == "crowbar_0")
            {
                teachtext[0].text = "当物体下面出现X标识时，你可以按下X键拾取道具\n/";
            }
        }
        if (player.T_Target != null)
        {
            if (player.T_Target.name == "Door_1_2_0")
            {
                teachtext[0].text = "你可以按下右边按钮的△键进门\n/";
            }
        }
        //判断是否一睡
        if (player.sleep)
        {
            if (wasAwake)
            {
                DayTime();

                wasAwake = false;
            }

        }
        else
        {
            wasAwake = true;
        }
        // The candle event: carrying "candle" shows _Item[1]. The event then ends with _Item[1]
        // hidden once the player or the "candle" object comes within 3 units of it in x.
        if (_Story[0] == 1)
        {
            if (player._Item != null)
            {
                if (player._Item.name == "candle")
                {

                    _Item[1].SetActive(true);

                    _Story[0] = 0;
                }
            }

        }
        else if (_Story[0] == 0)
        {
            if (System.Math.Abs(player.transform.position.x - _Item[1].transform.position.x) < 3 || System.Math.Abs(GameObject.Find("candle").transform.position.x - _Item[1].transform.position.x) < 3)
            {
                _Item[1].SetActive(false);
                _Story[0] = -1;

            }
        }

        // Voice 1 is spawned only if no clone of it exists yet. Clones carry the "(Clone)" suffix,
        // and each is destroyed after 3 seconds.
        if (_Story[1] == 1)
        {
            if (GameObject.Find("JolerBox1") != null)
            {
                if (GameObject.Find(_Voise[1].name + "(Clone)") == null)
                {

                    GameObject voice = Instantiate(_Voise[1], player.transform.position, Quaternion.identity);
                    Destroy(voice, 3);
                }
                _Story[1] = 0;
            }
        }
        // An Hp of 1 or less counts as a knockout. The player is moved to SleepPoint asleep and
        // facing left, with Hp set back to 3.
        if (player._Hp <= 1)
        {
            player.Sit();
            player.transform.position = SleepPoint.transform.position;
            player.transform.localScale = new Vector3(-1, 1, 1);
            player.Sleep(true);
            player._Hp = 3;
            player.Hurt = false;
        }

        //3involes song
        if (_Story[2] == 2 && Day > 1 && ThisTime == 3)
        {
            // player._CD[2] is used as the song timer starting at 12. Voice 0 starts once it falls
            // below 6.78 (12 - 5.22), and the stage moves on below 3.5 (12 - 8.5).
            player._CD[2] = 12;
            _Story[2] = 1;

        }

        if (_Story[2] == 1)
        {
            if (player._CD[2] < 12 - 5.22f)
            {
                if (GameObject.Find(_Voise[0].name + "(Clone)") == null)
                {

                    GameObject voice = Instantiate(_Voise[0], player.transform.position, Quaternion.identity);
                    Destroy(voice, 10);
                }

            }
            if (player._CD[2] < 12 - 8.5)
            {
                _Story[2] = 0;
            }


        }
        if (_Story[2] == 0)
        {
            // After _StoryTime[2] seconds, _StoryObject[0] is animated once and stage -1 makes the
            // event idle.
            if (_StoryTime[2] <= 0)
            {
                _StoryObject[0].GetComponent<Animator>().SetTrigger("start");
                _Story[2] = -1;
            }
            else
            {
                _StoryTime[2] -= Time.deltaTime;
            }
        }


        // This runs every frame the player is in the zone. If unit 1 is dead, an ending plays: the
        // camera's Finish flag is set, the UI is hidden and the player walks left at 4 units per
        // second. Otherwise a parked unit 1 appears at point3, invulnerable and at speed 12, with
        // the player as its target.
        if (System.Math.Abs(player.transform.position.y - Finish.transform.position.y) < 5)
        {
            if (player.transform.position.x < Finish.transform.position.x)
            {
                if (player.transform.position.x > -18)
                {
                    if (_Unit[1]._Hp <= 0)
                    {
                        Camera.Finish = true;
                        player._CD[0] = 10;
                        player.an.SetInteger("action", 1);
                        player.transform.Translate(Vector3.left * 4 * Time.deltaTime);
                        player.transform.localScale = new Vector3(-1, 1, 1);
                        Camera.UI.SetActive(false);
                    }
                    else
                    {
                        if (_Unit[1].transform.position.y < -10)
                        {
                            _Unit[1].Invincible = true;
                            _Unit[1].transform.position = point3.transform.position;
                            _Unit[1].Target = player.gameObject;
                            _Unit[1].Active = true;
                            _Unit[1].speed = 12;
                        }
                    }
                }
            }
        }
        // Same ending walk as above, but with no condition on unit 1.
        if (System.Math.Abs(player.transform.position.y - Finish1.transform.position.y) < 5)
        {
            if (player.transform.position.x < Finish1.transform.position.x)
            {
                if (player.transform.position.x > -18)
                {
                    {
                        Camera.Finish = true;
                        player._CD[0] = 10;
                        player.an.SetInteger("action", 1);
                        player.transform.Translate(Vector3.left * 4 * Time.deltaTime);
                        player.transform.localScale = new Vector3(-1, 1, 1);
                        Camera.UI.SetActive(false);
                    }

                }
            }
        }

        // Carrying the candle here plays the ending walk. Anything else, or carrying nothing,
        // plays voice 2 and sets Hp to 1. The knockout check earlier in Story catches this on the
        // next frame and sends the player to SleepPoint.
        if (System.Math.Abs(player.transform.position.y - DeathWay.transform.position.y) < 5)
        {
            if (player.transform.position.x < DeathWay.transform.position.x)
            {
                if (player.transform.position.x > -18)
                {
                    if (player._Item != null)
                    {
                        if (player._Item.name == "candle")
                        {
                            Camera.Finish = true;
                            player._CD[0] = 10;
                            player.an.SetInteger("action", 1);
                            player.transform.Translate(Vector3.left * 4 * Time.deltaTime);
                            player.transform.localScale = new Vector3(-1, 1, 1);
                            Camera.UI.SetActive(false);
                        }
                        else
                        {
                            GameObject voice = Instantiate(_Voise[2], player.transform.position, Quaternion.identity);
                            Destroy(voice, 3);
                            _StoryObject[1].GetComponent<Animator>().SetTrigger("start");
                            player._Hp = 1;
                        }
                    }
                    else
                    {
                        GameObject voice = Instantiate(_Voise[2], player.transform.position, Quaternion.identity);
                        Destroy(voice, 3);
                        _StoryObject[1].GetComponent<Animator>().SetTrigger("start");
                        player._Hp = 1;
                    }
                }
            }
        }
        // The x window is 0.1, so it only fires when the player lands almost exactly on the door.
        // The saved flag follows ThisTime: morning "_1_0", noon "_1_1", night "_1_2".
        if (System.Math.Abs(player.transform.position.y - ChangeSceneWay.transform.position.y) < 5)
        {
            if (System.Math.Abs(player.transform.position.x - ChangeSceneWay.transform.position.x) < 0.1f)
            {

                if (ThisTime == 1)
                {
                    PlayerPrefs.SetInt("_1_0", 1);
                    PlayerPrefs.SetInt("_1", 1);
                }
                if (ThisTime == 2)
                {
                    PlayerPrefs.SetInt("_1_1", 1);
                    PlayerPrefs.SetInt("_1", 1);
                }
                if (ThisTime == 3)
                {
                    PlayerPrefs.SetInt("_1_2", 1);
                    PlayerPrefs.SetInt("_1", 1);
                }
                // Globe.loadName tells the Loading scene which scene to open next.
                Globe.loadName = "Home";
                SceneManager.LoadScene("Loading");

            }
        }



        // Below 3 Hp, unit 1 drops its target once, stops the music and plays voice 3. Setting
        // CDTime[0] to 3 marks that this has happened. Its speed and face sprite are then set on
        // every frame.
        if (_Unit[1]._Hp < 3)
        {
            if (_Unit[1].CDTime[0] != 3)
            {
                _Unit[1].Target = null;
                _Unit[1].CD[0] = 4;
                GetComponent<AudioSource>().Stop();
                GameObject voice = Instantiate(_Voise[3], _Unit[1].transform.position, Quaternion.identity);
                Destroy(voice, 7);
                _Unit[1].CDTime[0] = 3;


            }
            if (_Unit[1].CD[0] > 0)
            {
                _Unit[1].GetComponent<Animator>().SetInteger("action", 3);

            }

            _Unit[1].speed = 7;
            JokerFace.sprite = jokerfacePic;

        }

        // Near _Item[2] vertically, unit 2's Item loses "keep" unless the player is carrying it,
        // and its "Trigger" buff is removed. Away from it, the buff is added back. The Contains
        // checks keep it to a single entry.
        if (System.Math.Abs(_Unit[2].transform.position.y - _Item[2].transform.position.y) < 5)
        {
            if (player._Item != _Unit[2].gameObject)
            {
                _Unit[2].gameObject.GetComponent<Item>().keep = false;
            }
            if (_Unit[2].gameObject.GetComponent<Item>()._Buff.Contains("Trigger"))
            {
                _Unit[2].gameObject.GetComponent<Item>()._Buff.Remove("Trigger");
            }
        }
        else if (!_Unit[2].gameObject.GetComponent<Item>()._Buff.Contains("Trigger"))
        {
            _Unit[2].gameObject.GetComponent<Item>()._Buff.Add("Trigger");
        }

        if (_Unit[0]._Hp > 0)
        {
            if (System.Math.Abs(_Unit[0].transform.position.y - player.transform.position.y) < 3)
            {
                if (System.Math.Abs(_Unit[0].transform.position.x - player.transform.position.x) < 1)
                {
                    // On first contact, a weightless unit 0 gets gravity 2, faces right and resets
                    // its animation. Every frame in range, the player is pushed by 50 times unit
                    // 0's x scale, so a scale of -1 pushes left.
                    if (_Unit[0].GetComponent<Rigidbody2D>().gravityScale == 0)
                    {
                        _Unit[0].GetComponent<Rigidbody2D>().gravityScale = 2;
                        _Unit[0].transform.localScale = new Vector3(1, 1, 1);
                        _Unit[0].GetComponent<Animator>().SetInteger("action", 0);
                    }
                    player.rig.AddForce(Vector3.right * _Unit[0].transform.localScale.x * 50);
                }
            }
        }

    }
}
