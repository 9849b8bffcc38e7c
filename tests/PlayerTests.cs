/*
 * Checks the player's own controls and the camera that follows it. Controls covered are arrow and
 * A/D walking and turning, X placing items at one of three hold points by kind, and UpArrow at
 * doors. The camera's eased follow, its snap and its stop at the finish are covered too. So are
 * the P close-up and the Escape pause menu. Keys are held for whole frames, so every distance
 * below is counted in frames.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The player's keys, and the camera's follow, close-up and pause.</summary>
public class PlayerTests : Play
{
    [Fact]
    public void ThePlayerWalksToAnItemPicksItUpDropsItAndGoesThroughADoor()
    {
        OpenLevel();
        GameObject crowbar = Obj("crowbar_0");
        WalkTo(-81);
        Press(KeyCode.X);
        Assert.Equal(crowbar, Player._Item);
        // A held item is parented to its hold point, and dropping it clears both that parent and
        // _Item.
        Assert.Equal(Player._HandKeepWay.transform, crowbar.transform.parent);
        Press(KeyCode.X);
        Assert.Null(Player._Item);
        Assert.Null(crowbar.transform.parent);
        WalkTo(-78);
        Press(KeyCode.UpArrow);
        Assert.Equal(At("Door_1_2_0_Point"), Player.transform.position);
    }

    [Fact]
    public void WalkKeysMoveAndTurnThePlayerNotWhileLockedAndFirstWakeOrStandIt()
    {
        Open("_1");
        Assert.True(Player.sleep);
        // The first frame of a walk key only wakes the sleeping player, so x stays at -84.02. The
        // next 30 frames move it 2 units, about 1/15 unit per frame.
        Frames(1, KeyCode.RightArrow);
        Assert.False(Player.sleep);
        Assert.Equal(-84.02f, Player.transform.position.x);
        Frames(30, KeyCode.RightArrow);
        Assert.Equal(-82.02, Player.transform.position.x, 2);
        Assert.Equal(1, Player.an.parameters["action"]);
        // A walks left and flips localScale.x to -1, and 15 frames move the player one unit back.
        Frames(15, KeyCode.A);
        Assert.Equal(-83.02, Player.transform.position.x, 2);
        Assert.Equal(-1, Player.transform.localScale.x);
        Frames(1);
        Assert.Equal(0, Player.an.parameters["action"]);
        // With _CD[0] set to 0.5, 20 frames of D don't move the player. The 20 idle frames after
        // that let the cooldown run out.
        Player._CD[0] = 0.5f;
        Frames(20, KeyCode.D);
        Assert.Equal(-83.02, Player.transform.position.x, 2);
        Frames(20);
        // After Sit, the first D frame only stands the player up (_Active true, no move); the next
        // 15 frames move it one unit.
        Player.Sit();
        Frames(1, KeyCode.D);
        Assert.True(Player._Active);
        Assert.Equal(-83.02, Player.transform.position.x, 2);
        Frames(15, KeyCode.D);
        Assert.Equal(-82.02, Player.transform.position.x, 2);
    }

    [Fact]
    public void XPutsAGunAtTheWaistAToolAtTheLeftAndOtherItemsInTheHandAndXDropsThem()
    {
        OpenLevel();
        WalkTo(-54);
        Press(KeyCode.X);
        Assert.Equal(Player._WaistKeepWay.transform, Obj("gun_0").transform.parent);
        Press(KeyCode.X);
        WalkTo(-30);
        Press(KeyCode.X);
        Assert.Equal(Player._LeftkeepWay.transform, Obj("flashlight_0").transform.parent);
        Press(KeyCode.X);
        WalkTo(-27);
        Press(KeyCode.X);
        Assert.Equal(Player._HandKeepWay.transform, Obj("candle").transform.parent);
        // _ankeep is 1 while an item is in the hand and 0 after the drop, which also makes the
        // candle fall.
        Assert.Equal(1, Player._ankeep);
        Press(KeyCode.X);
        Assert.Null(Player._Item);
        Assert.Equal(0, Player._ankeep);
        Assert.True(Get<Item>("candle").Falling);
    }

    [Fact]
    public void TheCameraEasesAfterThePlayerSnapsWhenFarFadesBlack1AndStopsAtTheFinish()
    {
        Open("Home");
        Transform camera = Obj("Main Camera").transform;
        Frames(30, KeyCode.RightArrow);
        // After 30 frames walking right in Home, the camera has moved but lags at least half a
        // unit behind the player. Black_1's alpha is then between 0.6 and 0.8.
        Assert.InRange(camera.position.x, 0.01f, Player.transform.position.x - 0.5f);
        Assert.InRange(Get<SpriteRenderer>("Black_1").color.a, 0.6f, 0.8f);
        // Moving the player to x 40 at once makes the camera snap there in one frame, with y at
        // 0.1.
        Player.transform.position = new Vector3(40, -2, 0);
        Frames(1);
        Assert.Equal(40, camera.position.x);
        Assert.Equal(0.1, camera.position.y, 2);
        Frames(120);
        Assert.False(Get<CameraScr>("Main Camera").bt);
        Get<CameraScr>("Main Camera").Finish = true;
        // With Finish set, the camera holds x 40 while the player walks left.
        Frames(30, KeyCode.LeftArrow);
        Assert.Equal(40, camera.position.x);
    }

    [Fact]
    public void PShowsTheItemCloseUpAndStopsThePlayerAndItClosesOnPOrWhenTheItemLeaves()
    {
        Open("Home");
        WalkTo(2.5f);
        Press(KeyCode.X);
        Press(KeyCode.P);
        Frames(30);
        // Thirty frames after P, the close-up shows the held card's sprite and text, darkens
        // Black_0 and hides the UI. The player cannot walk while it is shown.
        Assert.Equal(Get<SpriteRenderer>("GameCard_1").sprite, Get<SpriteRenderer>("ItemPic").sprite);
        Assert.Equal("卡带 1", Get<Text>("Explain").text);
        Assert.InRange(Get<SpriteRenderer>("Black_0").color.a, 0.79f, 0.9f);
        Assert.False(Obj("UI").activeSelf);
        float x = Player.transform.position.x;
        Frames(10, KeyCode.RightArrow);
        Assert.Equal(x, Player.transform.position.x);
        Press(KeyCode.P);
        Frames(30);
        Assert.False(Player._Stop);
        Assert.Equal("", Get<Text>("Explain").text);
        Assert.Null(Get<SpriteRenderer>("ItemPic").sprite);
        Press(KeyCode.P);
        // Dropping the item with KeepDown(true) while the close-up is open closes it within a
        // frame and releases the player.
        Player._Item.GetComponent<Item>().KeepDown(true);
        Frames(1);
        Assert.False(Get<CameraScr>("Main Camera").ItemUItrue);
        Assert.False(Player._Stop);
    }

    [Fact]
    public void EscapePausesShowsTheMenuDropsTheItemAndEscapeResumes()
    {
        Open("Home");
        WalkTo(2.5f);
        Press(KeyCode.X);
        // Escape sets timeScale to 0, shows EscMain, hides the UI and drops the held card.
        Press(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Obj("EscMain").activeSelf);
        Assert.False(Obj("UI").activeSelf);
        Assert.Null(Player._Item);
        Assert.True(Get<Item>("GameCard_1").Falling);
        Press(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Obj("EscMain").activeSelf);
        Assert.True(Obj("UI").activeSelf);
        // With the camera's UI set to null, Escape still opens and closes the menu and puts
        // timeScale back to 1.
        Get<CameraScr>("Main Camera").UI = null;
        Press(KeyCode.Escape);
        Assert.True(Obj("EscMain").activeSelf);
        Press(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Obj("EscMain").activeSelf);
    }
}
