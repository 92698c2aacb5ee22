using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class AdMobBottom : MonoBehaviour
{
	private static AdMobBottom instance = null;

	public string bannerBottomID;
	public string iOSBannerBottomID;

	private BannerView bannerBottom;

	private bool bannerBottomShown = false;

	private string currentSceneName;

	private AdRequest requestBottom;  

	void Awake()
	{
		if (instance != null)
		{
			//A second copy comes with each reload of the scene that holds the ad object.
			Destroy(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);
		bannerBottomShown = true;
		RequestBanners();
	}

	void OnEnable()
	{
		//You need to explicitly subscribe to the SceneManager.sceneLoaded event.
		//This event is sent when a new scene is loaded.
		if (instance == this)
			SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}

	void OnDisable()
	{
		//When the object is no longer active, un-subscribe from the SceneManager.sceneLoaded event.
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}

	//This is called each time a scene is loaded.
	void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
	{
		//Assign currentSceneName to  the name of the loaded Scene.
		currentSceneName = scene.name;

		//Hide the bottom banner while a gameplay level is loaded.
		if(currentSceneName.Contains("Level") && !currentSceneName.Contains("Choose")
		   && bannerBottomShown)
		{
			bannerBottom.Hide ();
			bannerBottomShown = false;
		}
		//Show the bottom banner again outside gameplay levels.
		else if(!currentSceneName.Contains("Level") || currentSceneName.Contains("Choose"))
		{
			if(!bannerBottomShown)
			{
				bannerBottom.Show ();
				bannerBottomShown = true;
			}
		}
	}

	private void RequestBanners()
	{
		string adUnitId;

		#if UNITY_ANDROID
		adUnitId = bannerBottomID;
		#elif UNITY_IPHONE
		adUnitId = iOSBannerBottomID;
		#else
		adUnitId = bannerBottomID;
		#endif
		//create AdView
		bannerBottom = new BannerView (adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

		// Create an empty ad request.
		requestBottom = new AdRequest.Builder().Build();  

		// Load the banner with the request.
		bannerBottom.LoadAd(requestBottom);
	}

	void OnDestroy()
	{
		if (instance == this)
			bannerBottom.Destroy ();
	}

	void OnApplicationQuit()
	{
		bannerBottom.Destroy ();
	}
}
