// Stand-in for the TGAdsBarController ads bar, which is not rebuilt: a tapped button only prints its name.
using UnityEngine;

public class TGAdsBarController : MonoBehaviour
{
	public void TappedOnButton(string buttonName)
	{
		Debug.Log("TGAdsBarController: tapped " + buttonName);
	}
}
