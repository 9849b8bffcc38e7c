/*
 * Drives a level with simulated keys and frame steps through the Play helpers, then checks what
 * items do on Z (use) and X (pick up or drop). Items covered are the gun, a swung crowbar, eaten
 * food, the flashlight and a thrown candle. Containers that take other items are covered too: the
 * gun, box, pan and towel. Each test walks to fixed x positions so that the wanted item is in
 * reach before the key is pressed.
 */
using UnityEngine;
using Xunit;

/// <summary>Using items with Z, and items that react to items.</summary>
public class ItemTests : Play
{
    [Fact]
    public void TheGunShootsAlongTheFacingOnlyAndJustClicksWhenEmpty()
    {
        OpenLevel();
        WalkTo(-54);
        Press(KeyCode.X);
        Unit joker = Get<Unit>("Joker");
        Unit behind = Get<Unit>("Baker");
        // Baker is placed behind the player, so after Z only the Joker in front loses hp; that is
        // how the test shows the shot follows the facing only.
        behind.transform.position = new Vector3(-54.8f, -1.6f, 0);
        Press(KeyCode.Z);
        Assert.Equal(2, joker._Hp);
        Assert.Equal(1, behind._Hp);
        Assert.Equal(0, Get<Item>("gun_0").AmmoNumb);
        // The cooldown in _CD[0] must be 0.5 within 0.05 right after the shot.
        Assert.Equal(0.5f, Player._CD[0], 0.05f);
        Assert.NotNull(GameObject.Find("Shot(Clone)"));
        // Thirty frames pass before the second Z. The gun now has 0 ammo, so the Joker stays at 2
        // hp and an Empty clone appears instead of a shot.
        Frames(30);
        Press(KeyCode.Z);
        Assert.Equal(2, joker._Hp);
        Assert.NotNull(GameObject.Find("Empty(Clone)"));
    }

    [Fact]
    public void SwingingAWeaponLocksThePlayerAndKnocksAHitBackItem()
    {
        OpenLevel();
        WalkTo(-81);
        Press(KeyCode.X);
        WalkTo(-9.8f);
        Press(KeyCode.Z);
        Assert.True(Get<Collider2D>("crowbar_0").enabled);
        // The animator's attack flag and a cooldown between 0.4 and 0.5 show that the swing holds
        // the player for that time.
        Assert.Equal(true, Player.an.parameters["attack"]);
        Assert.InRange(Player._CD[0], 0.4f, 0.5f);
        Item vase = Get<Item>("vase_0");
        // The vase struck by the crowbar must be falling and moving upward, which is the knock
        // back.
        Assert.True(vase.Falling);
        Assert.True(vase.GetComponent<Rigidbody2D>().velocity.y > 0);
    }

    [Fact]
    public void FoodIsEatenAndParkedTheFlashlightTogglesItsBeamAndAPlainItemIsThrown()
    {
        OpenLevel();
        WalkTo(-48);
        Press(KeyCode.X);
        Press(KeyCode.Z);
        Assert.Equal(2, Player._ankeep);
        Assert.Equal(true, Player.an.parameters["Happy"]);
        // Ninety frames after eating, the bread has left the hand and sits at BoxPoint.
        Frames(90);
        Assert.Null(Player._Item);
        Assert.Equal(At("BoxPoint"), At("bread_0"));
        WalkTo(-30);
        Press(KeyCode.X);
        Press(KeyCode.Z);
        Assert.True(Obj("Beam").activeSelf);
        Press(KeyCode.Z);
        Assert.False(Obj("Beam").activeSelf);
        // X drops the flashlight so the candle can be taken next.
        Press(KeyCode.X);
        WalkTo(-27);
        Press(KeyCode.X);
        Press(KeyCode.Z);
        Item candle = Get<Item>("candle");
        Assert.Null(Player._Item);
        Assert.True(candle.Falling);
        // Z on an item with no use of its own empties the hand and sends the candle off with
        // positive x velocity.
        Assert.True(candle.GetComponent<Rigidbody2D>().velocity.x > 0);
    }

    [Fact]
    public void AGunTakesAmmoDroppedOnItAndABoxTakesAnItemAndSpillsTheLastWhenItLands()
    {
        OpenLevel();
        WalkTo(-51);
        Press(KeyCode.X);
        WalkTo(-53.5f);
        Press(KeyCode.X);
        // Dropping the ammo onto the gun raises AmmoNumb to 4 and parks the ammo object at
        // BoxPoint.
        Assert.Equal(4, Get<Item>("gun_0").AmmoNumb);
        Assert.Equal(At("BoxPoint"), At("ammo_0"));
        WalkTo(-48);
        Press(KeyCode.X);
        WalkTo(-45.5f);
        Press(KeyCode.X);
        Item box = Get<Item>("box_0");
        Assert.Equal(Obj("bread_0"), Assert.Single(box._Item));
        Assert.Equal(At("BoxPoint"), At("bread_0"));
        Press(KeyCode.X);
        Press(KeyCode.X);
        // After the box is picked up and dropped, it is moved to y -2.3. One frame later it has
        // landed and emptied its list, and the bread lies at y -1.3 to two decimals.
        box.transform.position = new Vector3(-45, -2.3f, 0);
        Frames(1);
        Assert.Empty(box._Item);
        Assert.False(box.Falling);
        Assert.Equal(-1.3, At("bread_0").y, 2);
    }

    [Fact]
    public void ThePanOverTheFireCooksFreshFoodToItsNextStageAndUsingThePanEjectsIt()
    {
        OpenLevel();
        WalkTo(-39);
        Press(KeyCode.X);
        WalkTo(-41.5f);
        Press(KeyCode.X);
        Item pan = Get<Item>("pan_0");
        Assert.Equal(Obj("fish_0"), Assert.Single(pan._Item));
        // After 120 frames over the fire, the fish's blue channel is below 1, so the tint shows
        // before the stage changes.
        Frames(120);
        Assert.True(Get<SpriteRenderer>("fish_0").color.b < 1);
        // By frame 520, fish_0 is parked and its next stage, fish_1, has taken its place in the
        // pan, with Smoke shown.
        Frames(400);
        Assert.Equal(At("BoxPoint"), At("fish_0"));
        Assert.Equal(Obj("fish_1"), Assert.Single(pan._Item));
        Assert.True(Obj("Smoke").activeSelf);
        Press(KeyCode.X);
        Assert.Equal(pan.gameObject, Player._Item);
        // Z with the pan held ejects fish_1, clearing its Keeped flag and leaving the hand empty.
        Press(KeyCode.Z);
        Assert.Empty(pan._Item);
        Assert.False(Get<Item>("fish_1").Keeped);
        Assert.Null(Player._Item);
    }

    [Fact]
    public void TheTowelGrabsASmallItemCarriedIntoIt()
    {
        OpenLevel();
        WalkTo(-33);
        Press(KeyCode.X);
        // No X is pressed at the towel: walking into it while holding the button is enough for the
        // towel to take it from the hand.
        WalkTo(-35);
        Item towel = Get<Item>("towel_0");
        Assert.Equal(Obj("button_0"), Assert.Single(towel._Item));
        Assert.True(Get<Item>("button_0").Keeped);
        Assert.Null(Player._Item);
        // The button follows the towel's position only after one frame has run.
        Frames(1);
        Assert.Equal(At("towel_0"), At("button_0"));
    }
}
