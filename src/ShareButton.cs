/*
 * Shows a share panel with a preview image from RenderShareImage and a prize marker, and sends
 * that image with a score message to an Android share intent. Each share button starts a coroutine
 * that waits for the frame to finish, builds the text through GetShareText and opens the intent,
 * and the handler also logs an analytics event. Building the text grants the one-time coin reward,
 * so the reward is given as soon as the intent opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShareButton : MonoBehaviour
{
    const string Gamename = "HELIHOPPER!";

    public RawImage ShareImg;
    public GameObject SharePrize;

    public GameObject IosShareObject;
    public GameObject AndroidShareObject;

    const string StoreLinkIos = "Get: https://itunes.apple.com/app/idYOUR_APP_STORE_ID";
    const string StoreLinkAndroid = "Get: https://play.google.com/store/apps/details?id=com.galdeto.helihopper";

    void Start()
    {
        IosShareObject.SetActive(false);
        AndroidShareObject.SetActive(true);
    }

    void OnDestroy()
    {
       
    }

    void OnEnable()
    {
        ShareImg.texture = RenderShareImage.Instance.GetTexture();
        // The prize marker stays visible only until GetShareText sets ShareDone.
        SharePrize.SetActive(!SaveGame.Instance.ShareDone);
    }
	
    public void ShareMedia()
    {
        StartCoroutine(ShareNative());
        CustomAnalytics.Instance.CustomEvent(CustomAnalytics.Share, null);
    }

    IEnumerator ShareNative() 
    {
        yield return new WaitForEndOfFrame();

        // Unlike the Twitter and Facebook variants, this passes no package name.
        AndroidSocialGate.StartShareIntent("Share", GetShareText(), RenderShareImage.Instance.GetTexture(), string.Empty);

        yield return new WaitForSeconds(0.5f);
    }


    IEnumerator PostTwitterScreenshot()
    {
        yield return new WaitForEndOfFrame();

        AndroidSocialGate.StartShareIntent("Share", GetShareText(), RenderShareImage.Instance.GetTexture(), "twi");

        yield return new WaitForSeconds(0.5f);
    }


    IEnumerator PostFBScreenshot()
    {
        yield return new WaitForEndOfFrame();

        // Passing true drops the trailing handle from the hashtag part of the text.
        AndroidSocialGate.StartShareIntent("Share", GetShareText(true), RenderShareImage.Instance.GetTexture(), "facebook.katana");

        yield return new WaitForSeconds(0.5f);
    }

    private static string GetShareText(bool isfacebook = false)
    {
        // Coins are granted only on the first share; ShareDone is set right after, so later shares
        // give nothing.
        if(!SaveGame.Instance.ShareDone)
        {
            UIController.Instance.CollectCoinAnimate(50);
        }

        SaveGame.Instance.ShareDone = true;

        string scoreText;
        scoreText = string.Format("HOP HOP {0} ", SaveGame.Instance.TotalScore);
        
        string storeLink;
        storeLink = StoreLinkIos;

        storeLink = StoreLinkAndroid;
        
        // With a TotalScore of 120 the text reads "HOP HOP 120", then the hashtag part, then the
        // store line.
        return string.Format("{0} {1} {2}", scoreText, isfacebook ? "#helihopper" : "#helihopper @galdeto", storeLink);
    }

    public void ShareToTwitter()
    {
		StartCoroutine(PostTwitterScreenshot());
        CustomAnalytics.Instance.CustomEvent(CustomAnalytics.Share, null);
    }

    public void ShareToFacebook()
    {
        StartCoroutine(PostFBScreenshot());
        CustomAnalytics.Instance.CustomEvent(CustomAnalytics.Share, null);
    }

    public void Close()
    {
        UIController.Instance.UnPause();
    }

}
