/*
 * Each frame moves the camera after the player, opens or closes an enlarged view of the player's
 * held item with the P key behind a darkening overlay, and pauses or resumes the game on Escape.
 * Update picks a target alpha for Black_0 and calls BlackShow_0 to fade toward it; Stop_B gates
 * that fade: it is cleared whenever the view changes and set again once the alpha is close to the
 * target. Setting shares this state and resets it on pause, while FixedUpdate fades Black_1 out
 * whenever bt is raised.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CameraScr : MonoBehaviour
{
    //引用信息
    public GameObject UI;
    Player Player;
    //物品
    public GameObject _Item;
    /// <summary>
    /// Overlay that BlackShow_0 fades to dim the scene behind the enlarged item.
    /// </summary>
    public GameObject Black_0;
    /// <summary>
    /// Second overlay that BlackShow_1 fades from opaque to clear.
    /// </summary>
    public GameObject Black_1;
    public float Time_B;
    /// <summary>
    /// Current alpha of Black_0, moved toward a target by BlackShow_0 and zeroed by Setting.
    /// </summary>
    public float Numb_B;
    /// <summary>
    /// Raising this starts the Black_1 fade-out, and BlackShow_1 lowers it again when the fade
    /// ends.
    /// </summary>
    public bool bt;
    //剧情文字
    public Text _ItemExplain;
    public bool ItemUItrue;
    //结尾
    public bool Finish;
    //再来一次
    public GameObject Restart;
    public GameObject Backhome;
    //Esc
    public GameObject EscMain;
    /// <summary>
    /// Current alpha of Black_1, running from 1 down to 0.
    /// </summary>
    public float Numb_B_1 = 1f;
    //停止
    public bool Stop_B = true;
    // Start is called before the first frame update
    void Start()
    {
        EscMain.SetActive(false);
        _ItemExplain.text = string.Empty;
        Black_0.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        Player = GameObject.FindWithTag("Player").GetComponent<Player>();
        _Item.transform.localScale = new Vector3(6f, 6f, 6f);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Setting();
        }
        #region 效果
        //镜头跟随
        if (!Finish)
        {
            // Snaps when the camera is more than 10 units off sideways or more than 4 off
            // vertically from its resting height 3.1 above the player. Example: player at x 0 and
            // camera at x 12 gives a gap of 12, so the camera jumps.
            if (Mathf.Abs(transform.position.x - Player.transform.position.x) > 10 || Mathf.Abs(transform.position.y - 3.1f - Player.transform.position.y) > 4)
            {
                transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y + 2.1f, -10);
            }
            else
            {
                // Each frame closes 3.5% of the remaining gap, so the motion depends on frame rate
                // and slows as the camera nears its target.
                transform.position = Vector3.Lerp(transform.position, new Vector3(Player.transform.position.x, Player.transform.position.y + 3.1f, -10), 0.035f);
            }
        }
        //剧情变暗关闭
        if (Player._Active)
        {
            if (Player._Item != null)
            {
                if (Input.GetKeyDown(KeyCode.P))
                {
                    // Clearing Stop_B lets the fade below run until BlackShow_0 sets it again.
                    Stop_B = false;
                    ItemUItrue = !ItemUItrue;
                    ItemUI(ItemUItrue);
                }
            }
            else
            {
                if (ItemUItrue)
                {
                    Stop_B = false;
                    ItemUItrue = false;
                    ItemUI(ItemUItrue);
                }
            }
            if (!Stop_B)
            {
                if (ItemUItrue)
                {
                    if (UI != null)
                    {
                        UI.SetActive(false);
                    }
                    _ItemExplain.text = Player._Item.GetComponent<Item>().Explain.ToString();
                    BlackShow_0(0.2f, 0.9f);
                }
                else
                {
                    if (UI != null)
                    {
                        UI.SetActive(true);
                    }
                    BlackShow_0(0.3f, 0f);
                    _ItemExplain.text = string.Empty;
                }
            }
        }
        else
        {
            // While the player is inactive the overlay fades out every frame whatever Stop_B
            // holds.
            ItemUItrue = false;
            BlackShow_0(0.3f, 0f);
            _ItemExplain.text = string.Empty;
        }
        #endregion
    }
    private void FixedUpdate()
    {
        BlackShow_1(bt);
    }
    public void Setting()
    {
        // Only the exact values 1 and 0 are handled, and any other time scale leaves the call
        // without effect.
        if (Time.timeScale == 1f)
        {
            // Setting Stop_B and zeroing Numb_B freeze the overlay fully clear for the whole
            // pause. Resuming does not reopen the item view.
            Stop_B = true;
            _ItemExplain.text = string.Empty;
            Numb_B = 0f;
            Black_0.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
            ItemUItrue = false;
            ItemUI(ItemUItrue);
            if (Player._Item != null)
            {
                Player._Item.GetComponent<Item>().KeepDown(true);
            }
            Time.timeScale = 0f;
            if (UI != null)
            {
                UI.SetActive(false);
            }
            EscMain.SetActive(true);
        }
        else if (Time.timeScale == 0f)
        {
            Time.timeScale = 1f;
            if (UI != null)
            {
                UI.SetActive(true);
            }
            EscMain.SetActive(false);
        }
    }
    public void ItemUI(bool ItemUItrue)
    {
        //开启物品
        if (ItemUItrue)
        {
            // Sets the player's _Stop flag while the enlarged view is open.
            Player._Stop = true;
            if (Player._Item != null)
            {
                // Uses the item's own sprite when it has no separate Pic.
                if (Player._Item.GetComponent<Item>().Pic == null)
                {
                    _Item.GetComponent<SpriteRenderer>().sprite = Player._Item.GetComponent<SpriteRenderer>().sprite;
                }
                else
                {
                    _Item.GetComponent<SpriteRenderer>().sprite = Player._Item.GetComponent<Item>().Pic;
                }
            }
        }
        //关闭大图
        else
        {
            Player._Stop = false;
            _Item.GetComponent<SpriteRenderer>().sprite = null;
        }
    }
    public void BlackShow_0(float BlackTime, float BlackNumb)
    {
        // The rate is recomputed from the remaining gap on each call, so the fade eases out.
        // Example: target 0.9 from 0 over 0.2 s gives 4.5 per second, which is about 0.075 at 60
        // fps. It stops within 0.1 of the target, so the alpha settles near 0.8, not 0.9.
        float gap = BlackNumb - Numb_B;
        float rate = gap / BlackTime;
        if (gap > 0.1 || gap < -0.1)
        {
            Numb_B = Numb_B + Time.deltaTime * rate;
        }
        else
        {
            Stop_B = true;
        }
        Black_0.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, Numb_B);
    }
    public void BlackShow_1(bool _bt)
    {
        if (_bt)
        {
            // At 0.5 per second the fade from 1 to 0 takes about two seconds. Inside FixedUpdate,
            // Time.deltaTime returns the fixed step.
            float rate = 0.5f;
            if (Numb_B_1 > 0f)
            {
                Numb_B_1 = Numb_B_1 - Time.deltaTime * rate;
                Black_1.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, Numb_B_1);
            }
            else
            {
                // Resets for the next fade and clears bt, so each raise of bt plays the fade only
                // once.
                Numb_B_1 = 1f;
                bt = false;
            }
        }
        else
        {
            Numb_B_1 = 1f;
        }
    }
}
