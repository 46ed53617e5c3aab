/*
 * Shares an outcome message through the device's native share mechanism and offers simple actions
 * to open web pages or quit. OpenSharingOnNativedevice builds the message from values stored in
 * PlayerPrefs and passes it to the share method for the running platform.
 */
using UnityEngine;

public class SocialSharing : MonoBehaviour
{

    private const string shareURLFacebook = "http://www.facebook.com/dialog/feed";
    private const string shareURLTwitter = "http://twitter.com/intent/tweet";

    public static void shareViaIOS(string text, string url, string related, string lang = "en")
    {
    }


    public static void shareViaAndroid(string text, string url, string related, string lang = "en")
	{
		 
		// Builds an Android ACTION_SEND intent of type text/plain, with text as the subject and
		// related as the body, then starts it from Unity's current activity.
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		// Call<AndroidJavaObject> is used because the Intent setters return the Intent itself.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), text);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), related);
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);

	}

	public void OpenSharingOnNativedevice()
	{
        // Both outcome preferences are reset to zero before sharing; missing name or outcome keys
        // read back as empty strings.
        PlayerPrefs.SetInt("OutcomeRange", 0);
        PlayerPrefs.SetFloat("OutcomeValue", 0);

        string nameOne = PlayerPrefs.GetString("nameOne");
        string nameTwo = PlayerPrefs.GetString("nameTwo");
        string outcomeOne = PlayerPrefs.GetString("OutcomeText");

        string tweetText = nameOne + " and " + nameTwo + " outcome is: " + outcomeOne;

        // On platforms other than Android and iOS no share method is called.
        if (Application.platform == RuntimePlatform.Android)
        {
            shareViaAndroid("Best Friends Forever?", "http://www.belvotix.com", tweetText, "en");
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            shareViaIOS("Best Friends Forever?", "http://www.belvotix.com", tweetText, "en");
        }

    }

    public void GotoDeveloper()
    {
        Application.OpenURL("http://www.belvotix.com");
    }

    public void GotoMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=BelvoTix");
    }

    public void CloseApp()
    {
        Application.Quit();
    }

}
