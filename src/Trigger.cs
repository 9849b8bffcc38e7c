/*
 * A Unity 2D trigger object whose behaviour is picked by the tag strings in _Buff. It reacts to
 * items, the player and units touching its collider, and to Use and ChangeWay calls made on it.
 * Update closes a shown picture once the player's T_Target is elsewhere, mutes or unmutes a
 * slotted disk by the player's distance, and advances the animation state. The tags share _Item,
 * _Voice, Point and Condition, each tag reading them in its own way. anBool is a small state
 * counter written by Use and read by AnimeAction.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Trigger : MonoBehaviour
{
    /// <summary>
    /// Every feature tests _Buff.Contains, so one trigger can combine several tags.
    /// </summary>
    public List<string> _Buff;
    /// <summary>
    /// Items match this trigger when their Item.Condition equals this value; ChangeScene also uses
    /// it as the scene name to load.
    /// </summary>
    public string Condition;
    public GameObject Pic;
    public GameObject Point;
    public GameObject Target;
	public List<GameObject> _Item;
    /// <summary>
    /// Parallel to _Item for OnOff: index i holds the state of _Item[i], so it needs at least as
    /// many entries as _Item.
    /// </summary>
    public List<bool> _Active;
    public List<GameObject> _Voice;
	/// <summary>
	/// anBool starts at 1: UseAnimeOneTime lowers it to 0, which starts the anTime countdown and
	/// then sets -1; UseAnime raises it to 2, which fires once and drops back to 1. AnimeAction
	/// uses an[1] and Box uses an[0].
	/// </summary>
	public List<Animator> an; public int anBool = 1;
    public float anTime;

    Player player;
	Public Public;

	public int ClothNumb;
	public int _SitDrection=-1;
	/// <summary>
	/// Distances left and right of this x in which the disk plays; with x=10, LeftF=3 and RightF=2,
	/// it is audible for player x from 7 to 12.
	/// </summary>
	public float LeftF;public float RightF;

	public bool doorLock;

    /// <summary>
    /// Use sets Sign to 1 the first time it runs while Sign is 0; any other value is left as it is.
    /// </summary>
    public int Sign;
    // Use this for initialization
    void Start()
    {
		if (GameObject.Find("Public") != null) {
			Public = GameObject.Find ("Public").GetComponent<Public> ();
		}
		player = GameObject.Find("Player").GetComponent<Player>();
        tag = "Trigger";
		// Point defaults to this object, so every teleport, snap and sound spawn has a position.
		if (Point == null) { Point = gameObject; }

    }

    // Update is called once per frame
    void Update()
    {
        if (player.T_Target != gameObject)
        {
            if (_Buff.Contains("ShowPic"))
            {
                Pic.SetActive(false);
            }
        }
		if (_Buff.Contains ("DiskBox"))
		{
			// Outside the LeftF/RightF window the disk keeps playing, only muted.
			if (_Item.Count > 0 && _Item [0] != null) {
				if (_Item [0].GetComponent<AudioSource> ()) {
					if (player.transform.position.x >= transform.position.x - LeftF) {
						if (player.transform.position.x <= transform.position.x + RightF) {
							_Item [0].GetComponent<AudioSource> ().mute = false;
						} else {
							_Item [0].GetComponent<AudioSource> ().mute = true;
						}
					} else {
						_Item [0].GetComponent<AudioSource> ().mute = true;
					}
				}
			}
		}
        AnimeAction();
    }

    public void ItemTrigger(GameObject I)
    {
        // Lock opens only for a matching item; Condition then becomes this object's name, so the
        // same key stops matching afterwards.
        if (_Buff.Contains("Lock") && I.GetComponent<Item>().Condition == Condition)
        {
			Condition = name;
			foreach (var item in _Item) {
				item.SetActive (!item.activeSelf);
			}
            if (Target != null)
            {
                Target.transform.position = Point.transform.position;
            }
			// A held item that is not a Weapon is put down first, then snapped to Point.
			if (player._Item == I&&!player._Item.GetComponent<Item>()._Buff.Contains("Weapon"))
            {
                I.GetComponent<Item>().KeepDown(true);
            }
			I.transform.position = Point.transform.position;
			if (_Voice.Count > 0)
			{
                GameObject voice = Instantiate(_Voice[0], Point.transform.position, Quaternion.identity);
                Destroy(voice, 1);
            }

        }
    }

    public void ItemStay(GameObject I)
    {
		// Any matching item resting in the collider locks the door, whatever the tags; ItemExit
		// with ChangeWay unlocks it.
		if (I.GetComponent<Item>().Condition == Condition) {
			doorLock = true;
		}
		// Only a falling matching item is taken; it is set to not falling, so later stay calls
		// skip this block. A previous disk in slot 0 is stopped and thrown up and left.
		if (_Buff.Contains("DiskBox") && I.GetComponent<Item>().Condition == Condition&&I.GetComponent<Item>().Falling)
        {
			if (_Item.Count == 0) {_Item.Add (I);} else {
				if (_Item [0] != null) {
					if (_Item [0].GetComponent<AudioSource> ()) {
						_Item [0].GetComponent<AudioSource> ().Stop ();
					}
					_Item [0].GetComponent<SpriteRenderer> ().sortingLayerName = "Item";
					_Item [0].GetComponent<Rigidbody2D> ().gravityScale = 2;
					_Item [0].GetComponent<Rigidbody2D> ().velocity = new Vector3 (0, 2, 0);
					_Item [0].GetComponent<Rigidbody2D> ().AddForce (Vector3.up * 100 + Vector3.left * 120);
					_Item [0].GetComponent<Item> ().Falling = false;
					_Item [0].GetComponent<Item> ().Keeped = false;
					_Item [0] = I;
				} else {
					_Item [0] = I;
				}
			}
			if (_Voice.Count > 0)
			{
                GameObject voice = Instantiate(_Voice[0], Point.transform.position, Quaternion.identity);
                Destroy(voice, 1);
                
			}
			if (I.GetComponent<AudioSource> ()) {
				I.GetComponent<AudioSource> ().Play ();
			}
			I.GetComponent<SpriteRenderer> ().sortingLayerName = GetComponent<SpriteRenderer> ().sortingLayerName;
			I.GetComponent<Rigidbody2D>().gravityScale = 0;
			I.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
			I.transform.position = Point.transform.position;
            I.GetComponent<Item>().Falling = false;
			I.GetComponent<Item> ().Keeped = true;
        }

		// While a matching item stays, the last _Item is hidden and ItemExit shows it again; _Item
		// must not be empty here.
		if (_Buff.Contains("PointBox") && I.GetComponent<Item>().Condition == Condition)
		{
			if (_Item[_Item.Count-1] != null&&_Item [_Item.Count - 1].activeSelf) {
				_Item [_Item.Count - 1].SetActive (false);
			}
			if (I.GetComponent<Item>().Falling)
			{
				// Point's first child is the item already seated; it is thrown out and moved under
				// the player's parent, so Point only ever holds the newest item.
				if (Point.transform.childCount > 0) {
					Point.transform.GetChild (0).GetComponent<Item>().Falling = false;
					Point.transform.GetChild (0).GetComponent<SpriteRenderer> ().sortingLayerName = "Item";
					Point.transform.GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 2;
					Point.transform.GetChild(0).GetComponent<Rigidbody2D>().velocity = new Vector3(0, 2, 0);
					Point.transform.GetChild (0).GetComponent<Rigidbody2D>().AddForce(Vector3.up * 100 + Vector3.left * 120);
					Point.transform.GetChild(0).GetComponent<Item>().Keeped = false;
					Point.transform.GetChild (0).transform.parent = player.transform.parent;
				}
				if (_Voice.Count > 0)
				{
                    GameObject voice = Instantiate(_Voice[_Voice.Count - 1], Point.transform.position, Quaternion.identity);
                    Destroy(voice, 1);
				}
				if (GetComponent<SpriteRenderer> ()) {
					I.GetComponent<SpriteRenderer> ().sortingLayerName = GetComponent<SpriteRenderer> ().sortingLayerName;
				}
				I.GetComponent<Rigidbody2D> ().gravityScale = 0;
				// Parenting to Point is what lets the next drop find this item as child 0.
				I.transform.parent = Point.transform;
				I.GetComponent<Rigidbody2D> ().velocity = new Vector3 (0, 0, 0);
				I.transform.position = Point.transform.position;

				I.GetComponent<Item> ().Falling = false;
			}
		}
    }
	void ItemExit(GameObject I)
	{
		if (_Buff.Contains("PointBox") && I.GetComponent<Item>().Condition == Condition)
		{
			if (_Item[_Item.Count-1] != null&&!_Item [_Item.Count - 1].activeSelf) {
				_Item [_Item.Count - 1].SetActive (true);
			}
		}
		if (_Buff.Contains("ChangeWay") && I.GetComponent<Item>().Condition == Condition) {
			doorLock = false;
		}
	}
    public void Use()
    {
        if (Sign == 0) { Sign = 1;}
        if (_Buff.Contains("ShowPic"))
        {
            Pic.SetActive(!Pic.activeSelf);
        }
		if (_Buff.Contains("ChangeClothes"))
		{
			if (GameObject.Find ("Public")) {
				// Picking other clothes stores the old number in ClothesNumbEd; picking the same
				// ones again resets both to 0. With ClothesNumb 2 and ClothNumb 5: Ed=2, Numb=5;
				// another Use gives 0 and 0.
				if (ClothNumb != Public.ClothesNumb) {
					Public.ClothesNumbEd = Public.ClothesNumb;
					Public.ClothesNumb = ClothNumb;
					GameObject.Find ("Public").GetComponent<Public> ().ChangeClothes ();
					print ("a");
					PlayerPrefs.SetInt ("Clothes", Public.ClothesNumb);
					PlayerPrefs.SetInt ("ClothesEd", Public.ClothesNumbEd);
				} else {
					Public.ClothesNumb = 0;
					Public.ClothesNumbEd = 0;
					GameObject.Find ("Public").GetComponent<Public> ().ChangeClothes ();
					PlayerPrefs.SetInt ("Clothes", 0);
					PlayerPrefs.SetInt ("ClothesEd", 0);
				}
			}
		}
		// anBool only moves while positive, so the one-time path runs once: 1 to 0, then
		// AnimeAction sets -1.
		if (_Buff.Contains ("UseAnimeOneTime")) {
			if (anBool > 0) {
				anBool = anBool - 1;
			}
		} else if (_Buff.Contains ("UseAnime")) {
			if (anBool > 0) {
				anBool = anBool + 1;
			}
		}
		// The slot is set to null, not removed, so _Item keeps one entry and ItemStay fills index
		// 0 again.
		if (_Buff.Contains ("DiskBox")) {
			if (_Item.Count > 0 && _Item [0] != null) {
				if (_Item [0].GetComponent<AudioSource> ()) {
					_Item [0].GetComponent<AudioSource> ().Stop ();
				}
				_Item [0].GetComponent<SpriteRenderer> ().sortingLayerName = "Item";
				_Item [0].GetComponent<Rigidbody2D> ().gravityScale = 2;
				_Item [0].GetComponent<Rigidbody2D> ().velocity = new Vector3 (0, 2, 0);
				_Item [0].GetComponent<Rigidbody2D> ().AddForce (Vector3.up * 100 + Vector3.left * 120);
				_Item [0].transform.parent = player.transform.parent;
				_Item [0].GetComponent<Item> ().Falling = false;
				_Item [0].GetComponent<Item> ().Keeped = false;
				_Item [0] = null;
			}
		}
		if (_Buff.Contains ("ChangeScene")) {
			SceneManager.LoadScene (Condition);
		}
		if (_Buff.Contains ("Sleep")) {
			player.Sleep (true);
		}
		if (_Buff.Contains ("OnOff")) {
			// Null entries are skipped and keep their stored state.
			for (int i = 0; i < _Item.Count; i++) {
				if (_Item [i] != null) {
					_Active [i] = !_Active [i];
					_Item [i].SetActive (_Active [i]);
				}
			}
			if (_Voice.Count > 0) {
                GameObject voice = Instantiate(_Voice[0], Point.transform.position, Quaternion.identity);
                Destroy(voice, 1);
			}
		}
		if (_Buff.Contains ("Box")) {
			if (an.Count > 0) {
				an [0].SetTrigger ("Start");

			}
			if (_Voice.Count > 0) {
                GameObject voice = Instantiate(_Voice[0], Point.transform.position, Quaternion.identity);
                Destroy(voice, 1);
			}
			// Each Use moves the first content to Point and drops it from the list; once empty,
			// only the animation and sound remain.
			if (_Item.Count > 0) {
				_Item [0].transform.position = Point.transform.position;
				_Item.Remove (_Item [0]);
			}
		}
    }
    public void PlayerTrigger()
    {
		// Runs when the player or a unit enters.
		if (_Buff.Contains ("TriggerVoice")) {
			if (_Voice.Count > 0) {
                GameObject voice = Instantiate(_Voice[0], Point.transform.position, Quaternion.identity);
                Destroy(voice, 1);
			}
		}
		if (_Buff.Contains ("TriggerChangeWay")) {
			player.transform.position = Point.transform.position;
		}
    }
    public void PlayerStay()
    {
		
    }
	public void PlayerExit()
	{
		
	}

	/// <summary>
	/// The player moves to Point only while doorLock is false.
	/// </summary>
	public void ChangeWay()
    {
		if (_Buff.Contains ("ChangeWay")) {
			if (!doorLock) {
				player.transform.position = Point.transform.position;
				if (_Voice.Count > 0) {
                    GameObject voice = Instantiate(_Voice[0], Point.transform.position, Quaternion.identity);
                    Destroy(voice, 1);
				}
			} else {
				if (_Voice.Count > 1) {
                    // A locked door plays the second voice, when it has one.
                    GameObject voice = Instantiate(_Voice[1], Point.transform.position, Quaternion.identity);
                    Destroy(voice, 1);
				}
			}
		}
		// _SitDrection sets the facing through x scale; a held item is let go as falling under the
		// player's parent.
		if (_Buff.Contains ("SitWay")) {
			player.Sit ();
			player.transform.localScale = new Vector3 (_SitDrection,1,1);
			player.transform.position = Point.transform.position;
			if (player._Item != null) {
				player._Item.GetComponent<Item>().keep = false;
				player._Item.GetComponent<Item>().Falling = true;
				player._Item.transform.parent = player.transform.parent;
				player._Item = null;
			}
		}
    }

    /// <summary>
    /// A unit passes only while OpenDoor is set, and the flag is cleared so each opening allows one
    /// pass.
    /// </summary>
    public void UnitTrigger(GameObject other)
    {
		if (_Buff.Contains ("TriggerChangeWay")) {
			if (other.GetComponent<Unit> ().OpenDoor) {
				other.transform.position = Point.transform.position;
				other.GetComponent<Unit> ().OpenDoor = false;
			}
		}
    }
    void AnimeAction()
    {
        if (anBool == 0)
        {
            // anTime counts down by frame time, and the trigger fires on the first frame it
            // reaches zero or below.
            if (anTime > 0)
            {
                anTime -= Time.deltaTime;
            }
            if (anTime <= 0)
            {
                an[1].SetTrigger("start");
				if (_Voice.Count > 1) {
                    GameObject voice = Instantiate(_Voice[_Voice.Count-1], transform.position, Quaternion.identity);
                    Destroy(voice, 6);
					
				}
                anBool = -1;
            }
        }
        if (anBool == 2)
        {
			// The UseAnime path fires on the frame after Use and returns anBool to 1, so it can
			// fire again.
			an[1].SetTrigger ("start");
			if (_Voice.Count > 1) {
                GameObject voice = Instantiate(_Voice[_Voice.Count-1], transform.position, Quaternion.identity);
                Destroy(voice, 6);     
			}
			anBool -= 1;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
		
		// Units share the player's enter logic but have their own stay logic.
		if (other.tag == "Player"||other.tag == "Unit") {
			PlayerTrigger ();
		}
		if (other.tag == "Item") {
			ItemTrigger(other.gameObject);
		}
    }
    /// <summary>
    /// Stay runs every physics step while overlapping, so ItemStay and UnitTrigger repeat until
    /// their own flags stop them.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
		if (other.tag == "Unit") {
			UnitTrigger (other.gameObject);
		}
		if (other.tag == "Player") {
			PlayerStay ();
		}
		if (other.tag == "Item") {
			ItemStay (other.gameObject);
		}
    }
	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Item") {
			ItemExit (other.gameObject);
		}
	}
}
