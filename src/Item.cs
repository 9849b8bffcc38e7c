/*
 * Drives a 2D pickup object whose behaviour is chosen by the strings in _Buff. Start sets layers,
 * tag and sorting layer, and caches the player, the rigidbody and its starting gravity. Update
 * keeps contents pinned to Point, keeps a held item on its hand anchor, and handles falling, timed
 * removal and the cooking timer. KeepDown and Use are called from outside to pick up, drop or use
 * the item; they read and write the player's _Item and _ankeep fields. Physics callbacks route
 * contacts into Box_In, TriggerItem, HitBack, Box_Out and Cook, which share the _Item and OnOff
 * lists and the Falling, keep and Keeped flags. KeepDown, Use and the falling branch of Update
 * need the player, rig and Gravity values that Start sets.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Pickup behaviour switched by tags in _Buff ("Gun", "Weapon", "WaistTake", "Food", "Box",
/// "PointBox", "Viscidity", "HoldItem", "Cook" and others). An item tagged "Trigger" skips setup,
/// so player, rig and fallLayer stay unset and the pickup paths must not run for it.
/// </summary>
public class Item : MonoBehaviour
{
	/// <summary>
	/// Every branch tests this list with Contains, so the set of strings selects behaviour and
	/// their order does not matter.
	/// </summary>
	public List<string> _Buff;
	/// <summary>
	/// Box_In's PointBox branch accepts an item only if that item's _Buff contains this string.
	/// OnTriggerStay2D compares it with the other collider's tag, and several branches compare it
	/// with "Fire" or "Water".
	/// </summary>
	public string Condition;
	public string Explain;
	public Sprite Pic;
	//소리 관련
	public List<GameObject> Voice;
	/// <summary>
	/// Cook shows this once ZaTime runs out while heat is on, and hides it once ZaTime climbs back
	/// to 5 while heat is off.
	/// </summary>
	public GameObject Effect;
	/// <summary>
	/// Anchor for pinned contents, the gun's muzzle effects and its raycast origin.
	/// </summary>
	public GameObject Point;
	//들어있는 오브젝트 순위대로
	public List<GameObject> _Item;
	/// <summary>
	/// For WaistTake, entry i mirrors _Item[i], so this list must be at least as long as _Item.
	/// Cook and PointBox read only OnOff[0] as the heat flag.
	/// </summary>
	public List<bool> OnOff;
	
	//플레이어가 든 상태
	public bool Keeped;
	//떨어지는
	public bool Falling;
	//들림
	public bool keep;
	/// <summary>
	/// Assigned only when a Rigidbody2D exists, yet KeepDown, Use and the falling branch of Update
	/// use it unchecked.
	/// </summary>
	private Rigidbody2D rig;
	//중력
	private float Gravity;
	//Gun
	public int AmmoNumb;
	public int _Atk;
	//Player
	private Player player;
	//lay
	private string fallLayer;
	
	public float Length;
	public float Width;
	
	/// <summary>
	/// While true, Update counts DestroyTime down. At zero the object is released and moved to
	/// "BoxPoint" rather than destroyed. Example: Food Use sets this flag; with DestroyTime 3, the
	/// item leaves the hand after about 3 seconds of frames.
	/// </summary>
	public bool SelfDestroy;
	public float DestroyTime;
	
	/// <summary>
	/// Has several roles. A Weapon swing sets it to 5. On a cooker it is the heat timer, counting
	/// down while OnOff[0] is on and back up to 5 while off. On FreshFood contents it is the
	/// cooking time, reset to 15 once done.
	/// </summary>
	public float ZaTime;
	
	void Start ()
	{
		// Trigger items skip all setup; only the Point fallback below still runs for them.
		if(!_Buff.Contains("Trigger"))
		{
			
			//처음 아이템 레이어 설정
			//들어있는 오브젝트도 같이
			if (this.tag == "Item" && transform.GetChild(0) != null)
			{
				// Child 0 holds the collider that KeepDown and the falling branch switch between
				// trigger and solid. The child goes on the "Item" layer while the root goes on
				// "House".
				transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Item");
			}
			this.gameObject.layer = LayerMask.NameToLayer("House");
			//시작할때 태그 설정해줌
			//탈착시 물체 구분때매 필요함
			if (_Buff.Contains ("Trigger"))
			{
				this.tag = "Trigger";
			}
			else
			{
				this.tag = "Item";
			}
			// fallLayer is set only for objects with a SpriteRenderer; otherwise it stays null.
			if (this.GetComponent<SpriteRenderer> ())
			{
				if (this.GetComponent<SpriteRenderer> ().sortingLayerName == "Default")
				{
					this.GetComponent<SpriteRenderer> ().sortingLayerName = "Item";
					// fallLayer is the layer restored while falling. Both "Default" and "Decorate"
					// map back to "Item".
					fallLayer = "Item";
				} 
				else if (this.GetComponent<SpriteRenderer> ().sortingLayerName == "Decorate")
				{
					fallLayer = "Item";
				}
				else
				{
					fallLayer = this.GetComponent<SpriteRenderer> ().sortingLayerName;
				}
			}
			
			//플레이어와 물리와 중력
			if (GameObject.FindWithTag("Player") != null)
			{
				// Cached once, so a player tagged "Player" must exist when this Start runs.
				player = GameObject.FindWithTag("Player").GetComponent<Player>();
			}
			if(GetComponent<Rigidbody2D>())
			{
				rig = GetComponent<Rigidbody2D>();
				Gravity = rig.gravityScale;
			}
		}
		if (Point == null)
		{
			Point = this.gameObject;
		}
	}
	
	void Update ()
	{
		//안에 든게 있으면 위치를 포인트로 고정
		if(_Item.Count > 0 && _Item[0] != null && _Item[0].GetComponent<Item>() && _Item[0].GetComponent<Item>().Keeped)
		{
			// Only a content marked Keeped, as set by TriggerItem or PointBox, is pinned. It is
			// reparented beside Point, takes this object's sorting layer so it draws with its
			// holder, and snaps to Point every frame.
			_Item[0].transform.parent = Point.transform.parent;
			
			if (this.GetComponent<SpriteRenderer> ())
			{
				_Item [0].GetComponent<SpriteRenderer> ().sortingLayerName = this.GetComponent<SpriteRenderer> ().sortingLayerName;
			}
			
			_Item[0].transform.position = Point.transform.position;
		}
		
		if(!_Buff.Contains("Trigger"))
		{
			//자기 레이어에 맞게 바꿈
			if (this.GetComponent<SpriteRenderer> () && this.transform.parent != null && this.transform.parent.GetComponent<SpriteRenderer> ())
			{
				// Visibility follows the parent's renderer, so an item parented under a hidden
				// holder hides with it.
				this.GetComponent<SpriteRenderer> ().enabled = this.transform.parent.GetComponent<SpriteRenderer> ().enabled;
			}
			
			//플레이어 손에 들때
			if (player._Item == this.gameObject)
			{
				if (this.GetComponent <SpriteRenderer> ())
				{
					this.GetComponent <SpriteRenderer> ().enabled = true;
				}
				Falling = false;
				// The parent here is the hand anchor that KeepDown chose, so the item tracks the
				// hand every frame, and any fall is cancelled while held.
				this.transform.position = transform.parent.transform.position;
			} 
			
			//떨어질때
			if (Falling)
			{
				// The child collider turns solid so the item can land; OnCollisionEnter2D clears
				// Falling on the first contact.
				transform.GetChild(0).GetComponent<Collider2D>().isTrigger = false;
				if (this.GetComponent <SpriteRenderer> () && this.GetComponent <SpriteRenderer> ().sortingLayerName != "Item")
				{
					// The sorting layer recorded in Start is restored, unless it is already
					// "Item".
					this.GetComponent <SpriteRenderer> ().sortingLayerName = fallLayer;
				}
				// A fall that begins with no gravity, as from the hand when seated, takes 2; the
				// gravity that KeepDown or Use restored stays.
				if (rig.gravityScale == 0)
				{
					rig.gravityScale = 2;
				}
			}
			
			if (_Item.Contains(null))
			{
				// Removes one null entry per frame.
				_Item.Remove(null);
			}
		}
		
		if(SelfDestroy)
		{
			DestroyTime -= Time.deltaTime;
			
			if(DestroyTime <= 0)
			{
				// If the item is in the hand, the hand state is cleared before the drop;
				// KeepDown(true) also resets player._Item.
				if (player._Item == this.gameObject)
				{
					player._Item = null;
					player._ankeep = 0;
					KeepDown(true);
				}
				
				// Parked at the "BoxPoint" object, and the flags are cleared so the countdown does
				// not fire again until SelfDestroy is set anew.
				this.transform.position = GameObject.Find("BoxPoint").transform.position;
				keep = false;
				Falling = false;
				SelfDestroy = false;
			}
		}
		
		if(_Buff.Contains("PointBox"))
		{
			// A PointBox runs its cooking timer every frame, with OnOff[0] as the heat flag that
			// the Fire trigger callbacks set.
			Cook(OnOff[0]);
		}
	}

	/// <summary>
	/// With drop true the item is released into the world. With drop false it is picked up, unless
	/// it is Keeped, meaning held by another container.
	/// </summary>
	public void KeepDown (bool drop)
	{
		if(!_Buff.Contains("Trigger"))
		{
			//떨어트리기
			if (drop)
			{
				// Re-enables the root collider that a Weapon pickup disabled.
				GetComponent<Collider2D>().enabled = true;
				keep = false;
				
				transform.GetChild(0).GetComponent<Collider2D>().isTrigger = false;
				rig.simulated = true;
				rig.velocity = new Vector3(0, 0, 0);
				
				transform.rotation = Quaternion.Euler(0, 0, 0);
				
				Falling = true;
				
				player._ankeep = 0;
				
				transform.localScale = new Vector3(1,1,1);
				// Reset to unit scale and reparented to the player's parent, so the item leaves
				// the hand hierarchy.
				transform.parent = player.gameObject.transform.parent;
				
				// Example: a Start gravity of 0 becomes 2 and 1.5 stays 1.5; a small upward push
				// of 100 follows.
				if (Gravity == 0)
				{
					rig.gravityScale = 2;
				}
				else
				{
					rig.gravityScale = Gravity;
				}
				rig.AddForce (Vector3.up * 100);
				player._Item = null;
			}
			//들기
			else if (!Keeped)
			{
				keep = true;
				
				if (this.GetComponent<SpriteRenderer> ())
				{
					this.GetComponent<SpriteRenderer> ().sortingLayerName = "Player";
				}
				
				// Gravity off, velocity cleared and rotation frozen so the item follows its anchor
				// without drifting.
				rig.gravityScale = 0;
				rig.velocity = new Vector3(0, 0, 0);
				transform.rotation = Quaternion.Euler(0, 0, 0);
				rig.freezeRotation = true;
				
				//허리에 들때
				if(_Buff.Contains("Gun"))
				{
					transform.parent = player._WaistKeepWay.gameObject.transform;
					transform.position = player._WaistKeepWay.transform.position;
					transform.rotation = transform.parent.rotation;
				}
				//박기
				else if(_Buff.Contains("Weapon"))
				{
					// A held weapon disables its root collider and turns its child into a trigger,
					// so it overlaps items and drives their HitBack.
					GetComponent<Collider2D>().enabled = false;
					transform.GetChild(0).GetComponent<Collider2D>().isTrigger = true;
					player._ankeep = 1;
					transform.parent = player._HandKeepWay.gameObject.transform;
					transform.position = player._HandKeepWay.transform.position;
					transform.rotation = transform.parent.rotation;
				}
				else if(_Buff.Contains("WaistTake"))
				{
					transform.parent = player._LeftkeepWay.gameObject.transform;
					transform.position = player._LeftkeepWay.transform.position;
					transform.rotation = transform.parent.rotation;
				}
				//보통 들때
				else
				{
					player._ankeep = 1;
					transform.position = player._HandKeepWay.transform.position;
					transform.parent = player._HandKeepWay.transform;
				}
			}
		}
	}
	
	/// <summary>
	/// Only the first match among Gun, Weapon, WaistTake and Food runs; otherwise the item is
	/// thrown. The PointBox and HoldItem blocks at the end run after whichever branch ran.
	/// </summary>
	public void Use ()
	{
		//총류
		if (_Buff.Contains ("Gun"))
		{
			if (AmmoNumb > 0)
			{
				AmmoNumb --;
				// Recoil pushes the player against the facing, given by the sign of localScale.x.
				// With scale.x 1 the force is (-110, 70).
				player.transform.GetComponent<Rigidbody2D> ().velocity = new Vector3(0, 0, 0);
				player.transform.GetComponent<Rigidbody2D> ().AddForce (Vector3.left * player.transform.localScale.x * 110 + Vector3.up * 70);
				player._CD[0] = 0.5f;
				//탄 발사 연출
				if (_Item.Count > 0)
				{
					foreach (GameObject i in _Item)
					{
						// Each content is spawned as a muzzle effect at Point, scaled 4 with x
						// mirrored by facing, and destroyed after 0.1 s.
						GameObject shot = GameObject.Instantiate (i,Point.transform.position,Quaternion.identity);
						shot.transform.localScale = new Vector3(4 * player.transform.localScale.x,4,4);
						Destroy(shot,0.1f);
					}
				}
				
				// The ray has no length limit and RaycastAll returns every hit, so each Unit along
				// the line takes Hurt(2). DrawLine only shows the first 40 units in the editor.
				RaycastHit2D[] hit =  Physics2D.RaycastAll(Point.transform.position, Vector3.right *player.transform.localScale.x);
				
				Debug.DrawLine(Point.transform.position, Point.transform.position + Vector3.right *player.transform.localScale.x * 40);
				
				foreach(var h in hit)
				{
					print (h.collider.name);
					if(h.collider.gameObject.GetComponent<Unit>())
					{
						// The hit unit is turned toward the shooter: a unit to the right gets
						// scale.x -1.
						if (h.collider.gameObject.transform.position.x > transform.position.x)
						{
							h.collider.gameObject.transform.localScale = new Vector3(-1,1,1);
						}
						else 
						{
							h.collider.gameObject.transform.localScale = new Vector3(1,1,1);
						}
						h.collider.gameObject.GetComponent<Unit>().Hurt(2);
					}
				}
				
				if (Voice.Count > 2)
				{
					GameObject voice = GameObject.Instantiate (Voice[2],transform.position,Quaternion.identity );
					
					Destroy (voice, 1) ;
				}
			}
			//불발
			else
			{
				if (Voice.Count > 3)
				{
					GameObject voice = GameObject.Instantiate (Voice[3],transform.position,Quaternion.identity );
					
					Destroy (voice, 1) ;
				}
			}
		}
		//근거리 무기
		else if (_Buff.Contains("Weapon"))
		{
			// The swing re-enables the root collider that the pickup disabled, and triggers the
			// player's "attack" animation.
			ZaTime = 5;
			
			if (Voice.Count > 1)
			{
				GameObject voice = GameObject.Instantiate (Voice[1],transform.position,Quaternion.identity );
				
				Destroy (voice, 1) ;
			}
			GetComponent<Collider2D>().enabled = true;
			rig.simulated = true;
			player._CD[0] = 0.5f;
			player.GetComponent<Animator>().SetTrigger("attack");
		}
		//허리에 찬 도구
		else if (_Buff.Contains("WaistTake"))
		{
			if (Voice.Count > 0)
			{
				GameObject voice = GameObject.Instantiate (Voice[0],transform.position,Quaternion.identity );
				
				Destroy (voice, 1) ;
			}
			
			//_Item가 켜진 것을 기억함
			for (int i = 0;i < _Item.Count ;i++ )
			{
				// Each flag and its entry's active state flip together, so the two lists stay in
				// step.
				OnOff[i] = !OnOff[i];
				_Item[i].SetActive(OnOff[i]);
			}
		}
		//먹는 작용
		else if (_Buff.Contains("Food"))
		{
			// The SelfDestroy guard stops a second bite while the removal timer runs;
			// player._ankeep is set to 2.
			if (!SelfDestroy)
			{
				if (Voice.Count > 1)
				{
					GameObject voice = GameObject.Instantiate (Voice[1],transform.position,Quaternion.identity );
					
					Destroy (voice, 1) ;
				}
				player.PlayerState ("Happy");
				player._ankeep = 2;
				SelfDestroy = true;
			}
		}
		//일반 던지기
		else 
		{
			// A throw mirrors the drop in KeepDown, but the gravity fallback is 1 and the force is
			// sideways. Facing -1 gives (-400, 100).
			GetComponent<Collider2D>().enabled = true;
			keep = false;
			rig.simulated = true;
			Falling = true;
			player._ankeep = 0;
			transform.parent = player.gameObject.transform.parent;
			
			if (Gravity == 0)
			{
				rig.gravityScale = 1;
			}
			else
			{
				rig.gravityScale = Gravity;
			}
			rig.AddForce (Vector3.up * 100 + Vector3.right *player.transform.localScale.x  * 400);
			player._Item = null;
			
			//수건 건들여진 놈 돌려준다
			if (_Buff.Contains ("Viscidity") && _Item.Count > 0)
			{
				// A Viscidity item releases what it holds as it is thrown: the held item gets
				// gravity 2, a small upward push, and is no longer Keeped.
				_Item[0].GetComponent<Rigidbody2D>().gravityScale = 2;
				_Item[0].transform.SetParent(player.transform.parent);
				_Item[0].GetComponent<Item>().Keeped = false;
				_Item[0].transform.rotation = Quaternion.Euler(0, 0, 0);
				_Item[0].GetComponent<Rigidbody2D>().velocity = new Vector3(0,0,0);
				_Item[0].GetComponent<Rigidbody2D> ().AddForce (Vector3.up * 100);
				_Item.Remove(_Item[0]);
			}
		}
		
		if (_Buff.Contains ("PointBox") && _Item.Count > 0 && _Item[0] != null)
		{
			if( _Item[0].GetComponent<AudioSource>())
			{
				_Item [0].GetComponent<AudioSource> ().Stop ();
			}
			// The PointBox ejects content 0 toward the facing with a force of (350·facing, 100).
			// Keeped is cleared so Update stops pinning it, and Falling is cleared so it runs no
			// landing logic.
			_Item[0].GetComponent<SpriteRenderer>().sortingLayerName = "Item";
			_Item[0].GetComponent<Rigidbody2D> ().gravityScale = 2;
			
			_Item[0].GetComponent<Rigidbody2D>().velocity = new Vector3(0,2,0);
			_Item[0].GetComponent<Rigidbody2D> ().AddForce (Vector3.up * 100 + player.transform.localScale.x * Vector3.right * 350);
			_Item[0].GetComponent<Item> ().Falling = false;
			_Item[0].transform.parent = player.transform.parent;
			_Item[0].GetComponent<Item> ().Keeped = false;
			_Item.Remove (_Item[0]);
		}
		
		if (_Buff.Contains("HoldItem") && Condition == "Fire" && _Item[0] != null)
		{
			_Item[0].SetActive(false);
		}
	}
	
	//이 아이템 안에 넣을 때
	void Box_In (GameObject I)
	{
		//놓아두는 대
		if (_Buff.Contains ("PointBox")  && I.GetComponent<Item>()._Buff.Contains(Condition) && I.GetComponent<Item>().Falling)
		{
			// Falling is cleared at the end of this block, so later stay callbacks for the same
			// item skip it.
			if (!_Item.Contains(I))
			{
				_Item.Add(I);
			}
			
			if (Voice.Count > 1)
			{
				GameObject voice = GameObject.Instantiate (Voice[1],transform.position,Quaternion.identity );
				
				Destroy (voice, 1) ;
			}
			
			if (I.GetComponent<AudioSource>())
			{
				I.GetComponent<AudioSource> ().Play ();
			}
			
			I.GetComponent<SpriteRenderer>().sortingLayerName = this.GetComponent<SpriteRenderer>().sortingLayerName;
			I.GetComponent<Rigidbody2D>().gravityScale = 0;
			I.GetComponent<Rigidbody2D>().velocity = new Vector3(0,0,0);
			I.GetComponent<Item>().Falling = false;
			I.GetComponent<Item>().Keeped = true;
		}
		//박스 기능
		if (_Buff.Contains ("Box") && I.GetComponent<Item>().Falling)
		{
			//포이즌박스 처럼
			if(I.GetComponent<Item>()._Buff.Contains("HoldItem") && I.GetComponent<Item>().Condition == "Fire" && I.GetComponent<Item>()._Item[0] != null )
			{
				I.GetComponent<Item>()._Item[0].SetActive(false);
			}
			
			// "Big" items are never boxed. Others must be above the box, so only items that drop
			// in from above are taken.
			if (I.GetComponent<Item>()._Buff.Contains("Big"))
			{
			}
			else if (I.transform.position.y > transform.position.y && !_Item.Contains (I.gameObject))
			{
				if (Voice.Count > 1)
				{
					GameObject voice = GameObject.Instantiate (Voice[1],transform.position,Quaternion.identity );
					
					Destroy (voice, 1) ;
				}
				_Item.Add(I.gameObject);
				
				// Boxed items are parked at "BoxPoint" under that object's parent and given an
				// opaque white tint; Box_Out brings them back.
				I.gameObject.transform.position = GameObject.Find ("BoxPoint").transform.position;
				I.GetComponent<SpriteRenderer>().color = new Color (1f, 1f, 1f, 1f);
				I.GetComponent<Item>().Falling = false;
				I.gameObject.transform.parent = GameObject.Find ("BoxPoint").transform.parent;
			}
		}
		
		//총 전용
		if(_Buff.Contains("Gun"))
		{
			// Ammo merges when either the gun or the ammo is falling. The ammo's count is added,
			// and moving the ammo away ends the overlap, so it is counted once.
			if(I.GetComponent<Item>().Falling || Falling)
			{
				if(!_Item.Contains(I) && I.GetComponent<Item>()._Buff.Contains("Ammo"))
				{
					if (Voice.Count > 1)
					{
						GameObject voice = GameObject.Instantiate (Voice[1],transform.position,Quaternion.identity );
						
						Destroy (voice, 1) ;
					}
					AmmoNumb += I.GetComponent<Item>().AmmoNumb;
					
					I.transform.position = GameObject.Find ("BoxPoint").transform.position;
				}
			}
		}
	}

	void Box_Out ()
	{
		// Random.Range on ints excludes the max, giving -1, 0 or 1. The loop rejects 0, so way is
		// ±1 for a left or right toss.
		int way = UnityEngine.Random.Range (-1, 2);
		
		while (way == 0)
		{
			way = UnityEngine.Random.Range (-1, 2);
		}
		
		if (_Buff.Contains ("Box") && _Item.Count > 0)
		{
			_Item[_Item.Count-1].transform.localScale = new Vector3(1,1,1);
			_Item[_Item.Count-1].transform.position = transform.position + new Vector3(0,1,0);
			// The last boxed item reappears one unit above. With way 1 the force is (-120, 100).
			_Item[_Item.Count-1].GetComponent<Rigidbody2D> ().AddForce (Vector3.up * 100 + Vector3.left * way * 120);
			_Item.Remove (_Item[_Item.Count-1] );
		}
	}
	
	//손 근처에 물체가 오면 떨어짐
	void HitBack (GameObject t)
	{
		// A HitBack item is knocked off when a held weapon's trigger touches it and it is neither
		// contained nor already falling. The push follows the player's facing at (200·facing,
		// 200), and Falling lets the next collision run the landing logic.
		if(_Buff.Contains("HitBack") && !Keeped && t.GetComponent<Item>().keep && t.GetComponent<Item>()._Buff.Contains("Weapon") && !Falling)
		{
			rig.AddForce(Vector3.right * player.transform.localScale.x * 200 + Vector3.up * 200);
			Falling = true;
			
			//수건
			if (_Buff.Contains("HoldItem") && _Item[0] != null)
			{
				_Item[0].SetActive(false);
			}
		}
	}
	
	void CollitionEnter ()
	{
		// On landing, every content toggles its active state.
		if (_Buff.Contains("CollitionAnime") && _Item.Count > 0)
		{
			foreach (GameObject i in _Item)
			{
				i.SetActive(!i.activeSelf);
			}
		}
	}
	
	void TriggerItem (GameObject I)
	{
		// Viscidity sticks one Small item to Point; _Item.Count < 1 caps it at one.
		if(_Buff.Contains("Viscidity") && !Falling && I.GetComponent<Item>()._Buff.Contains("Small") && _Item.Count < 1)
		{
			//들고있으면
			if (player._Item == I)
			{
				// If the grabbed item was in the player's hand, it is dropped first so the hand
				// releases it; the grab below then sets its parent and gravity.
				I.GetComponent<Item>().KeepDown(true);
			}
			// The held item is pinned: it is parented to Point, gravity 0, and Keeped, so other
			// holders skip it.
			I.GetComponent<Item>().Falling = false;
			I.GetComponent<Rigidbody2D>().velocity = new Vector3(0,0,0);
			I.transform.position = Point.transform.position;
			I.transform.SetParent(Point.transform);
			I.GetComponent<Rigidbody2D>().gravityScale = 0;
			I.GetComponent<Item>().Keeped = true;
			_Item.Add(I);
		}
	}
	
	/// <summary>
	/// Heat on: ZaTime runs down and the effect appears at zero. Heat off: ZaTime climbs back to 5
	/// and the effect hides. Example: from 5, about five seconds of heat show the effect.
	/// </summary>
	void Cook (bool onoff)
	{
		if (onoff)
		{
			if (ZaTime > 0)
			{
				ZaTime -= Time.deltaTime;
			}
			else
			{
				Effect.SetActive(true);
			}
			
			if (_Item.Count > 0 && _Item[0].GetComponent<Item>()._Buff.Contains("FreshFood"))
			{
				if (_Item[0].GetComponent<Item>().ZaTime > 0)
				{
					_Item[0].GetComponent<Item>().ZaTime -= Time.deltaTime;
					
					//썩기전 단계화
					//익을떄
					if (_Item[0].GetComponent<Item>().ZaTime < 7)
					{
						// Below 7 seconds left, each frame lerps the colour toward orange by
						// deltaTime/7.
						_Item[0].GetComponent<SpriteRenderer>().color = Color.Lerp(_Item[0].GetComponent<SpriteRenderer>().color ,new Color(1f, 88f/255, 0, 1f), Time.deltaTime/7);
					}
				}
				else
				{
					// When done, the food is released to "BoxPoint" and its timer reset to 15. Its
					// own content 0 is then forced Falling and passed through this holder's
					// Box_In, rescaled by both x scales, and removed from the food, so the food
					// must hold at least one content.
					var o = _Item[0];
					o.GetComponent<Item>().Keeped = false;
					o.GetComponent<SpriteRenderer>().sortingLayerName = "Item";
					o.GetComponent<Rigidbody2D>().gravityScale = 2;
					o.GetComponent<Item>().Falling = false;
					o.transform.parent = player.transform.parent;
					o.transform.position = GameObject.Find ("BoxPoint").transform.position;
					_Item.Remove(o);
					
					o.GetComponent<Item>().ZaTime = 15;
					//박스 기능 쌔벼옴
					//넣고
					o.GetComponent<Item> ()._Item[0].GetComponent<Item>().Falling = true;
					Box_In(o.GetComponent<Item> ()._Item[0]);
					//원래 꺼 크기 조절
					o.GetComponent<Item> ()._Item[0].transform.localScale  = new Vector3(transform.localScale.x* o.transform.localScale.x,1,1);
					//뺀다
					o.GetComponent<Item> ()._Item.Remove(o.GetComponent<Item>()._Item[0]);
				}
			}
		}
		else if(ZaTime < 5)
		{
			ZaTime += Time.deltaTime;
		}
		else
		{
			Effect.SetActive(false);
		}
	}
	
	void OnCollisionEnter2D (Collision2D other)
	{
		//벽에 부딪혔을 때
		if (Falling)
		{
			// Landing logic runs only on the first contact after a fall, because Falling is
			// cleared at the end.
			CollitionEnter ();
			
			if (_Buff.Contains ("HoldItem") && Condition == "Water" && _Item[0] != null)
			{
				_Item[0].SetActive(false);
			}
			
			if (Voice.Count > 0)
			{
				GameObject voice = GameObject.Instantiate (Voice[0],transform.position,Quaternion.identity );
				
				Destroy (voice, 1) ;
			}
			
			// One boxed item is ejected per landing.
			Box_Out ();
			Falling = false;
		}
	}
	
	void OnTriggerEnter2D (Collider2D other)
	{
		//물에 빠졌을때
		if (other.tag == "Water" && Condition == "Fire" && _Item.Count > 0 && _Item[0] != null)
		{
			_Item[0].SetActive(false);
		}

		//요리하는곳
		if (_Buff.Contains("Cook") && other.tag == "Fire")
		{
			// Paired with OnTriggerExit2D, which clears the flag, so OnOff[0] is true only while
			// overlapping a Fire collider.
			OnOff[0] = true;
		}

		if (other.tag == "Item")
		{
			// TriggerItem runs before HitBack, so a Viscidity grab happens before any knock-back.
			TriggerItem(other.gameObject);
			HitBack(other.gameObject);
		}
		
		if (other.tag == "Scene")
		{
			// The item adopts a scene's layer on entry; OnTriggerExit2D puts it back on "House"
			// unless the player holds it.
			this.gameObject.layer = other.gameObject.layer;
		}
	}
	
	void OnTriggerStay2D (Collider2D other)
	{
		//컨디션이 같은것이 담김
		if (_Buff.Contains("HoldItem") && Condition == other.tag && _Item[0] != null)
		{
			// Content 0 shows while the holder stays inside a collider whose tag equals Condition.
			_Item[0].SetActive(true);
		}
		
		if (other.tag== "Item")
		{
			Box_In(other.gameObject);
		}
		
		if(other.tag == "Scene" && !keep)
		{
			// A free item is parented to the scene it rests in; items flagged keep stay on the
			// hand.
			transform.parent = other.transform;
		}
	}
	
	void OnTriggerExit2D (Collider2D other)
	{
		if (_Buff.Contains("Cook") && other.tag == "Fire")
		{
			OnOff[0] = false;
		}
		
		if (other.tag == "Scene" && player._Item != this.gameObject)
		{
			this.gameObject.layer = LayerMask.NameToLayer ("House");
		}
	}
}
