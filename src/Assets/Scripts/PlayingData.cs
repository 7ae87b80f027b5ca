using UnityEngine;

public static class PlayingData
{
    //关卡球员属性: 性别(0女 1男 2混合),0,进攻,防守,速度,精准,浮空球,0,0,0,0,男皮肤,女皮肤
    public static readonly string[] playerPropertyData = {
        "0,0,30,30,35,40,20,0,0,0,0,1,2",
        "1,0,32,32,37,42,22,0,0,0,0,2,3",
        "2,0,34,34,39,44,24,0,0,0,0,3,1",
        "0,0,36,36,41,46,26,0,0,0,0,1,2",
        "1,0,38,38,43,48,28,0,0,0,0,2,3",
        "2,0,40,40,45,50,30,0,0,0,0,3,1",
        "0,0,42,42,47,52,32,0,0,0,0,1,2",
        "1,0,44,44,49,54,34,0,0,0,0,2,3",
        "2,0,46,46,51,56,36,0,0,0,0,3,1",
        "0,0,48,48,53,58,38,0,0,0,0,1,2",
        "1,0,50,50,55,60,40,0,0,0,0,2,3",
        "2,0,52,52,57,62,42,0,0,0,0,3,1",
        "0,0,54,54,59,64,44,0,0,0,0,1,2",
        "1,0,56,56,61,66,46,0,0,0,0,2,3",
        "2,0,58,58,63,68,48,0,0,0,0,3,1",
        "0,0,60,60,65,70,50,0,0,0,0,1,2",
        "1,0,62,62,67,72,52,0,0,0,0,2,3",
        "2,0,64,64,69,74,54,0,0,0,0,3,1",
        "0,0,66,66,71,76,56,0,0,0,0,1,2",
        "1,0,68,68,73,78,58,0,0,0,0,2,3",
        "2,0,70,70,75,80,60,0,0,0,0,3,1",
        "0,0,72,72,77,82,62,0,0,0,0,1,2",
        "1,0,74,74,79,84,64,0,0,0,0,2,3",
        "2,0,76,76,81,86,66,0,0,0,0,3,1",
        "0,0,78,78,83,88,68,0,0,0,0,1,2",
        "2,0,70,70,70,75,60,0,0,0,0,2,3"};

    //每关的对手国家, [25] 对手是自己国家时的替补
    public static readonly string[] levelOrder = {
        "JPN", "ITA", "GER", "RUS", "NED", "CHN", "USA", "BRA", "JPN", "ITA", "GER", "RUS", "NED",
        "CHN", "USA", "BRA", "JPN", "ITA", "GER", "RUS", "NED", "CHN", "USA", "BRA", "USA", "AUS"};

    //可选国家: 代码,名字
    public static readonly string[] countryList = {
        "CHN,China", "USA,United States", "BRA,Brazil", "GER,Germany",
        "ITA,Italy", "JPN,Japan", "RUS,Russia", "NED,Netherlands"};

    /// <summary>
    /// Set by MatchScene.load. Being static, it survives scene reloads.
    /// </summary>
    public static int levelNumber;
    public static int quickNumber;

    public static readonly string PROPERTY_KEY = "propertyKey";
    public static readonly string MAN_SKIN_KEY = "manSkinKey";
    public static readonly string WOMAN_SKIN_KEY = "womanSkinKey";
    public static readonly string HAIR_KEY = "hairKey";
    public static readonly string CHOOSE_COUNTRY_KEY = "chooseCountryKey";
    public static readonly string FASHION_CLOTH_KEY = "fashionClothKey";
    public static readonly string COIN_KEY = "coinKey";
    public static readonly string DIAMOND_KEY = "diamondKey";
    public static readonly string STORE_TOOLS_KEY = "storeToolsKey";
    public static readonly string SALE_DONE_KEY = "saleDoneKey";
    public static readonly string NOTIFICATION_KEY = "notificationKey";

    //0/1 进攻 男/女, 2/3 防守, 4/5 速度, 6/7 精准
    public static int getPropertyNum(int index)
    {
        // The key is the prefix plus the index, for example "propertyKey3". An index that was
        // never saved reads 50.
        return PlayerPrefs.GetInt(PROPERTY_KEY + index, 50);
    }

    public static int getManSkinNum()
    {
        return PlayerPrefs.GetInt(MAN_SKIN_KEY, 0);
    }

    public static int getWomanSkinNum()
    {
        return PlayerPrefs.GetInt(WOMAN_SKIN_KEY, 0);
    }

    public static int getHairNum()
    {
        return PlayerPrefs.GetInt(HAIR_KEY, 0);
    }

    public static int getChooseCountry()
    {
        // -1 means no country has been chosen yet.
        return PlayerPrefs.GetInt(CHOOSE_COUNTRY_KEY, -1);
    }

    public static int getFashionCloth()
    {
        return PlayerPrefs.GetInt(FASHION_CLOTH_KEY, 0);
    }

    public static void addMyCoin(int count)
    {
        // A negative count subtracts. Nothing stops the total going below zero.
        PlayerPrefs.SetInt(COIN_KEY, PlayerPrefs.GetInt(COIN_KEY, 0) + count);
    }

    public static void addMyDiamond(int count)
    {
        PlayerPrefs.SetInt(DIAMOND_KEY, PlayerPrefs.GetInt(DIAMOND_KEY, 0) + count);
    }

    public static void saveStoreTools(int count, int toolId)
    {
        // Each tool keeps its own count, for example under the key "storeToolsKey3".
        PlayerPrefs.SetInt(STORE_TOOLS_KEY + toolId, PlayerPrefs.GetInt(STORE_TOOLS_KEY + toolId, 0) + count);
    }

    public static void saveSaleDone()
    {
        // This flag is only ever set to 1; nothing here clears it.
        PlayerPrefs.SetInt(SALE_DONE_KEY, 1);
    }

    public static int getNotification()
    {
        // Reads 0 until saveNotification is called.
        return PlayerPrefs.GetInt(NOTIFICATION_KEY, 0);
    }

    public static void saveNotification()
    {
        PlayerPrefs.SetInt(NOTIFICATION_KEY, 1);
    }
}
