/*
 * Bridges the game to the Android activity through JNI calls and turns completed in-app purchases
 * into in-game currency. One persistent MonoBehaviour, reached through Instance and kept across
 * scene loads, resolves the current activity in Awake and then asks it to create billing. In debug
 * builds the activity stays null, so every static wrapper skips its Java call and returns its
 * fallback value. Purchase results reach OnPurchaseSuccess, which notifies listeners, logs an
 * analytics state and credits coins, diamonds or a bundle by looking the SKU up in index-aligned
 * tables. Several other instance methods only store values into static fields: the video flags and
 * the offline time.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Receives the SKU string of a purchase that succeeded, before any currency is credited.
/// </summary>
public delegate void OnPurcasePackageSuccess(string skuId);
public delegate void OnFullSCreenExitClosedListener();

public class Platform : MonoBehaviour {
	/// <summary>
	/// Parallel to coinCount and adsFree: index i in all three describes the same package, so the
	/// three arrays must keep 13 entries in the same order. Indices 0-5 are coin packs, 6-11
	/// diamond packs and 12 the limited sale bundle.
	/// </summary>
	public static string[] coinSkus = new string[]{"coin_199", "coin_499", "coin_999", "coin_1999", "coin_4999", "coin_9999",
		"gold_199", "gold_499", "gold_999", "gold_1999", "gold_4999", "gold_9999","limit_sale"};
	public static int[] coinCount = new int[]{5000, 13000, 30000, 65000, 170000, 350000,
		50, 130, 300, 650, 1700, 3500,130}; 
	public static bool[] adsFree = new bool[]{false, true, true, true, true, true,
		false, true, true, true, true, true,true};
	/// <summary>
	/// Multicast delegates built up with +=, and nothing in this class removes a listener, so
	/// registering twice fires the listener twice.
	/// </summary>
	private OnPurcasePackageSuccess onPurcasePackageSuccess;
	private OnFullSCreenExitClosedListener onFullSCreenExitClosed;

	private static Platform _instance;
	
	/// <summary>
	/// Stays null in debug builds or before Init runs, which turns every wrapper below into a
	/// no-op.
	/// </summary>
	public static AndroidJavaClass jc;
	public static AndroidJavaObject currentActivity;
	public static bool isLoaded = false;
	/// <summary>
	/// Offline time in the units AddOffLineTime produces: the received value divided by 1000.
	/// </summary>
	public static long offLineTimeEnergy=0;
	/// <summary>
	/// These three flags are only ever set to true in this class, by setVideoAdsNone,
	/// setVideoAdsShow and videoFinishReward.
	/// </summary>
	public static bool setVideoNone = false;
	public static bool videoCanShow = false;
	public static bool videoClose = false;
	
	public void RegisterOnPurchaseListener(OnPurcasePackageSuccess listener)
	{
		onPurcasePackageSuccess += listener;
	}
	
	public void RegisterFullScreenExitClosedListener(OnFullSCreenExitClosedListener action)
	{
		onFullSCreenExitClosed += action;
	}
	
	/// <summary>
	/// A null SKU returns before listeners are told. Any other SKU notifies listeners first and
	/// only then credits the matching package, so an SKU missing from coinSkus still reaches the
	/// listeners but grants nothing.
	/// </summary>
	public void OnPurchaseSuccess(string skuId)
	{
		Debug.Log("on purchase success: " + skuId);
		if (null == skuId)
			return;

		if (null != onPurcasePackageSuccess)
		{
			onPurcasePackageSuccess(skuId);
		}

		// The analytics state is PURCHASE_START offset by the SKU index. For example, "gold_499"
		// is index 7: it logs PURCHASE_START + 7 and adds coinCount[7] = 130 diamonds.
		for(int i = 0; i < coinSkus.Length; i ++)
		{
			if(skuId.Equals(coinSkus[i]))
			{
				FlurryMap.flurrySwitch(FlurryMap.flurryState.PURCHASE_START + i);
				if(i <= 5) {
					PlayingData.addMyCoin(coinCount[i]);
				}
				else if(i == 12){
					PlayingData.addMyCoin(13000);
					PlayingData.addMyDiamond(coinCount[7]);
					PlayingData.saveStoreTools(1, 8);
					PlayingData.saveStoreTools(1, 17);
					PlayingData.saveSaleDone();
					SaleTimeCT.instance.hideSaleTime();
				}
				else {
					PlayingData.addMyDiamond(coinCount[i]);
				}
				break;
			}
		}
	}
	
	public void HideFullScreenSmallFromAndroid()
	{
		Debug.Log("hide fullScreen small");
		if (null != onFullSCreenExitClosed)
		{
			onFullSCreenExitClosed();
		}
	}
	
	/// <summary>
	/// Lazily finds an existing Platform in the scene, or else creates a GameObject named
	/// "Platform" and adds the component. Awake, which sets _instance, has to run before
	/// DontDestroyOnLoad dereferences _instance.
	/// </summary>
	public static Platform Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(Platform)) as Platform;
				if(_instance == null)
				{
					var platformGo = new GameObject("Platform");
					Platform platform = platformGo.AddComponent<Platform>();
					if(_instance == null)
						platform.Awake();
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Enforces one instance: a second Platform destroys its own GameObject and returns before
	/// Init, so billing is created only by the surviving instance.
	/// </summary>
	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else if ( _instance != this)
		{
			Debug.LogWarning("There is already an instance created (" + _instance.name + "). Destroying new one.");
			Destroy(this.gameObject);
			return;
		}
		
		Debug.Log("Platform Awake========");
		Init();
		CreateBilling();
	}
	
	void Start () {
		initNotification();
	}
	// Update is called once per frame
	void Update () {
		
	}
	
	
	/// <summary>
	/// Debug builds force currentActivity to null. Release builds fetch the activity once from
	/// UnityPlayer and reuse it afterwards.
	/// </summary>
	void Init()
	{
		Debug.Log("**************Platform Unity Init:"+Debug.isDebugBuild);
		if (Debug.isDebugBuild){
			currentActivity = null;
			return;
		}
		if(currentActivity == null)
		{
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
		Debug.Log("**************Platform Unity InitX:"+currentActivity);
	}
	public void CreateBilling(){
		Debug.Log("Platform creteBilling");
		if (currentActivity!=null) currentActivity.Call("internalCreateBilling");
	}
	/// <summary>
	/// Credits the package at index id without checking a purchase. Every branch returns, so the
	/// loop body runs at most once. An id at or beyond the table length grants nothing.
	/// </summary>
	public static void Billing(int id){
		for(int i = id; i < coinSkus.Length; i ++)
		{
			FlurryMap.flurrySwitch(FlurryMap.flurryState.PURCHASE_START + i);
			if(i <= 5) {
				PlayingData.addMyCoin(coinCount[i]);
				return;
			}
			else if(i == 12){
				PlayingData.addMyCoin(13000);
				PlayingData.addMyDiamond(coinCount[7]);
				PlayingData.saveStoreTools(1, 8);
				PlayingData.saveStoreTools(1, 17);
				PlayingData.saveSaleDone();
				SaleTimeCT.instance.hideSaleTime();
				return;
			}
			else {
				PlayingData.addMyDiamond(coinCount[i]);
				return;
			}
		}
	}
	
	
	public static void ShowFeatureView()
	{
		Debug.Log("Platform ShowFeatureView >_<");
		if(currentActivity != null)
		{
			currentActivity.Call("internalShowFeatureView");
		}
	}
	
	// 更多游戏界面组件隐藏
	public static void HideFeatureView()
	{
		Debug.Log("Platform HideFeatureView >_<");
		if(currentActivity != null)
		{
			// 将promotion隐藏
			currentActivity.Call("internalHideFeatureView");
		}
	}
	
	/// <summary>
	/// Like the other boolean and number queries, this returns a fallback (false, -1 or an empty
	/// string) when there is no activity, so callers cannot tell "no" apart from "unavailable".
	/// </summary>
	public static bool IsFullScreenSmallReady()
	{
		Debug.Log("Platform IsFullScreenSmallReady >_<");
		if(currentActivity != null)
		{
			return currentActivity.Call<bool>("internalIsFulScreenSmallReady");
		}
		else
			return false;
		
	}
	
	public static bool IsFullScreenSmallShowing()
	{
		Debug.Log("Platform IsFullScreenSmallShowing >_<");
		if(currentActivity != null)
		{
			return currentActivity.Call<bool>("internalIsFullScreenSmallShowing");
		}
		else
			return false;
	}
	
	
	public static void ShowFullScreenExitSmall()
	{
		Debug.Log("Platform ShowFullScreenExitSmall >_<");
		if(currentActivity != null)
		{
			currentActivity.Call("internalShowFullScreenExitSmall");
		}
	}
	
	
	public static void ShowFullScreenSmall()
	{
		Debug.Log("Platform ShowFullScreenSmall >_<");
		if(currentActivity != null)
		{
			currentActivity.Call("internalShowFullScreenSmall");
			
		}
	}
	
	public static void HideFullScreenSmall()
	{
		if(currentActivity != null)
		{
			currentActivity.Call("internalHideFullScreenSmall");
		}
	}
	
	public static bool IsAdsFree()
	{
		Debug.Log("Platform IsAdsFree >_<" + currentActivity);
		if(currentActivity != null)
		{
			return currentActivity.Call<bool>("internalIsAdsFree");
		}
		return false;
	}
	
	public static void SetAdsFree()
	{
		Debug.Log("Platform SetAdsFree >_<" + currentActivity);
		if(currentActivity != null)
		{
			currentActivity.Call("setAdsFree", true);
		}
	}
	
	public static long GetTimeLeft()
	{
		if(currentActivity != null)
		{
			return currentActivity.Call<long>("internalGetTimeLeft");
		}
		return -1;
	}
	
	public static void HideFakeLoading()
	{
		Debug.Log("Platform HideFaceLoading >_<" + currentActivity);
		if(currentActivity != null)
		{
			currentActivity.Call("internalHideFakeLoading");
		}
	}
	
	
	public static long GetServerTime()
	{
		Debug.Log("Platform GetServerTime >_<");
		if(currentActivity != null)
		{
			return currentActivity.Call<long>("internalGetServerTime");
		}
		return -1;
	}
	
	
	// 显示更多游戏界面
	public static void ShowMoreGames()
	{
		Debug.Log("Platform ShowMoreGames >_<");
		if(currentActivity != null)
		{
			currentActivity.Call("internalMoreGames");
		}
	}
	
	
	public static void Rating()
	{
		Debug.Log("Platform Rating >_<");
		if(currentActivity != null)
		{
			currentActivity.Call("internalRating");
		}
	}
	
	public static void FlurryLogEvent(string eventName)
	{
		if(currentActivity != null)
		{
			currentActivity.Call("flurryLogEvent", eventName);
		}
	}
	
	public static void FlurryLogEventMap(string title, string name, string value)
	{
		if(currentActivity != null)
		{
			currentActivity.Call("flurryLogEventMap", title, name, value);
		}
	}
	
	// 获取推荐中显示游戏的个数
	public static int GetBonusCount()
	{
		Debug.Log("Platform GetBonusCount >_<");
		if(currentActivity != null)
		{
			return currentActivity.Call<int>("internalGetBonusCount");
		}
		return -1;
	}
	
	// 设置推荐中显示游戏的个数
	public static void SetBonusCount()
	{
		Debug.Log("Platform SetBonusCount >_<");
		if(currentActivity != null)
		{
			currentActivity.Call("internalSetBonusCount");
		}
	}
	
	public static string GetPhoneModel()
	{
		if(currentActivity != null)
		{
			return currentActivity.Call<string>("getModel");
		}
		return string.Empty;
	}
	public static void ShareImage(string imagePath, string text, int extraData)
	{
		if (currentActivity != null)
		{
			currentActivity.Call("shareImage", imagePath, text, extraData);
		}
	}
	
	// 荧幕下面弹出这个气泡，使用这个接口
	public static void ToastLong(string toastString)
	{
		if(currentActivity != null)
		{
			currentActivity.Call("showToastLong", toastString);
		}
	}
	
	// 荧幕下面弹出这个气泡，使用这个接口
	public static void ToastShort(string toastString)
	{
		if(currentActivity != null)
		{
			currentActivity.Call("showToastShort", toastString);
		}
	}
	public void AddOffLineTime(string OffLineTime)
	{
		Debug.LogError("offLineTime:"+ OffLineTime);
		// The incoming string must be an integer, or long.Parse throws. For example, "90000"
		// stores 90.
		offLineTimeEnergy = long.Parse (OffLineTime) / 1000;
	}
	public static void showVideoAds()
	{
		if (currentActivity != null)
		{
			currentActivity.Call("internalVideoAds");
		}
	}
	public void setVideoAdsNone()
	{
		setVideoNone = true;
	}
	public void setVideoAdsShow()
	{
		videoCanShow = true;
	}
	public void videoFinishReward()
	{
		videoClose = true;
	}
	/// <summary>
	/// Coroutine that starts with onStart, waits for the end of the frame so ReadPixels captures
	/// the fully rendered frame, and then saves a PNG of the whole screen.
	/// </summary>
	public IEnumerator TakeScreenshot(System.Action onStart, System.Action<string> onFinish) 
	{
		if(null != onStart)
			onStart();
		yield return new WaitForEndOfFrame();
		ToastLong("Wait a moment, we are taking a photo..");
		int width = Screen.width;
		int height = Screen.height;
		// RGB24 without mipmaps drops alpha. The texture is destroyed right after encoding, since
		// only the PNG bytes are kept.
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		byte[] screenshot = tex.EncodeToPNG();
		Destroy(tex);
		// The file name is the local time as a Windows file time, so captures taken at different
		// times get different names under persistentDataPath. onFinish receives this full path.
		string imagePath =  Application.persistentDataPath + "/" + System.DateTime.Now.ToFileTime() + ".png";
		System.IO.File.WriteAllBytes(imagePath, screenshot);
		if(null != onFinish)
			onFinish(imagePath);
	}
	public static void energyStopExit()
	{
		if (currentActivity != null)
		{
			currentActivity.Call("internalEnergyStop");
		}
	}
	/// <summary>
	/// Clearing _instance lets a later Instance call build a new Platform instead of returning a
	/// destroyed one.
	/// </summary>
	public void OnApplicationQuit()
	{
		energyStopExit();
		Destroy (gameObject);
		_instance = null;
	}
	/// <summary>
	/// Notification 2 is cancelled and rescheduled with zero delay on every start. Notifications 1
	/// and 3 are scheduled only while getNotification returns 0, after which saveNotification is
	/// called.
	/// </summary>
	public static void initNotification()
	{
		if (currentActivity != null)
		{
			cancleNotification_ID(2);
			setNotification(2, 0);
			
			if(PlayingData.getNotification() == 0){
				Debug.LogError("setNotification");
				setNotification(1, 0);
				setNotification(3, 0);
				PlayingData.saveNotification();
			}
		}
	}
	public static void setNotification(int id, long delayTime)
	{
		if (currentActivity != null)
		{
			currentActivity.Call("internalSetNotification", id, delayTime);
		}
	}
	public static void cancleNotification_ID(int id)
	{
		if (currentActivity != null)
		{
			currentActivity.Call("internalCancelNotification", id);
		}
	}
}
