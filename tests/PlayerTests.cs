/*
 * Loads the match scene through MatchScene.load with chosen saved prefs and level numbers, then
 * checks the Player components it builds: looks, ratings, roles and states, ball forecasts, camera
 * following and delay tasks. Each test loads first, so players found by name belong to that load.
 * PlayerPrefs and PlayingData.quickNumber are set before a load so the players built by it can
 * read them. Time moves only when a test calls MatchScene.frame or the frames helper.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class PlayerTests
{
    /// <summary>
    /// Reads the hair as the name of the first child under the Head_M bone of the model named by
    /// getModelName.
    /// </summary>
    static string hair(Player p)
    {
        return MatchBehavior.findChild(p.findChild(p.getModelName()), "Head_M").transform.GetChild(0).name;
    }

    /// <summary>
    /// Only one of the two cloth renderers matches the gender, so it is picked by gender before its
    /// texture name is read.
    /// </summary>
    static string cloth(Player p)
    {
        return (p.getGender() == Player.MALE ? p.manClothObj : p.womanClothObj).material.mainTexture.name;
    }

    [Fact]
    public void loadingSetsUpEachPlayer()
    {
        // Saved woman skin 2, hair 3, country 1 and fashion cloth 0 are set before load so the
        // players built by it can read them.
        PlayerPrefs.SetInt(PlayingData.WOMAN_SKIN_KEY, 2);
        PlayerPrefs.SetInt(PlayingData.HAIR_KEY, 3);
        PlayerPrefs.SetInt(PlayingData.CHOOSE_COUNTRY_KEY, 1);
        PlayerPrefs.SetInt(PlayingData.FASHION_CLOTH_KEY, 0);
        MatchScene.load(0);
        Player r1 = player("PlayerR1"), b2 = player("PlayerB2");

        Assert.Equal(Player.FEMALE, r1.getGender());
        Assert.True(r1.findChild(Player.MODEL_NAME_F).active);
        Assert.False(r1.findChild(Player.MODEL_NAME_M).active);
        Assert.Equal("womanSkin3", r1.womanSkinObj.material.mainTexture.name);
        Assert.Equal("womanSkin2", b2.womanSkinObj.material.mainTexture.name);
        Assert.Equal("MiddleFinger1_L", r1.leftHandTracker.name);
        Assert.Equal("MiddleFinger1_R", r1.rightHandTracker.name);
        Assert.Equal(1, r1.getWhichPartGround());
        Assert.Equal(-1, b2.getWhichPartGround());
        Assert.Equal(Player.PlayerRole.MainPlayer, r1.getPlayerRole());
        Assert.Equal(Player.PlayerRole.AssistPlayer, b2.getPlayerRole());
        Assert.Equal(PlayerStates.TeamPrepare, b2.getPlayerState());
        // Saved hair 3 shows on r1 as nvren_toufa_4; b2 only has to get one of the six hair
        // models.
        Assert.Equal("womenHair/nvren_toufa_4(Clone)", hair(r1));
        Assert.Matches(@"^womenHair/nvren_toufa_[1-6]\(Clone\)$", hair(b2));
        // With fashion cloth 0 the cloth follows the country: with country 1 r1 wears USA and b2
        // wears JPN.
        Assert.Equal("WomanCloth/USA", cloth(r1));
        Assert.Equal("WomanCloth/JPN", cloth(b2));
        Assert.Equal(1, r1.getAnimation().animation[Player.ani_run].speed);
    }

    [Fact]
    public void genderAndClothFollowTheLevelAndTheSavedGame()
    {
        // Level 2 mixes genders on the blue side, and the male model is the one shown for B2.
        MatchScene.load(2);
        Assert.Equal(Player.FEMALE, player("PlayerB1").getGender());
        Assert.Equal(Player.MALE, player("PlayerB2").getGender());
        Assert.True(player("PlayerB2").findChild(Player.MODEL_NAME_M).active);

        // A non-zero fashion cloth 3 names r1's texture directly, while B1 still wears a country
        // cloth, AUS here.
        PlayerPrefs.SetInt(PlayingData.FASHION_CLOTH_KEY, 3);
        PlayerPrefs.SetInt(PlayingData.CHOOSE_COUNTRY_KEY, 5);
        MatchScene.load(0);
        Assert.Equal("WomanCloth/3", cloth(player("PlayerR1")));
        Assert.Equal("WomanCloth/AUS", cloth(player("PlayerB1")));

        PlayerPrefs.SetInt(PlayingData.FASHION_CLOTH_KEY, 0);
        // quickNumber is static, so it is set for level 25 and reset to 0 at the end so later
        // loads do not inherit it.
        PlayingData.quickNumber = 2;
        MatchScene.load(25);
        Assert.Equal("WomanCloth/GER", cloth(player("PlayerB1")));
        Assert.Equal("ManCloth/JPN", cloth(player("PlayerR2")));
        PlayingData.quickNumber = 0;
    }

    [Fact]
    public void ratingsComeFromTheSavedGameOrTheLevelRow()
    {
        // Slot i holds 10i+10, so each expected rating names its slot: 10 is slot 0, 30 slot 2, 50
        // slot 4 and 70 slot 6.
        for (int i = 0; i < 8; i++)
            PlayerPrefs.SetInt(PlayingData.PROPERTY_KEY + i, 10 * i + 10);
        MatchScene.load(1);
        Player r1 = player("PlayerR1"), b1 = player("PlayerB1");

        Assert.Equal(10, r1.getAttackProperty());
        Assert.Equal(30, r1.getDefenseProperty());
        Assert.Equal(50, r1.getSpeedProperty());
        // Accuracy with argument 1 is the stored 70 scaled by 1.05; for b1, argument 2 scales 42
        // by 1.2 and argument 0 leaves it unscaled.
        Assert.Equal(70 * 1.05f, r1.getAccurateProperty(1), 3);
        // B1's values 32, 42 and 22 match no slot, so the opponent's ratings come from the level
        // row rather than the prefs.
        Assert.Equal(32, b1.getAttackProperty());
        Assert.Equal(32, b1.getDefenseProperty());
        Assert.Equal(42, b1.getAccurateProperty(0));
        Assert.Equal(42 * 1.2f, b1.getAccurateProperty(2), 3);
        Assert.Equal(22, b1.getHangingBallProperty());
        Assert.Equal(3.2f + 1.2f * 0.37f, b1.getRawRunSpeed(), 4);

        // Level 0 reads other slots for r1: attack 20 is slot 1 and accuracy 80 is slot 7.
        MatchScene.load(0);
        Assert.Equal(20, player("PlayerR1").getAttackProperty());
        Assert.Equal(80, player("PlayerR1").getAccurateProperty(0));
    }

    [Fact]
    public void attackChanceWeighsAttackAgainstDefense()
    {
        MatchScene.load(0);
        Player b1 = player("PlayerB1"), b2 = player("PlayerB2");

        // With neither operate level set the chance is exactly 0.5.
        Assert.Equal(0.5f, Player.getAttackPro(b1, b2, 1, false));
        b1.setOperateLevel(2);
        // Operate level 2 scales b1's attack of 30 by 1.2 against b2's defense of 30: (36 - 30 +
        // 100) / 200 = 0.53.
        Assert.Equal((30 * 1.2f - 30 + 100) / 200, Player.getAttackPro(b1, b2, 1, false), 4);
        // With the last argument true the chance is 1, and the call resets b1's operate level to
        // 0.
        Assert.Equal(1f, Player.getAttackPro(b1, b2, 0.01f, true));
        Assert.Equal(0, b1.getOperateLevel());
        b2.setOperateLevel(2);
        Assert.Equal(0f, Player.getAttackPro(b1, b2, 0.05f, false));
    }

    [Fact]
    public void rolesDecideTheShadowAndChangeOnlyWhenAllowed()
    {
        MatchScene.load(0);
        Player r1 = player("PlayerR1"), r2 = player("PlayerR2"), b1 = player("PlayerB1");

        // Only the red main player shows a shadow after load; the two sides face opposite ways,
        // 180 and 0 degrees.
        Assert.True(r1.shadow.active);
        Assert.False(r2.shadow.active);
        Assert.False(b1.shadow.active);
        Assert.Same(r2, r1.getFriendPlayer());
        Assert.Equal(180, r1.getTeamFaceTo().eulerAngles.y);
        Assert.Equal(0, b1.getTeamFaceTo().eulerAngles.y);

        // A set role is not overwritten: the call logs an error and r1 stays MainPlayer until
        // clearPlayerRole, which also hides the shadow.
        Assert.Contains("Error: player role has be setted", log(() => r1.setPlayerRole(Player.PlayerRole.AssistPlayer)));
        Assert.Equal(Player.PlayerRole.MainPlayer, r1.getPlayerRole());
        r1.clearPlayerRole();
        Assert.False(r1.shadow.active);
        r1.setPlayerRole(Player.PlayerRole.MainPlayer);
        Assert.True(r1.shadow.active);

        // After beginRound r1 has left TeamPrepare, so clearing is refused with a logged error and
        // the role stays.
        r1.beginRound(true, Player.PlayerRole.MainPlayer);
        Assert.Contains("Error: clearPlayerRole only allow in TeamPrepare", log(r1.clearPlayerRole));
        Assert.Equal(Player.PlayerRole.MainPlayer, r1.getPlayerRole());
    }

    [Fact]
    public void roundStartPutsEachRoleInItsState()
    {
        MatchScene.load(0);
        // The first argument marks the serving side: its main serves and its assist blocks, while
        // the other main waits for the return and its assist receives.
        player("PlayerR1").beginRound(true, Player.PlayerRole.MainPlayer);
        player("PlayerR2").beginRound(true, Player.PlayerRole.AssistPlayer);
        player("PlayerB1").beginRound(false, Player.PlayerRole.MainPlayer);
        player("PlayerB2").beginRound(false, Player.PlayerRole.AssistPlayer);

        Assert.Equal(PlayerStates.ServeBall, player("PlayerR1").getPlayerState());
        Assert.Equal(PlayerStates.BlockBall, player("PlayerR2").getPlayerState());
        Assert.Equal(PlayerStates.WaitReturn, player("PlayerB1").getPlayerState());
        Assert.Equal(PlayerStates.AssistReceiveBall, player("PlayerB2").getPlayerState());
    }

    [Fact]
    public void forecastFollowsTheBallsFlight()
    {
        Match match = MatchScene.load(0);
        Player r1 = player("PlayerR1"), b1 = player("PlayerB1");
        // Worked flight: from height 0 with upward speed 9.81 and gravity 9.81 the ball lands
        // after 2 s, at x = 0 + 1·2 = 2 and z = -2 + 4·2 = 6.
        match.volleyBall.rigidbody.position = new Vector3(0, 0, -2);
        match.volleyBall.rigidbody.velocity = new Vector3(1, 9.81f, 4);

        float time;
        Vector3 landing = r1.forCastBallPos(0, out time);
        Assert.Equal(2, time, 3);
        Assert.Equal(2, landing.x, 3);
        Assert.Equal(6, landing.z, 3);
        // At t = 1.5 the height is 9.81·1.5 - 4.905·1.5² = 3.67875, on the way down, so reaching
        // that height is 1.5 s away.
        Assert.Equal(1.5f, r1.estimateTimeLeft(match.volleyBall, 3.67875f), 3);
        // A landing at z 6 is in r1's ground, whose part is 1, and not in B1's.
        Assert.True(r1.ballWillFallInMyGround());
        Assert.False(b1.ballWillFallInMyGround());
    }

    [Fact]
    public void forecastTellsEachHalfAndTheTopOfTheFlight()
    {
        Match match = MatchScene.load(0);
        Player r1 = player("PlayerR1");
        // Mirror of the previous flight: it lands at z = 2 - 4·2 = -6, in the half numbered -1.
        match.volleyBall.rigidbody.position = new Vector3(0, 0, 2);
        match.volleyBall.rigidbody.velocity = new Vector3(0, 9.81f, -4);

        Assert.True(r1.ballWillFallIn(-1));
        Assert.False(r1.ballWillFallIn(1));
        // 4.905 is the top of the flight, 9.81² / (2·9.81), which this call returns for the
        // argument 10.
        Assert.Equal(4.905f, r1.forCastBallPos(10).y, 3);
        // Adding x speed 3 moves the landing to x = 6, which no longer counts as inside half -1.
        match.volleyBall.rigidbody.velocity = new Vector3(3, 9.81f, -4);
        Assert.False(r1.ballWillFallIn(-1));
    }

    [Fact]
    public void bestAvoidIsAQuarterCourtAway()
    {
        MatchScene.load(0);
        // The ranges allow 0.5 either way around (-1, 3) for a target at (1, 5).
        Vector3 avoid = player("PlayerR1").findBestAvoid(new Vector3(1, 0, 5));
        Assert.InRange(avoid.x, -1.5f, -0.5f);
        Assert.InRange(avoid.z, 2.5f, 3.5f);
    }

    [Fact]
    public void onlyTheControlledPlayerMovesTheCamera()
    {
        MatchScene.load(0);
        Player r1 = player("PlayerR1"), b1 = player("PlayerB1");
        Transform camera = GameObject.Find(ScreenTrails.path).transform;

        // B1's request leaves the camera at x 0, while r1's request moves it by one frame of
        // personSpeed.
        b1.tellCameraPlayerGoto(new Vector3(3, 0, 0));
        MatchScene.frame();
        Assert.Equal(0, camera.position.x);
        r1.tellCameraPlayerGoto(new Vector3(3, 0, 0));
        MatchScene.frame();
        Assert.Equal(Player.personSpeed * Time.deltaTime, camera.position.x, 4);

        Assert.True(r1.allowCameraFollow());
        // disableCamFollowAtNext blocks only the next query; the call after it returns true again,
        // and B1 never allows follow.
        r1.disableCamFollowAtNext();
        Assert.False(r1.allowCameraFollow());
        Assert.True(r1.allowCameraFollow());
        Assert.False(b1.allowCameraFollow());
    }

    [Fact]
    public void matchEventsReachTheStateOnlyWhileTheMatchRuns()
    {
        Match match = MatchScene.load(0);
        Player r1 = player("PlayerR1");
        Assert.Equal(Match.MatchState.Start, match.getMatchState());

        // preHandler clears the tag of an event from its own match and leaves an event from
        // another Match untouched.
        MatchEvent e = new MatchEvent(match) { tag = "x" };
        match.preHandler(e);
        Assert.Null(e.tag);
        e = new MatchEvent(new GameObject("Match").AddComponent<Match>()) { tag = "x" };
        match.preHandler(e);
        Assert.Equal("x", e.tag);

        r1.beginRound(true, Player.PlayerRole.MainPlayer);
        MatchScene.frame();
        // After a played frame, restartBegin puts r1 back in TeamPrepare with dig distance 1.2,
        // the female model's animation and rotation 180.
        r1.restartBegin();
        Assert.Equal(PlayerStates.TeamPrepare, r1.getPlayerState());
        Assert.Equal(1.2f, r1.getMinDigDisFromBall());
        Assert.Same(r1.findChild(Player.MODEL_NAME_F).animation, r1.getAnimation().animation);
        Assert.Equal(180, r1.getRotate());
    }

    [Fact]
    public void delayTaskRunsOnceAtItsTime()
    {
        MatchScene.load(0);
        int runs = 0;
        // The 0.3 s task must not run by 0.2 s and must run exactly once by 0.4 s.
        Match.addDelayTask(o => runs++, 0.3f);
        frames(0.2f);
        Assert.Equal(0, runs);
        frames(0.2f);
        Assert.Equal(1, runs);
    }
}
