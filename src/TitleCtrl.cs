/*
 * Runs the title screen. On Start it looks up the yes/no and OK dialogs while they are still
 * active, hides them, and shows either the Text object or the White object depending on the launch
 * count. The repair button opens the yes/no dialog with an explanation. Choosing Yes starts a
 * coroutine that turns the loading indicator on and downloads the movie and then 40 still images
 * one after another. When it finishes, it shows the OK dialog with a completion message. Each
 * message label is created from PrefabLabelMsg and replaces any earlier one.
 */
using System;
using System.Collections;
using UnityEngine;

public class TitleCtrl : MonoBehaviour
{
	public GameObject PrefabLabelMsg;

	private GameObject objUIRootDialogYesNo;

	private GameObject objUIRootDialogOk;

	private GameObject objBaseDialogYesNo;

	private GameObject objBaseDialogOk;

	private void Start()
	{
		// GameObject.Find skips inactive objects, so the references are taken before
		// SetActive(false); later code re-shows the dialogs only through these fields.
		this.objUIRootDialogYesNo = GameObject.Find("UI Root_Dialog_YesNo");
		this.objUIRootDialogOk = GameObject.Find("UI Root_Dialog_Ok");
		this.objBaseDialogYesNo = GameObject.Find("Base_Dialog_YesNo");
		this.objBaseDialogOk = GameObject.Find("Base_Dialog_Ok");
		this.objUIRootDialogYesNo.SetActive(false);
		this.objUIRootDialogOk.SetActive(false);
		this.objUIRootDialogYesNo.GetComponent<UIPanel>().alpha = 1f;
		this.objUIRootDialogOk.GetComponent<UIPanel>().alpha = 1f;
		// SystemCtrl has already raised StartupCount, so 1 means first launch: that run keeps Text
		// and hides White, and later runs do the reverse.
		if (Singleton<SystemCtrl>.instance.GetStartupCount() >= 2)
		{
			GameObject.Find("Text").SetActive(false);
		}
		else
		{
			GameObject.Find("White").SetActive(false);
		}
	}

	private void Update()
	{
	}

	public void destroyWhite()
	{
		UnityEngine.Object.Destroy(GameObject.Find("White"));
	}

	public void destroyText()
	{
		UnityEngine.Object.Destroy(GameObject.Find("Text"));
	}

	public void PressRepair()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		UnityEngine.Debug.Log("PressRepair");
		// FindObjectsOfTypeAll also returns inactive objects, so labels left inside a hidden
		// dialog are removed too.
		GameObject[] objAll = Resources.FindObjectsOfTypeAll<GameObject>();
		for (int i = 0; i < objAll.Length; i++)
		{
			GameObject obj = objAll[i];
			if (obj.name.Contains("LabelMsgForDialog"))
			{
				UnityEngine.Object.Destroy(obj);
			}
		}
		GameObject objLabel = UnityEngine.Object.Instantiate<GameObject>(this.PrefabLabelMsg);
		UILabel uiLabel = objLabel.GetComponent<UILabel>();
		uiLabel.depth = 11002;
		uiLabel.text = "リソース一括ダウンロードをします（Wifi推奨）。アルバム表示がうまくいかない場合等お試しください。（ゲームのプレイデータは消えません）";
		objLabel.transform.parent = this.objBaseDialogYesNo.transform;
		objLabel.transform.localPosition = new Vector3(-20f, -20f);
		objLabel.transform.localScale = new Vector3(1f, 1f);
		// This name lets the next PressRepair call or the completion message find and destroy this
		// label.
		objLabel.name = "LabelMsgForDialog";
		this.objUIRootDialogYesNo.SetActive(true);
	}

	public void DialogYesNoClose()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
		this.objUIRootDialogYesNo.SetActive(false);
	}

	public void DialogYesNoSelectYes()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se01");
		base.StartCoroutine("GetContentsAllResources");
	}

	public void DialogOkClose()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se01");
		this.objUIRootDialogOk.SetActive(false);
	}

	private IEnumerator GetContentsAllResources()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			// With no network the coroutine ends here and the yes/no dialog stays open.
			yield break;
		}
		// The close sound call runs while SoundPlayerSE's skip flag is set, and the flag is
		// cleared right after.
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		this.DialogYesNoClose();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
		GameObject objLoadingCtrl = GameObject.Find("LoadingCtrl");
		LoadingCtrl script = objLoadingCtrl.GetComponent<LoadingCtrl>();
		script.SetNowLoading(true);
		string file = string.Empty;
		string url = "http://" + Communicate.ipAddress + "/cdn/" + Singleton<Communicate>.instance.GetMovieFileName();
		Coroutine getMovie = base.StartCoroutine(Singleton<Communicate>.instance.GetContents(url));
		// Each download is waited on before the next one starts, so requests run one at a time.
		yield return getMovie;
		int stillCnt = 40; //40枚
		for (int i = 1; i <= stillCnt; i++)
		{
			// Pads the index to three digits: 7 gives /still_007.png and 25 gives /still_025.png.
			if (i < 10)
			{
				file = "/still_00" + i + ".png";
			}
			else if (i < 100)
			{
				file = "/still_0" + i + ".png";
			}
			else
			{
				file = "/still_" + i + ".png";
			}
			url = "http://" + Communicate.ipAddress + "/cdn" + file;
			Coroutine getContents = base.StartCoroutine(Singleton<Communicate>.instance.GetContents(url));
			yield return getContents;
		}
		script.SetNowLoading(false);
		GameObject[] objAll = Resources.FindObjectsOfTypeAll<GameObject>();
		for (int j = 0; j < objAll.Length; j++)
		{
			GameObject obj = objAll[j];
			if (obj.name.Contains("LabelMsgForDialog"))
			{
				UnityEngine.Object.Destroy(obj);
			}
		}
		GameObject objLabel = UnityEngine.Object.Instantiate<GameObject>(this.PrefabLabelMsg);
		UILabel uiLabel = objLabel.GetComponent<UILabel>();
		uiLabel.depth = 11002;
		uiLabel.text = "リソースのダウンロードが完了しました。";
		objLabel.transform.parent = this.objBaseDialogOk.transform;
		objLabel.transform.localPosition = new Vector3(-20f, -20f);
		objLabel.transform.localScale = new Vector3(1f, 1f);
		objLabel.name = "LabelMsgForDialog";
		this.objUIRootDialogOk.SetActive(true);
	}
}
