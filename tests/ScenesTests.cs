/*
 * Opens each scene that is not a level by name and steps frames through it. The Start splash is
 * checked for its logo fade and the timing of the key it takes. Loading is checked for reading
 * Globe.loadName, and the Afterword for its pages. In Home, the cartridge machine loads a level,
 * and the wardrobe's outfit is saved under Clothes and ClothesEd and worn in a level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The splash, the loading scene, the afterword, the home room and its wardrobe.</summary>
public class ScenesTests : Play
{
    [Fact]
    public void SplashFadesTheLogoInAndOutShowsTheUiAndTakesAKeyOnlyAfterSixSeconds()
    {
        Open("Start");
        Material logo = Get<SpriteRenderer>("Logo").material;
        // The logo is half faded in at frame 59 and half faded out again at frame 179, and
        // LogoText fades with it.
        Frames(59);
        Assert.InRange(logo.color.a, 0.45f, 0.55f);
        Assert.False(Obj("UI").activeSelf);
        Frames(120);
        Assert.InRange(logo.color.a, 0.45f, 0.55f);
        Assert.Equal(logo.color.a, Get<SpriteRenderer>("LogoText").material.color.a);
        Frames(70);
        Assert.True(Obj("UI").activeSelf);
        // The UI is up by frame 249, but Space at frame 309 still leaves the scene on Start. Only
        // the second Space, sixty frames later, loads Home.
        Frames(60);
        Press(KeyCode.Space);
        Assert.Equal("Start", Engine.Scene);
        Frames(60);
        Press(KeyCode.Space);
        Assert.Equal("Home", Engine.Scene);
    }

    [Fact]
    public void LoadingOpensTheSceneNamedInGlobe()
    {
        // Globe.loadName is set before Loading opens, and the named scene is already loaded when
        // Open returns.
        Globe.loadName = "Home";
        Open("Loading");
        Assert.Equal("Home", Engine.Scene);
    }

    [Fact]
    public void AfterwordTurnsItsPagesOnClicksAndTheFourthStartsTheLevelAgain()
    {
        Open("Afterword");
        // Opening Afterword leaves _1 stored as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("_1"));
        Text page = Get<Text>("Page");
        Press(KeyCode.Mouse0);
        Assert.StartsWith("说了这么多", page.text);
        Press(KeyCode.Mouse0);
        Assert.StartsWith("QQ邮箱", page.text);
        Press(KeyCode.Mouse0);
        Assert.StartsWith("如果你再点一下", page.text);
        Assert.NotNull(GameObject.Find("Click(Clone)"));
        // The fourth click loads the level again through Loading after one frame.
        Press(KeyCode.Mouse0);
        Frames(1);
        Assert.Equal(new[] { "Afterword", "Loading", "_1" }, Loads);
    }

    [Fact]
    public void ACartridgeAtTheMachineShowsItsScreenASecondSwapsItAndGameStartLoadsItsLevel()
    {
        Open("Home");
        WalkTo(4);
        Press(KeyCode.X);
        WalkTo(7);
        Press(KeyCode.X);
        // The first cartridge shows GameScreen_2 on the TV point. The second moves GameCard_1 into
        // the machine, puts GameScreen_1 on the TV and parks GameScreen_2 at BoxPoint.
        Assert.Equal(Obj("GameTvPoint").transform, Obj("GameScreen_2").transform.parent);
        WalkTo(2.5f);
        Press(KeyCode.X);
        WalkTo(7);
        Press(KeyCode.X);
        Assert.Equal(Obj("GameMachinPoint").transform, Obj("GameCard_1").transform.parent);
        Assert.Equal(Obj("GameTvPoint").transform, Obj("GameScreen_1").transform.parent);
        Assert.Equal(Obj("BoxPoint").transform, Obj("GameScreen_2").transform.parent);
        WalkTo(10);
        Press(KeyCode.UpArrow);
        Frames(1);
        Assert.Equal(new[] { "Home", "Loading", "_1" }, Loads);
    }

    [Fact]
    public void TheWardrobeDressesThePlayerAndSavesItAndTheSameOutfitAgainResetsBoth()
    {
        // With outfit 2 saved before Home opens, the wardrobe dresses the player in outfit 1 and
        // keeps the earlier 2 as ClothesEd.
        PlayerPrefs.SetInt("Clothes", 2);
        Open("Home");
        Public keeper = Get<Public>("Public");
        WalkTo(-4);
        Press(KeyCode.UpArrow);
        Assert.Equal(1, Player.an.parameters["Clothes"]);
        Assert.Equal((1, 2), (keeper.ClothesNumb, keeper.ClothesNumbEd));
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("Clothes"), PlayerPrefs.GetInt("ClothesEd")));
        // Using the wardrobe again with the same outfit resets the animator, the Public fields and
        // both saved values to 0.
        Press(KeyCode.UpArrow);
        Assert.Equal(0, Player.an.parameters["Clothes"]);
        Assert.Equal((0, 0), (keeper.ClothesNumb, keeper.ClothesNumbEd));
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Clothes"), PlayerPrefs.GetInt("ClothesEd")));
    }

    [Fact]
    public void ALevelThatOpensDressesThePlayerInTheSavedOutfit()
    {
        // With Clothes saved as 2, the level opens with the animator's Clothes parameter already
        // at 2.
        PlayerPrefs.SetInt("Clothes", 2);
        OpenLevel();
        Assert.Equal(2, Player.an.parameters["Clothes"]);
    }
}
