/*
 * Checks the level's units. The Joker is checked for its detection range, its chase and a touch
 * that knocks the player down once. Hurt is checked for damage and death. The Baker throws back
 * items that are not food and eats food before freeing its coin, and the crowbar at the mechanic
 * brings out JolerBox1. Units are switched on through Active where a test needs them moving.
 */
using UnityEngine;
using Xunit;

/// <summary>The units: the Joker, hits, the townsperson who eats, and the one who shows JolerBox1.</summary>
public class UnitTests : Play
{
    [Fact]
    public void TheJokerNoticesThePlayerInRangeFollowsAndItsTouchKnocksThePlayerDownOnce()
    {
        OpenLevel();
        Unit joker = Get<Unit>("Joker");
        joker.Active = true;
        WalkTo(-26);
        // At -26 the Joker has no target. One unit closer, it targets the player and the Story
        // audio starts.
        Frames(1);
        Assert.Null(joker.Target);
        WalkTo(-25);
        Frames(1);
        Assert.Equal(Obj("Player"), joker.Target);
        Assert.True(Get<AudioSource>("Story").isPlaying);
        Frames(20);
        Assert.Equal(2, Player._Hp);
        Assert.True(Player.Hurt);
        // The touch takes hp to 2 only once: 30 more frames leave it at 2.
        Frames(30);
        Assert.Equal(2, Player._Hp);
    }

    [Fact]
    public void AHitUnitLosesHpAndDiesAtZero()
    {
        OpenLevel();
        Unit joker = Get<Unit>("Joker");
        joker.Active = true;
        // The Dust object added to Effect is what the dead Joker clones.
        joker.Effect.Add(new GameObject("Dust"));
        joker.Hurt(2);
        Frames(1);
        Assert.Equal(2, joker._Hp);
        Assert.Equal("JokerCrying", Get<SpriteRenderer>("JokerFace").sprite.name);
        // A second Hurt(2) takes hp from 2 to 0. Seventy frames later the Joker's action is -2,
        // its collider is off and its gravityScale is 2.
        joker.Hurt(2);
        Frames(70);
        Assert.Equal(0, joker._Hp);
        Assert.Equal(-2, joker.GetComponent<Animator>().parameters["action"]);
        Assert.False(joker.GetComponent<Collider2D>().enabled);
        Assert.Equal(2, joker.GetComponent<Rigidbody2D>().gravityScale);
        Assert.NotNull(GameObject.Find("Dust(Clone)"));
    }

    [Fact]
    public void TheBakerThrowsOtherItemsBackAndEatsFoodThenGivesItsOwnItem()
    {
        OpenLevel();
        Unit baker = Get<Unit>("Baker");
        WalkTo(-81);
        Press(KeyCode.X);
        WalkTo(-15.5f);
        Press(KeyCode.X);
        Assert.Equal(Obj("crowbar_0"), baker._Item);
        // After 130 frames the Baker has thrown the crowbar back toward negative x and let go of
        // it.
        Frames(130);
        Assert.Null(baker._Item);
        Assert.False(Get<Item>("crowbar_0").keep);
        Assert.True(Get<Rigidbody2D>("crowbar_0").velocity.x < 0);
        Frames(120);
        // Bread placed at the Baker is taken within one frame. Within 150 frames it has been eaten
        // and parked at BoxPoint, and coin_0 falls free.
        Obj("bread_0").transform.position = new Vector3(-15, -2, 0);
        Frames(1);
        Assert.Equal(Obj("bread_0"), baker._Item);
        Frames(150);
        Assert.Equal(At("BoxPoint"), At("bread_0"));
        Assert.Null(baker._Item);
        Assert.Equal(2, Get<Rigidbody2D>("coin_0").gravityScale);
        Assert.Null(Obj("coin_0").transform.parent);
    }

    [Fact]
    public void TheCrowbarDroppedAtTheMechanicShowsJolerBox1OnTheFloor()
    {
        OpenLevel();
        WalkTo(-81);
        Press(KeyCode.X);
        WalkTo(-12.5f);
        Press(KeyCode.X);
        // Dropping the crowbar at -12.5 shows JolerBox1 at (-12, -2), sets _Story[1] to 0 and
        // spawns JokerLaugh.
        GameObject box = Obj("JolerBox1");
        Assert.True(box.activeSelf);
        Assert.Equal(-12, box.transform.position.x, 2);
        Assert.Equal(-2, box.transform.position.y, 2);
        Assert.Equal(0, Get<Story_0>("Story")._Story[1]);
        Assert.NotNull(GameObject.Find("JokerLaugh(Clone)"));
    }
}
