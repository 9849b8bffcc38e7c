/*
 * Checks the level run by Story_0. A fresh save opened with Open("_1") starts asleep at the intro,
 * and each sleep moves the news text and the day counter on. Hints and the candle mark follow what
 * is in reach. One hp sends the player to bed, and the finish and death exits are covered. So are
 * the M save wipe and the way home. Saved state is read back from PlayerPrefs after the actions.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level's story (Story_0): the day cycle, the intro, hints, the candle and the exits.</summary>
public class LevelTests : Play
{
    [Fact]
    public void AFreshSaveStartsAsleepAtTheIntroAndEachSleepMovesTheDayOn()
    {
        Open("_1");
        Story_0 story = Get<Story_0>("Story");
        Text news = Get<Text>("News");
        Assert.True(Player.sleep);
        Assert.Equal(new Vector3(-84.02f, -2.04f, 0), Player.transform.position);
        Assert.Equal((1, 1), (story.ThisTime, story.Day));
        Assert.StartsWith("悬 物 小 镇 镇 民", news.text);
        string[] next = { "近 期 有", "悬 物 小 镇 奇 异", "悬 物 小 镇 镇 民" };
        // Three sleeps at x -85.5 cycle through the three news openings. After the third, ThisTime
        // wraps back to 1 and Day moves to 2.
        foreach (string text in next)
        {
            WalkTo(-85.5f);
            Press(KeyCode.UpArrow);
            Assert.True(Player.sleep);
            Assert.StartsWith(text, news.text);
        }
        Assert.Equal((1, 2), (story.ThisTime, story.Day));
    }

    [Fact]
    public void TheHintsFollowWhatIsInReachAndTheCandleShowsItsMarkUntilItIsReached()
    {
        OpenLevel();
        Text hint = Get<Text>("Teach_0");
        WalkTo(-81);
        Assert.StartsWith("当物体下面出现X标识时", hint.text);
        WalkTo(-78);
        Assert.StartsWith("你可以按下右边按钮的△键进门", hint.text);
        WalkTo(-27);
        Press(KeyCode.X);
        Assert.True(Obj("CandleMark").activeSelf);
        // Carrying the candle to -8.5 hides CandleMark and sets _Story[0] to -1.
        WalkTo(-8.5f);
        Assert.False(Obj("CandleMark").activeSelf);
        Assert.Equal(-1, Get<Story_0>("Story")._Story[0]);
    }

    [Fact]
    public void AtOneHpThePlayerIsSentToBedAndTheNextTimeOfDayBegins()
    {
        OpenLevel();
        WalkTo(-80);
        // Hp set to 1 is handled on the next frame: the player is moved to SleepPoint, asleep,
        // with hp back at 3. One frame later ThisTime becomes 2.
        Player._Hp = 1;
        Frames(1);
        Assert.Equal(At("SleepPoint"), Player.transform.position);
        Assert.True(Player.sleep);
        Assert.Equal(3, Player._Hp);
        Frames(1);
        Assert.Equal(2, Get<Story_0>("Story").ThisTime);
    }

    [Fact]
    public void Finish1WalksThePlayerOutAndTheEndSignThereOpensTheAfterword()
    {
        OpenLevel();
        Player.transform.position = At("Door_2_Point");
        WalkTo(-0.1f);
        // Three hundred frames after the exit, the camera reports Finish, the UI is hidden and the
        // player has stopped between x -18.1 and -18. Another 600 frames pass before UpArrow at
        // the end sign loads Afterword.
        Frames(300);
        Assert.True(Get<CameraScr>("Main Camera").Finish);
        Assert.False(Obj("UI").activeSelf);
        Assert.InRange(Player.transform.position.x, -18.1f, -18);
        Frames(600);
        Press(KeyCode.UpArrow);
        Assert.Equal("Afterword", Engine.Scene);
    }

    [Fact]
    public void DeathWayWithoutTheCandleIsADefeat()
    {
        OpenLevel();
        Player.transform.position = At("Door_3_Point");
        WalkTo(-0.1f);
        // Entering Door_3 without the candle starts DeathScene and puts the player back to bed.
        Assert.Equal(true, Get<Animator>("DeathScene").parameters["start"]);
        Assert.Equal(At("SleepPoint"), Player.transform.position);
        Assert.True(Player.sleep);
    }

    [Fact]
    public void MWipesTheSavesSoTheIntroComesBackAndChangeSceneWaySavesTheLevelAndGoesHome()
    {
        OpenLevel();
        // M sets First to 0 and puts the player to sleep, and the next sleep moves ThisTime on to
        // 3.
        Press(KeyCode.M);
        Assert.Equal(0, PlayerPrefs.GetInt("First"));
        Assert.True(Player.sleep);
        WalkTo(-85.5f);
        Press(KeyCode.UpArrow);
        Assert.Equal(3, Get<Story_0>("Story").ThisTime);
        Player.transform.position = At("Door_4_Point");
        // Holding LeftArrow for 40 frames from Door_4_Point saves _1 and _1_2 as 1. Loads then
        // lists the opened scene, then Loading, then Home, in load order.
        Frames(40, KeyCode.LeftArrow);
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("_1"), PlayerPrefs.GetInt("_1_2")));
        Assert.Equal(new[] { "_1", "Loading", "Home" }, Loads);
    }
}
