/*
 * Checks the triggers used with UpArrow in the level. These are lamps and a picture that toggle, a
 * record player fed by a dropped disk, and the cupboard that releases a key along with the lock
 * and door it opens. Also covered are a door locked by a condition item, the bed seat and a
 * walk-in door. Trigger state is read from the _Item lists, doorLock and animator parameters.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Using triggers with UpArrow, doors and seats, and the trigger zones.</summary>
public class TriggerTests : Play
{
    [Fact]
    public void UpArrowTogglesTheLampsAndThePictureWhichClosesWhenThePlayerLeaves()
    {
        OpenLevel();
        WalkTo(-66);
        Assert.False(Obj("Lamp_0").activeSelf);
        Press(KeyCode.UpArrow);
        Assert.True(Obj("Lamp_0").activeSelf && Obj("Lamp_1").activeSelf);
        Press(KeyCode.UpArrow);
        Assert.False(Obj("Lamp_0").activeSelf || Obj("Lamp_1").activeSelf);
        WalkTo(-63);
        Press(KeyCode.UpArrow);
        Assert.True(Obj("PictureBig").activeSelf);
        Press(KeyCode.UpArrow);
        Assert.False(Obj("PictureBig").activeSelf);
        // The picture is opened a third time so that walking away to -61 is what closes it.
        Press(KeyCode.UpArrow);
        WalkTo(-61);
        Assert.False(Obj("PictureBig").activeSelf);
    }

    [Fact]
    public void TheRecordPlayerTakesADroppedDiskPlaysItOnlyInRangeAndEjectsItOnUse()
    {
        OpenLevel();
        WalkTo(-57);
        Press(KeyCode.X);
        WalkTo(-59.5f);
        // Dropping the disk at the record player stores it in _Item[0] and plays it unmuted.
        Press(KeyCode.X);
        Trigger recordPlayer = Get<Trigger>("RecordPlayer");
        AudioSource song = Get<AudioSource>("disk_0");
        Assert.Equal(Obj("disk_0"), recordPlayer._Item[0]);
        Assert.True(song.isPlaying);
        Assert.False(song.mute);
        // At -50 the player is out of range, and the song is muted rather than stopped.
        WalkTo(-50);
        Assert.True(song.mute);
        WalkTo(-60);
        // UpArrow ejects the disk: the slot becomes null, playback stops and the disk is no longer
        // Keeped.
        Press(KeyCode.UpArrow);
        Assert.Null(recordPlayer._Item[0]);
        Assert.False(song.isPlaying);
        Assert.False(Get<Item>("disk_0").Keeped);
    }

    [Fact]
    public void TheCupboardReleasesTheKeyWhichOpensItsLockAndTheDoorBehindIt()
    {
        OpenLevel();
        WalkTo(-75);
        Press(KeyCode.UpArrow);
        Assert.Equal(At("CupboardPoint"), At("key_0_0"));
        Assert.Empty(Get<Trigger>("Cupboard")._Item);
        Assert.Equal(true, Get<Animator>("Cupboard").parameters["Start"]);
        Assert.StartsWith("箱子里掉出了一把钥匙", Get<Text>("Teach_1").text);
        Press(KeyCode.X);
        // Carrying the key to -72.5 sets it in the lock at LockPoint without X, activates Door_2
        // and empties the hand.
        WalkTo(-72.5f);
        Assert.True(Obj("Door_2").activeSelf);
        Assert.Null(Player._Item);
        Assert.Equal(At("LockPoint"), At("key_0_0"));
        Trigger cupboard = Get<Trigger>("Cupboard");
        // Clearing an and adding coin_0 by hand shows the cupboard releases whatever its _Item
        // list holds, not only the key.
        cupboard.an.Clear();
        cupboard._Item.Add(Obj("coin_0"));
        WalkTo(-75);
        Press(KeyCode.UpArrow);
        Assert.Equal(At("CupboardPoint"), At("coin_0"));
    }

    [Fact]
    public void ADoorWithItsConditionItemInItIsLockedAndASeatSeatsThePlayerAndDropsTheItem()
    {
        OpenLevel();
        WalkTo(-81);
        Press(KeyCode.X);
        Item crowbar = Get<Item>("crowbar_0");
        // With Condition set to Door, the crowbar dropped in the door's range makes UpArrow refuse
        // to move the player and spawns DoorLocked. Taking it back with X clears doorLock.
        crowbar.Condition = "Door";
        WalkTo(-78.5f);
        Press(KeyCode.X);
        float x = Player.transform.position.x;
        Press(KeyCode.UpArrow);
        Assert.Equal(x, Player.transform.position.x);
        Assert.NotNull(GameObject.Find("DoorLocked(Clone)"));
        Press(KeyCode.X);
        Assert.False(Get<Trigger>("Door_1_2_0").doorLock);
        WalkTo(-85.5f);
        // The bed at -85.5 seats the player at SleepPoint facing left and inactive, and makes the
        // held crowbar drop.
        Press(KeyCode.UpArrow);
        Assert.False(Player._Active);
        Assert.Equal(At("SleepPoint"), Player.transform.position);
        Assert.Equal(-1, Player.transform.localScale.x);
        Assert.Null(Player._Item);
        Assert.True(crowbar.Falling);
    }

    [Fact]
    public void AWalkInDoorTakesThePlayerDownWhenItEntersIt()
    {
        OpenLevel();
        Player.transform.position = At("Door_3_Point");
        // Walking right from Door_3_Point for 20 frames lands the player at y -2.04 without
        // UpArrow.
        Frames(20, KeyCode.RightArrow);
        Assert.Equal(-2.04f, Player.transform.position.y);
    }
}
