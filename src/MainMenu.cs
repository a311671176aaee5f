/*
 * Drives the start menu. It reads the typed name each frame and enables Play only for 1 to 19
 * characters. On Play it stores the name in PlayerPrefs and loads scene 1, either at once or after
 * a video ad. The ad callbacks set adShow when a video loads or fails, and every closed or
 * finished callback loads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using ChartboostSDK;

public class MainMenu : MonoBehaviour,INonSkippableVideoAdListener, IRewardedVideoAdListener,ISkippableVideoAdListener {



	public Button buttonPlay;
	public Text NameInput;
	public string Name = string.Empty;
	bool adShow;

	void Start()
	{
		// All three video types share adShow, so it reflects whichever type reported loading or
		// failing last.
		Appodeal.setSkippableVideoCallbacks(this);
		Appodeal.setNonSkippableVideoCallbacks(this);
		Appodeal.setRewardedVideoCallbacks(this);
	}

	public void LoadLevel()
	{
		if(!Name.Equals(string.Empty))
		{
			PlayerPrefs.SetString("Name",Name);



			if(adShow == true)
			{
				// The scene change is left to the ad's closed or finished callback.
				Appodeal.show(130);
			}else
			{
				Application.LoadLevel(1);
			}
		}
	}
	public void MoreG()
	{
		Chartboost.showMoreApps(CBLocation.HomeScreen);
	}
	public void Facebook()
	{
		Application.OpenURL("https://www.facebook.com/examplegames/");
	}
	public void Twitter()
	{
		Application.OpenURL("https://twitter.com/examplegames");
	}
	public void Vk()
	{
		Application.OpenURL("https://vk.com/examplegames");
	}
	void Update()
	{
		// Name is refreshed here, so LoadLevel's empty check and this length range both act on the
		// latest text.
		Name = NameInput.text;
		if(Name.Length > 0 && Name.Length < 20)
		{
			buttonPlay.interactable = true;
		}else
		{
			buttonPlay.interactable = false;
		}
	}

	public void onSkippableVideoLoaded(){adShow = true;}
	public void onSkippableVideoFailedToLoad(){adShow = false;}
	public void onSkippableVideoShown(){}
	public void onSkippableVideoFinished()
	{
		Application.LoadLevel(1);
	}
	public void onSkippableVideoClosed(){Application.LoadLevel(1);}

	public void onNonSkippableVideoLoaded() {adShow = true;}
	public void onNonSkippableVideoFailedToLoad(){adShow = false;}
	public void onNonSkippableVideoShown() {}
	public void onNonSkippableVideoClosed()
	{
		Application.LoadLevel(1);
	}
	public void onNonSkippableVideoFinished()
	{
		Application.LoadLevel(1);
	}


	public void onRewardedVideoLoaded() {adShow = true;}
	public void onRewardedVideoFailedToLoad() {adShow = false;}
	public void onRewardedVideoShown() {}
	public void onRewardedVideoClosed()
	{
		Application.LoadLevel(1);
	}
	public void onRewardedVideoFinished(int amount, string name) 
	{
		Application.LoadLevel(1);
	}
}
