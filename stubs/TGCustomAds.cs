// Stand-in for the TGCustomAds ad service, which is not rebuilt: it always has an interstitial, prints
// that it shows, and closes it at the next tap.
using UnityEngine;

public class TGFullScreenAdsController
{
	public bool m_bAdsDisplaying;
}

public class TGCustomAds : MonoBehaviour
{
	public TGFullScreenAdsController m_fullScreenAdsController = new TGFullScreenAdsController();
	GameObject m_delegate;
	bool m_bPressed;

	/// <summary>
	/// Keeps the object that hears of the ads, and tells it at once that one is available.
	/// </summary>
	public void SetDelegate(GameObject delegateObject)
	{
		m_delegate = delegateObject;
		if(m_delegate != null)
		{
			m_delegate.SendMessage("OnCustomFullScreenAdsAvailableFromTGCustomAds");
		}
	}

	public void ShowInterstitial()
	{
		Debug.Log("TGCustomAds: interstitial shown; a tap closes it");
		m_fullScreenAdsController.m_bAdsDisplaying = true;
		m_bPressed = false;
		m_delegate.SendMessage("OnCustomCustomFullScreenAdsStartedFromTGCustomAds");
	}

	/// <summary>
	/// A press and then a release, both after the ad showed, close it.
	/// </summary>
	void Update()
	{
		if(!m_fullScreenAdsController.m_bAdsDisplaying)
		{
			return;
		}
		if(Input.GetMouseButtonDown(0))
		{
			m_bPressed = true;
		}
		else if(m_bPressed && Input.GetMouseButtonUp(0))
		{
			m_fullScreenAdsController.m_bAdsDisplaying = false;
			Debug.Log("TGCustomAds: interstitial closed");
			m_delegate.SendMessage("OnCustomCustomFullScreenAdsClosedFromTGCustomAds");
		}
	}
}
