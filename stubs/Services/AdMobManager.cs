// Ads stand-in: shows nothing; it only keeps whether the banner is shown.
using UnityEngine;

public class AdMobManager : MonoBehaviour
{
	public static AdMobManager instance;
	public bool shown;

	public void StartAdMoB()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	public void show() { shown = true; }
	public void hide() { shown = false; }
}
