using UnityEngine;

public class LoadingCtrl : MonoBehaviour
{
	private GameObject objNowLoading;

	// Shows or hides the loading indicator, the child "NowLoading".
	public void SetNowLoading(bool flag)
	{
		if (this.objNowLoading == null)
		{
			this.objNowLoading = base.transform.FindChild("NowLoading").gameObject;
		}
		this.objNowLoading.SetActive(flag);
	}
}
