using UnityEngine;

public class HomeClick : MonoBehaviour
{
	private const float waitStillDraw = 0.5f;

	private float timeWaitStillDraw = 0f;

	private void Update()
	{
		if (this.timeWaitStillDraw > 0f)
		{
			this.timeWaitStillDraw -= Time.deltaTime;
		}
	}

	// The tap that opened a still does not close it: taps are ignored for a short wait.
	public void SetWaitStillDraw()
	{
		this.timeWaitStillDraw = waitStillDraw;
	}

	// A tap on the home screen closes the still that is shown.
	private void OnClick()
	{
		if (this.timeWaitStillDraw > 0f)
		{
			return;
		}
		HomeCtrl homeCtrl = GameObject.Find("HomeCtrl").GetComponent<HomeCtrl>();
		if (homeCtrl.GetDrawStillID() >= 0)
		{
			homeCtrl.SetDrawStillID(-1);
		}
	}
}
