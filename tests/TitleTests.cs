/*
 * Checks the title scene. On a first start the tap prompt shows and White is hidden, and a later
 * start shows the reverse. Repair downloads the movie and the 40 stills through a yes/no dialog, a
 * loading screen and a closing OK dialog.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void The_first_start_hides_White_and_later_starts_hide_Text()
	{
		if (Launch.Fresh(this)) return;
		Player.Load("title");
		Assert.Equal(("TAP TO START", false), (Play.Label("Text"), Play.Open("White")));
		Play.Run("call destroyText");
		Assert.DoesNotContain(Resources.FindObjectsOfTypeAll<GameObject>(), g => g.name == "Text");
		Launch.Restart(GetType(), nameof(SecondStart));
	}

	private void SecondStart()
	{
		Player.Load("title");
		Assert.Equal((false, true), (Play.Open("Text"), Play.Open("White")));
		Play.Run("call destroyWhite");
		Assert.DoesNotContain(Resources.FindObjectsOfTypeAll<GameObject>(), g => g.name == "White");
		Play.NoErrors();
	}

	[Fact]
	public void Repair_downloads_the_movie_and_the_40_stills_into_the_data_folder()
	{
		if (Launch.Fresh(this)) return;
		Play.Server();
		Player.Load("title");
		Play.Run("call PressRepair");
		Assert.True(Play.Open("UI Root_Dialog_YesNo"));
		Assert.StartsWith("リソース一括ダウンロード", Play.Label("LabelMsgForDialog"));
		// Closing the dialog without yes starts nothing; yes swaps it for the loading screen.
		Play.Run("call DialogYesNoClose");
		Assert.False(Play.Open("UI Root_Dialog_YesNo"));
		Play.Run("call PressRepair", "call DialogYesNoSelectYes");
		Assert.Equal((false, true), (Play.Open("UI Root_Dialog_YesNo"), Play.Open("NowLoading")));
		Play.Run("frames 45");
		Assert.Equal((false, true), (Play.Open("NowLoading"), Play.Open("UI Root_Dialog_Ok")));
		Assert.Equal("リソースのダウンロードが完了しました。", Play.Label("LabelMsgForDialog"));
		string movie = Singleton<Communicate>.instance.GetMovieFileName();
		// The movie plus still_001.png through still_040.png, padded by i.ToString("000").
		string[] files = new[] { movie }.Concat(Enumerable.Range(1, 40).Select(i => "still_" + i.ToString("000") + ".png")).ToArray();
		Assert.All(files, f => Assert.True(File.Exists(Path.Combine(Play.Data, f)), f));
		// The last still's URL is marked 1 in PlayerPrefs, the same mark the server tests check
		// for a downloaded still.
		Assert.Equal(1, PlayerPrefs.GetInt("http://" + Communicate.ipAddress + "/cdn/still_040.png"));
		Play.Run("call DialogOkClose");
		Assert.False(Play.Open("UI Root_Dialog_Ok"));
		Play.NoErrors();
	}
}
