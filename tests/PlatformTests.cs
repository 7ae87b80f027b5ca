/*
 * Checks Platform's expected behaviour through the whole scene. Each test builds the scene with
 * MatchScene.load, then drives Platform through SendMessage, its static members or its Instance.
 * Saved values are read through the pref helper brought in from Scene. Release-build tests switch
 * Debug.isDebugBuild off before loading and then inspect the call strings that the stub Android
 * activity records.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;
using static Scene;

public class PlatformTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so every test starts
    /// with a debug build and no activity; otherwise these statics would leak between tests.
    /// </summary>
    public void Dispose()
    {
        Debug.isDebugBuild = true;
        Platform.currentActivity = null;
    }

    [Fact]
    public void storeCallbackGrantsThePackAndTellsListeners()
    {
        MatchScene.load(0);
        string heard = null;
        Platform.Instance.RegisterOnPurchaseListener(sku => heard = sku);
        // PlayerPrefs lives in a static dictionary shared by all tests, so each test compares
        // against values read beforehand rather than absolute amounts.
        int coins = pref(PlayingData.COIN_KEY);

        // coin_499 is expected to reach the listener and add 13000 coins.
        GameObject.Find("Platform").SendMessage("OnPurchaseSuccess", "coin_499");
        Assert.Equal("coin_499", heard);
        Assert.Equal(coins + 13000, pref(PlayingData.COIN_KEY));
    }

    [Fact]
    public void eachSkuGroupGrantsItsOwnAndOthersNothing()
    {
        MatchScene.load(0);
        GameObject platform = GameObject.Find("Platform");
        int heard = 0;
        Platform.Instance.RegisterOnPurchaseListener(sku => heard++);
        int coins = pref(PlayingData.COIN_KEY), diamonds = pref(PlayingData.DIAMOND_KEY);
        int tool8 = pref(PlayingData.STORE_TOOLS_KEY + 8), tool17 = pref(PlayingData.STORE_TOOLS_KEY + 17);

        platform.SendMessage("OnPurchaseSuccess", "gold_999");
        Assert.Equal(diamonds + 300, pref(PlayingData.DIAMOND_KEY));
        // limit_sale is expected to add 13000 coins and 130 diamonds, on top of the 300 diamonds
        // from gold_999. It should also add one each of tools 8 and 17, set the sale-done flag and
        // hide SaleTime.
        platform.SendMessage("OnPurchaseSuccess", "limit_sale");
        Assert.Equal(coins + 13000, pref(PlayingData.COIN_KEY));
        Assert.Equal(diamonds + 430, pref(PlayingData.DIAMOND_KEY));
        Assert.Equal(tool8 + 1, pref(PlayingData.STORE_TOOLS_KEY + 8));
        Assert.Equal(tool17 + 1, pref(PlayingData.STORE_TOOLS_KEY + 17));
        Assert.Equal(1, pref(PlayingData.SALE_DONE_KEY));
        Assert.False(GameObject.Find("SaleTime").active);

        platform.SendMessage("OnPurchaseSuccess", "coin_free");
        platform.SendMessage("OnPurchaseSuccess", null);
        // Four purchases were sent but only three listener calls are expected, and neither
        // coin_free nor null may change coins or diamonds.
        Assert.Equal(3, heard);
        Assert.Equal(coins + 13000, pref(PlayingData.COIN_KEY));
        Assert.Equal(diamonds + 430, pref(PlayingData.DIAMOND_KEY));
    }

    [Fact]
    public void billingGrantsThePackById()
    {
        MatchScene.load(0);
        int diamonds = pref(PlayingData.DIAMOND_KEY);
        // Pack id 7 is expected to add 130 diamonds, the same as the diamond part of limit_sale.
        Platform.Billing(7);
        Assert.Equal(diamonds + 130, pref(PlayingData.DIAMOND_KEY));
    }

    [Fact]
    public void thereIsOnePlatformUntilTheAppQuits()
    {
        MatchScene.load(0);
        Platform first = Platform.Instance;
        Assert.Same(GameObject.Find("Platform").GetComponent<Platform>(), first);

        GameObject second = new GameObject("Platform");
        second.AddComponent<Platform>();
        // The stub's AddComponent runs no Awake, so the test sends it by hand; the duplicate is
        // then expected to remove its own object.
        second.SendMessage("Awake");
        Assert.DoesNotContain(second, GameObject.scene);
        Assert.Same(first, Platform.Instance);

        // After quit, Instance is expected to build a fresh Platform object and log exactly one
        // Platform Awake line.
        first.OnApplicationQuit();
        Assert.DoesNotContain(first.gameObject, GameObject.scene);
        Platform made = null;
        string awoke = log(() => made = Platform.Instance);
        Assert.Single(awoke.Split('\n'), line => line.Contains("Platform Awake"));
        Assert.NotSame(first, made);
        Assert.Same(made.gameObject, GameObject.Find("Platform"));
    }

    [Fact]
    public void debugBuildHasNoAndroidSide()
    {
        MatchScene.load(0);
        // A debug build is expected to create no activity and to answer not ready, -1 and an empty
        // model name.
        Assert.Null(Platform.currentActivity);
        Assert.False(Platform.IsFullScreenSmallReady());
        Assert.Equal(-1, Platform.GetTimeLeft());
        Assert.Equal("", Platform.GetPhoneModel());
    }

    [Fact]
    public void releaseBuildCallsTheActivityWhichAnswersUnpaid()
    {
        // This must be set before load, because the activity is expected to exist only for a
        // release build. The stub activity answers false, 0 and null.
        Debug.isDebugBuild = false;
        MatchScene.load(0);
        AndroidJavaObject activity = Platform.currentActivity;

        Assert.False(Platform.IsAdsFree());
        Assert.Equal(0, Platform.GetServerTime());
        Assert.Null(Platform.GetPhoneModel());
        Platform.ShareImage("shot.png", "hi", 3);
        Assert.Contains("internalCreateBilling()", activity.calls);
        Assert.Contains("internalIsAdsFree()", activity.calls);
        Assert.Contains("shareImage(shot.png, hi, 3)", activity.calls);
    }

    [Fact]
    public void notificationsOneAndThreeAreSetOnTheFirstStartOnly()
    {
        // A value of 0 marks the first start. The expected calls come in this order, and the key
        // reads 1 afterwards.
        PlayerPrefs.SetInt(PlayingData.NOTIFICATION_KEY, 0);
        Debug.isDebugBuild = false;
        MatchScene.load(0);
        Assert.Equal(new[] { "internalCreateBilling()", "internalCancelNotification(2)", "internalSetNotification(2, 0)",
            "internalSetNotification(1, 0)", "internalSetNotification(3, 0)" }, Platform.currentActivity.calls);
        Assert.Equal(1, PlayingData.getNotification());

        // The activity is cleared so that the second load's list holds only its own calls;
        // notifications 1 and 3 are not expected again.
        Platform.currentActivity = null;
        MatchScene.load(0);
        Assert.Equal(new[] { "internalCreateBilling()", "internalCancelNotification(2)", "internalSetNotification(2, 0)" },
            Platform.currentActivity.calls);
    }

    [Fact]
    public void closingTheFullScreenAdTellsListeners()
    {
        MatchScene.load(0);
        int closed = 0;
        Platform.Instance.RegisterFullScreenExitClosedListener(() => closed++);
        GameObject.Find("Platform").SendMessage("HideFullScreenSmallFromAndroid");
        Assert.Equal(1, closed);
    }

    [Fact]
    public void androidSideSetsOffLineTimeAndVideoFlags()
    {
        MatchScene.load(0);
        GameObject platform = GameObject.Find("Platform");
        // These flags are static, so they are reset here; the messages below must then set each
        // one.
        Platform.videoCanShow = Platform.setVideoNone = Platform.videoClose = false;

        // The string 5500 is expected to yield 5 energy.
        platform.SendMessage("AddOffLineTime", "5500");
        platform.SendMessage("setVideoAdsShow");
        platform.SendMessage("setVideoAdsNone");
        platform.SendMessage("videoFinishReward");
        Assert.Equal(5, Platform.offLineTimeEnergy);
        Assert.True(Platform.videoCanShow && Platform.setVideoNone && Platform.videoClose);
    }

    [Fact]
    public void screenshotIsAPngOfTheScreenAfterTheFrame()
    {
        // The toast is checked in the activity's calls, so a release build is needed.
        Debug.isDebugBuild = false;
        MatchScene.load(0);
        bool started = false;
        string path = null;
        IEnumerator shot = Platform.Instance.TakeScreenshot(() => started = true, p => path = p);

        // The first step runs up to the yield of WaitForEndOfFrame: the start callback has run,
        // but no path has been reported yet.
        Assert.True(shot.MoveNext());
        Assert.True(started);
        Assert.IsType<WaitForEndOfFrame>(shot.Current);
        Assert.Null(path);
        // The second step ends the coroutine, after the toast has been shown and the file written.
        Assert.False(shot.MoveNext());
        Assert.Contains("showToastLong(Wait a moment, we are taking a photo..)", Platform.currentActivity.calls);
        Assert.Equal(Application.persistentDataPath, Path.GetDirectoryName(path));
        byte[] png = File.ReadAllBytes(path);
        Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));
        // Bytes 16 to 23 are the PNG header's big-endian width and height: 3*256+32 = 800 and
        // 1*256+224 = 480, the Screen size that load sets.
        Assert.Equal(new byte[] { 0, 0, 3, 32, 0, 0, 1, 224 }, png[16..24]);
    }
}
