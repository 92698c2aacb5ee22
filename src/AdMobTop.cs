using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class AdMobTop : MonoBehaviour
{
	private static AdMobTop instance = null;

	public string bannerTopID;
	public string iOSBannerTopID;

	private BannerView bannerTop;

	private bool bannerTopShown = false;

	private string currentSceneName;

	private AdRequest requestTop;  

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
		bannerTopShown = false;
		RequestBanners();
		bannerTop.Hide ();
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

		//Show the top banner while a gameplay level is loaded.
		if(currentSceneName.Contains("Level") && !currentSceneName.Contains("Choose")
		   && !bannerTopShown)
		{
			bannerTop.Show ();  
			bannerTopShown = true;
		}
		//Hide the top banner outside gameplay levels.
		else if(!currentSceneName.Contains("Level") || currentSceneName.Contains("Choose"))
		{
			if(bannerTopShown)
			{
				bannerTop.Hide ();  
				bannerTopShown = false;
			}
		}
	}

	private void RequestBanners()
	{
		string adUnitId;

		#if UNITY_ANDROID
		adUnitId = bannerTopID;
		#elif UNITY_IPHONE
		adUnitId = iOSBannerTopID;
		#else
		adUnitId = bannerTopID;
		#endif
		//create AdView
		bannerTop = new BannerView (adUnitId, AdSize.SmartBanner, AdPosition.Top);

		// Create an empty ad request.
		requestTop = new AdRequest.Builder().Build();  

		// Load the banner with the request.
		bannerTop.LoadAd(requestTop);
	}

	void OnDestroy()
	{
		if (instance == this)
			bannerTop.Destroy ();
	}

	void OnApplicationQuit()
	{
		bannerTop.Destroy ();
	}
}
