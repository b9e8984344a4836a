/*
 * Gives a GameObject a public, parameterless DisableAds method that a caller can invoke.
 */
using UnityEngine;

public class RemoveAdsDebug : MonoBehaviour
{
	public void DisableAds()
	{
	}
}
