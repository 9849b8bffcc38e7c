/*
 * Builds every scene of the game in code: Register hands the engine one builder per scene name,
 * and when a scene loads, its builder creates the objects, components and field values that the
 * game scripts look up. Every builder goes through the same small factories (Obj, Pic, Box, Sound,
 * Floor and the Make helpers), which fix where each kind of object stands relative to its floor
 * and which colliders and bodies it gets. Builders wire objects to one another through public
 * fields and lists, such as a trigger's _Item and _Voice or the story's lists, filling each list
 * in the order written.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code as the engine would load them: the objects and components that
/// the scripts look up, with the field values a scene holds. Art and sounds are blank placeholders.
/// On each floor the player stands at y = floor - 2.04, items rest at floor - 2, units at floor - 1.6
/// and triggers at floor - 1.5, over a "Land" whose top is at floor - 2.5.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set by the first Register call so that later calls add nothing; the test base calls Register
    /// before every test.
    /// </summary>
    static bool registered;

    /// <summary>Registers the builders in build order: 0 "Start", 1 "Home", then the others.</summary>
    public static void Register()
    {
        // A second call returns here, so each scene name is added only once.
        if (registered)
        {
            return;
        }
        registered = true;
        // The order of these calls is the build order, and SceneManager.LoadScene(int) resolves an
        // index to a name through it, so Start must stay first and Home second.
        Engine.AddScene("Start", Splash);
        Engine.AddScene("Home", Home);
        Engine.AddScene("Loading", Loading);
        Engine.AddScene("_1", Level);
        Engine.AddScene("Afterword", Afterword);
    }

    static void Splash()
    {
        GameObject logo = Pic("Logo", 0, 0);
        Pic("LogoText", 0, -1, logo);
        logo.AddComponent<danrudanchu>().UI = Obj("UI", 0, -3);
    }

    static void Loading()
    {
        Obj("Loading", 0, 0).AddComponent<publicScence>();
    }

    static void Afterword()
    {
        _Home home = Obj("Afterword", 0, 0).AddComponent<_Home>();
        home.text = Obj("Page", 0, 0).AddComponent<Text>();
        home.Voice = Sound("Click");
    }

    /// <summary>
    /// The home room, left to right: the wardrobe (x -4), the player (0), two cartridges (2.5 and
    /// 4.5), the game machine (7.5) under the TV, and GameStart (10).
    /// </summary>
    static void Home()
    {
        // Floor(0) puts the Land's top at -2.5, just under the player at y -2 and the items at -2.
        Floor(0);
        MakePlayer(0, -2);
        CameraScr camera = MakeCamera(0, -2);
        Obj("Public", 0, 0).AddComponent<Public>();
        // Placed at y -100, far below every floor.
        GameObject boxPoint = Obj("BoxPoint", 0, -100);
        Trigger wardrobe = MakeTrigger("Wardrobe", -4, 0, "ChangeClothes");
        wardrobe.ClothNumb = 1;

        Story_Home home = Obj("Story_Home", 0, 0).AddComponent<Story_Home>();
        home.BoxPoint = boxPoint;
        home.CS = camera;
        GameObject tv = Pic("GameTv", 7.5f, 1);
        home.GameTvPoint = Obj("GameTvPoint", 7.5f, 1, tv);
        Trigger machine = MakeTrigger("GameMachine", 7.5f, 0, "PointBox");
        machine.Condition = "GameCard";
        // The chained assignment makes the machine's Point and the story's GameMachinPoint the
        // same object, a child of the machine.
        machine.Point = home.GameMachinPoint = Obj("GameMachinPoint", 7.5f, -1.7f, machine.gameObject);
        machine._Item.Add(Pic("MachineLight", 7.5f, -1, machine.gameObject));
        machine._Voice.Add(Sound("CardIn"));
        home.GameStart = MakeTrigger("GameStart", 10, 0, "GameStart").gameObject;
        // For i = 1 the card lies at x 2.5 and for i = 2 at 4.5, and each card's screen picture
        // goes into GameScream at the same index as the card in GameCard.
        for (int i = 1; i <= 2; i++)
        {
            Item card = MakeItem("GameCard_" + i, 0.5f + 2 * i, 0);
            card.Condition = "GameCard";
            card.Explain = "卡带 " + i;
            home.GameCard.Add(card.gameObject);
            home.GameScream.Add(Pic("GameScreen_" + i, 0, -100));
        }
    }

    /// <summary>
    /// The level. The ground floor runs from the bed (x -86) past the intro spot (-84.02) to the
    /// doors at 3 and 6; each exit has a floor of its own, 10 apart, reached by a door and left by
    /// a door back.
    /// </summary>
    static void Level()
    {
        Floor(0);
        Player player = MakePlayer(-84.02f, -2.04f);
        MakeCamera(-84.02f, -2.04f);
        Obj("Public", 0, 0).AddComponent<Public>();
        Pic("moon", 0, -15);
        GameObject boxPoint = Obj("BoxPoint", 0, -100);
        // At the player's standing height on the ground floor, -2.04.
        GameObject sleepPoint = Obj("SleepPoint", -86, -2.04f);
        GameObject enemyPoint = Obj("EnemyPoint", -3, -2.6f);

        // The bed, the tutorial's crowbar and door, and the cupboard that drops the key for the lock.
        Trigger bed = MakeTrigger("Bed", -86, 0, "SitWay", "Sleep");
        bed.Point = sleepPoint;
        Item crowbar = MakeItem("crowbar_0", -81, 0, "Weapon");
        crowbar.Condition = "Crowbar";
        crowbar.Voice.AddRange(new[] { Sound("Land"), Sound("Swing") });
        Trigger cupboard = MakeTrigger("Cupboard", -75, 0, "Box");
        cupboard.an.Add(cupboard.gameObject.AddComponent<Animator>());
        cupboard.Point = Obj("CupboardPoint", -75, -2);
        // Built on floor -100, so it rests at y -102, out of reach until the cupboard brings it
        // out.
        Item key = MakeItem("key_0_0", 0, -100);
        key.Condition = "Key_0";
        cupboard._Item.Add(key.gameObject);
        Trigger lockBox = MakeTrigger("LockBox", -72, 0, "Lock");
        lockBox.Condition = "Key_0";
        lockBox.Point = Obj("LockPoint", -72, -1.2f);
        // The door leads 22 up, to floor 22, and is hidden until the lock is opened.
        Trigger lockedDoor = Door("Door_2", -69, 0, 22);
        lockedDoor.gameObject.SetActive(false);
        lockBox._Item.Add(lockedDoor.gameObject);
        lockBox._Voice.Add(Sound("Unlock"));

        // The switch with its lamps, the picture, and the record player with its disk.
        Trigger lamps = MakeTrigger("Switch", -66, 0, "OnOff");
        // For i = 0 the lamp stands at x -67 and for i = 1 at x -65; lamps and _Active entries are
        // added in pairs, so index i of one list matches index i of the other.
        for (int i = 0; i < 2; i++)
        {
            GameObject lamp = Obj("Lamp_" + i, -67 + 2 * i, 2);
            lamp.AddComponent<Light>();
            lamps._Item.Add(lamp);
            lamps._Active.Add(true);
        }
        lamps._Voice.Add(Sound("Click"));
        Trigger picture = MakeTrigger("Picture", -63, 0, "ShowPic");
        picture.Pic = Pic("PictureBig", -63, 2);
        picture.Pic.SetActive(false);
        Trigger diskBox = MakeTrigger("RecordPlayer", -60, 0, "DiskBox");
        diskBox.Condition = "Disk";
        diskBox.LeftF = 6;
        diskBox.RightF = 6;
        diskBox._Voice.Add(Sound("DiskIn"));
        Item disk = MakeItem("disk_0", -57, 0);
        disk.Condition = "Disk";
        disk.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "Song" };

        // The gun and its ammo, food, a box, the pan on the fire with fresh fish, the sticky towel
        // and a small button, the flashlight and the candle.
        Item gun = MakeItem("gun_0", -54, 0, "Gun");
        gun.AmmoNumb = 1;
        // A child half a unit to the right of the gun at x -54.
        gun.Point = Obj("Muzzle", -53.5f, -1.9f, gun.gameObject);
        gun._Item.Add(Obj("Flash", 0, -200));
        gun.Voice.AddRange(new[] { Sound("Land"), Sound("Load"), Sound("Shot"), Sound("Empty") });
        MakeItem("ammo_0", -51, 0, "Ammo").AmmoNumb = 3;
        Item bread = MakeItem("bread_0", -48, 0, "Food");
        bread.DestroyTime = 1.5f;
        bread.Voice.AddRange(new[] { Sound("Land"), Sound("Eat") });
        MakeItem("box_0", -45, 0, "Box").Voice.AddRange(new[] { Sound("Land"), Sound("BoxIn") });
        GameObject fire = Obj("Fire", -42, -2);
        fire.tag = "Fire";
        // The fire's 1 by 1 trigger box and the pan both sit at x -42, so the pan starts over the
        // fire.
        Box(fire, 1, 1, true);
        // The pan's Condition matches the "FreshFood" buff that both fish carry.
        Item pan = MakeItem("pan_0", -42, 0, "PointBox", "Cook");
        pan.Condition = "FreshFood";
        pan.OnOff.Add(false);
        pan.ZaTime = 5;
        pan.Effect = Obj("Smoke", -42, -1, pan.gameObject);
        pan.Effect.SetActive(false);
        Item fish = MakeItem("fish_0", -39, 0, "FreshFood");
        fish.ZaTime = 8;
        // The cooked fish starts at y -102 and is reached only through the raw fish's _Item list.
        Item cookedFish = MakeItem("fish_1", 0, -100, "FreshFood", "Food");
        cookedFish.ZaTime = 1000;
        cookedFish.DestroyTime = 1.5f;
        fish._Item.Add(cookedFish.gameObject);
        MakeItem("towel_0", -36, 0, "Viscidity");
        MakeItem("button_0", -33, 0, "Small");
        Item flashlight = MakeItem("flashlight_0", -30, 0, "WaistTake");
        GameObject beam = Obj("Beam", -29, -1.7f, flashlight.gameObject);
        beam.SetActive(false);
        flashlight._Item.Add(beam);
        flashlight.OnOff.Add(false);
        MakeItem("candle", -27, 0).Condition = "Candle";

        // The units: the Joker, the floating townsperson, the cat by its spot, the townsperson who
        // eats food, the one who shows JolerBox1, and a vase that a swing knocks down.
        Unit joker = MakeUnit("Joker", -24, 0, "Enemy", "Joker");
        joker._Hp = 4;
        joker.speed = 4;
        joker.ActionTargetFar = 0.4f;
        // MakeUnit filled CDTime with four zeros, so index 3 exists here; without those entries
        // this assignment and baker.CDTime[0] would throw.
        joker.CDTime[3] = 1;
        SpriteRenderer jokerFace = Pic("JokerFace", -24, -1, joker.gameObject).GetComponent<SpriteRenderer>();
        Unit floater = MakeUnit("Floater", -21, 0);
        floater._Hp = 1;
        floater.GetComponent<Rigidbody2D>().gravityScale = 0;
        GameObject catSpot = Obj("CatSpot", -18, -2);
        Item catItem = MakeItem("cat_0", -18, 0);
        // The cat is an Item with a Unit added to the same object, so it gets neither the "Unit"
        // tag nor the solid box that MakeUnit gives, and its four CDTime entries are added by
        // hand.
        Unit cat = catItem.gameObject.AddComponent<Unit>();
        cat._Hp = 1;
        cat._Buff.Add("Cat");
        cat.CDTime.AddRange(new float[] { 0, 0, 0, 0 });
        catItem.gameObject.AddComponent<Animator>();
        // The eyes are children of the cat, 0.1 to either side of its x of -18.
        GameObject[] catEyes = { Pic("CatEye_0", -18.1f, -1.8f, cat.gameObject), Pic("CatEye_1", -17.9f, -1.8f, cat.gameObject) };
        Unit baker = MakeUnit("Baker", -15, 0, "SendItem");
        baker._Hp = 1;
        baker.Condition = "Food";
        baker.CDTime[0] = 2;
        baker.handpoint = Obj("BakerHand", -14.5f, -1.4f, baker.gameObject);
        baker._Items.Add(MakeItem("coin_0", 0, -100).gameObject);
        Unit mechanic = MakeUnit("Mechanic", -12, 0, "BottonCreat");
        mechanic._Hp = 1;
        mechanic.Condition = "Crowbar";
        GameObject jokerBox = Pic("JolerBox1", -12, -2);
        jokerBox.SetActive(false);
        mechanic._Items.Add(jokerBox);
        MakeItem("vase_0", -9, 0, "HitBack");

        // The story's marks and the stalls of each time of day.
        GameObject greyBag = Pic("GreyBag", 12, -1.5f);
        GameObject candleMark = Pic("CandleMark", -6, -1);
        candleMark.SetActive(false);

        // The exits, each on its floor, with the door up to it and a walk-in door back.
        Door("Door_1_2_0", -78, 0, 12);
        Door("Door_3", 3, 0, 32);
        Door("Door_4", 6, 0, 42);
        // The loop builds floors 12, 22, 32 and 42, one for each door going up.
        for (int up = 12; up <= 42; up += 10)
        {
            Floor(up);
            // Since rise is -up, each return door's point is (4, -2.04), back on the ground floor;
            // for example DoorBack_32 rises -32 from floor 32.
            Door("DoorBack_" + up, 6, up, -up, "TriggerChangeWay");
        }
        // On floor 22 the trigger stands at y 20.5; its Condition names the "Afterword" scene
        // registered above.
        MakeTrigger("End", -19, 22, "ChangeScene").Condition = "Afterword";

        Story_0 story = Obj("Story", 0, 0).AddComponent<Story_0>();
        story.gameObject.AddComponent<AudioSource>();
        story.SkyPic.Add(Pic("Sky", 0, 10).GetComponent<SpriteRenderer>());
        story.HouseLight = Obj("HouseLight", 0, 5).AddComponent<Light>();
        story.DayLight = Obj("DayLight", 0, 20).AddComponent<Light>();
        story._Story.AddRange(new[] { 1, 1, 2 });
        story._StoryTime.AddRange(new[] { 0f, 0f, 3f });
        foreach (string name in new[] { "SongScene", "DeathScene" })
        {
            GameObject scene = Obj(name, 0, 5);
            scene.AddComponent<Animator>();
            story._StoryObject.Add(scene);
        }
        story._Voise.AddRange(new[] { Sound("NightSong"), Sound("JokerLaugh"), Sound("DeathVoice"), Sound("JokerCry") });
        story._Music.Add(new AudioClip { name = "Chase" });
        // The story receives the grey bag, the candle mark and the cat's spot in this order, and
        // the floater, Joker and cat in the same way below.
        story._Item.AddRange(new[] { greyBag, candleMark, catSpot });
        story._Unit.AddRange(new[] { floater, joker, cat });
        story._UnitPos.Add(new Vector3());
        story._Trigger.Add(lamps);
        story.Time_1_Active.Add(Pic("MorningStall", 0, -1));
        story.Time_2_Active.Add(Pic("NoonStall", 1.5f, -1));
        story.Time_3_Active.Add(Pic("NightStall", 3, -1));
        story.point = Obj("point", 0, -30);
        story.point2 = Obj("point2", 0, -60);
        story.point3 = Obj("point3", -10, 10.4f);
        story.SleepPoint = sleepPoint;
        story.DiskBox = diskBox;
        story.tex = Obj("News", 0, 0).AddComponent<Text>();
        story.teachtext.Add(Obj("Teach_0", 0, 0).AddComponent<Text>());
        story.teachtext.Add(Obj("Teach_1", 0, 0).AddComponent<Text>());
        story.cateyes = catEyes;
        story.Finish = Obj("Finish", 0, 10);
        story.Finish1 = Obj("Finish1", 0, 20);
        story.DeathWay = Obj("DeathWay", 0, 30);
        story.ChangeSceneWay = Obj("ChangeSceneWay", 2, 40);
        story.BackHomeBotton = Obj("BackHome", 0, 0);
        story.JokerFace = jokerFace;
        story.jokerfacePic = new Sprite { name = "JokerCrying" };
    }

    static GameObject Obj(string name, float x, float y, GameObject parent = null)
    {
        // The parent is set before the position, so x and y are world coordinates even for a
        // child.
        GameObject obj = new GameObject(name);
        if (parent != null)
        {
            obj.transform.parent = parent.transform;
        }
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    static GameObject Pic(string name, float x, float y, GameObject parent = null)
    {
        GameObject obj = Obj(name, x, y, parent);
        // Each sprite is blank and takes the object's name.
        obj.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return obj;
    }

    static Collider2D Box(GameObject obj, float width, float height, bool trigger)
    {
        // The size is in local units; the collider's box scales it by the object's world scale and
        // takes its absolute value, so turning the player with a localScale.x of -1 keeps the
        // box's size.
        Collider2D box = obj.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Sound(string name)
    {
        // Each sound gets its own object at y -200, off stage; callers receive the object, not the
        // AudioSource.
        GameObject sound = Obj(name, 0, -200);
        sound.AddComponent<AudioSource>().clip = new AudioClip { name = name };
        return sound;
    }

    static void Floor(float floor)
    {
        // The box is 400 wide and 1 high and is centred at floor - 3, so it spans x -200 to 200,
        // with its top at floor - 2.5.
        GameObject land = Obj("Land", 0, floor - 3);
        land.tag = "Land";
        Box(land, 400, 1, false);
    }

    static Player MakePlayer(float x, float y)
    {
        GameObject obj = Obj("Player", x, y);
        obj.tag = "Player";
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<Animator>();
        // Centred 0.5 above the player's feet, this 2-high box spans y - 0.5 to y + 1.5; at y
        // -2.04 that is -2.54 to -0.54, which covers both items at -2 and triggers at -1.5.
        // Sideways it reaches an item when their x values are within 0.8 + 0.4 = 1.2, and a
        // trigger within 1.3.
        Box(obj, 1.6f, 2, true).offset = new Vector2(0, 0.5f);
        Player player = obj.AddComponent<Player>();
        player.speed = 4;
        // The keep points are offsets from the player's start and move with it as its children.
        player._HandKeepWay = Obj("HandKeepWay", x + 0.5f, y + 0.3f, obj);
        player._WaistKeepWay = Obj("WaistKeepWay", x - 0.2f, y, obj);
        player._LeftkeepWay = Obj("LeftkeepWay", x - 0.3f, y + 0.4f, obj);
        return player;
    }

    static CameraScr MakeCamera(float x, float y)
    {
        // The camera stands 3.1 above the given point; UI and Explain sit at the point itself,
        // while the item picture and both black pictures sit at the camera.
        GameObject obj = Obj("Main Camera", x, y + 3.1f);
        CameraScr camera = obj.AddComponent<CameraScr>();
        camera.UI = Obj("UI", x, y, obj);
        camera._Item = Pic("ItemPic", x, y + 3.1f, obj);
        camera.Black_0 = Pic("Black_0", x, y + 3.1f, obj);
        camera.Black_1 = Pic("Black_1", x, y + 3.1f, obj);
        camera._ItemExplain = Obj("Explain", x, y, obj).AddComponent<Text>();
        camera.EscMain = Obj("EscMain", x, y, obj);
        return camera;
    }

    /// <summary>An item: a trigger box on it, and a solid box on its first child.</summary>
    static Item MakeItem(string name, float x, float floor, params string[] buffs)
    {
        GameObject obj = Pic(name, x, floor - 2);
        Box(obj, 0.8f, 0.8f, true);
        obj.AddComponent<Rigidbody2D>();
        // The Rigidbody2D is on the item, so this child's collider counts the item as its body.
        Box(Obj(name + "_body", x, floor - 2, obj), 0.8f, 0.8f, false);
        Item item = obj.AddComponent<Item>();
        item._Buff.AddRange(buffs);
        return item;
    }

    static Trigger MakeTrigger(string name, float x, float floor, params string[] buffs)
    {
        // Triggers get no Rigidbody2D, so each trigger's collider is its own body.
        GameObject obj = Pic(name, x, floor - 1.5f);
        Box(obj, 1, 2, true);
        Trigger trigger = obj.AddComponent<Trigger>();
        trigger._Buff.AddRange(buffs);
        return trigger;
    }

    /// <summary>A door from this floor to the floor "rise" above it, at x 4 there.</summary>
    static Trigger Door(string name, float x, float floor, float rise, string way = "ChangeWay")
    {
        Trigger door = MakeTrigger(name, x, floor, way);
        door.Condition = "Door";
        // The point is always at x 4, at standing height on the target floor; for example Door_3,
        // with floor 0 and rise 32, lands at (4, 29.96).
        door.Point = Obj(name + "_Point", 4, floor + rise - 2.04f);
        door._Voice.AddRange(new[] { Sound("DoorOpen"), Sound("DoorLocked") });
        return door;
    }

    static Unit MakeUnit(string name, float x, float floor, params string[] buffs)
    {
        GameObject obj = Pic(name, x, floor - 1.6f);
        obj.tag = "Unit";
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<Animator>();
        Box(obj, 0.8f, 2, false);
        Unit unit = obj.AddComponent<Unit>();
        unit._Buff.AddRange(buffs);
        // Four slots are added so that scenes can set CDTime by index.
        unit.CDTime.AddRange(new float[] { 0, 0, 0, 0 });
        return unit;
    }
}
