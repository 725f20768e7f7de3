/*
 * Checks the 我的课程 page of the lobby against install records written straight to GameInstall.data.
 * It covers the listed courses, the free disk space, deleting a course whose package is shared
 * with another course or owned by it alone, and the lobby clock with its backup and its hidden
 * settings tap. Folder names come from each package's md5 on the test server, so the records and
 * folders match what the player expects.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>The installed courses ("我的课程" in the "我的" panel), deleting them, and the lobby's clock.</summary>
public class MyLessonTests : PlayerTest
{
	string installDir, yoga, boxing;

	/// <summary>An earlier run installed yoga, and boxing's package for its own layout and taiji's.</summary>
	void Installed()
	{
		PlayerPrefs.SetInt("FirstTimeInstall3.0", 1);
		PlayerPrefs.SetInt("FirstTimeInstall3.2", 1);
		installDir = Application.persistentDataPath + "/GameInstall/";
		yoga = Md5("g1001");
		boxing = Md5("g1002");
		Directory.CreateDirectory(installDir + yoga);
		Directory.CreateDirectory(installDir + boxing);
		// Two records hold three courses: boxing's package serves both L1002 and L1003, so
		// deleting one of them must keep its folder.
		File.WriteAllText(installDir + "GameInstall.data", "[{\"name\":\"yoga\",\"md5\":\"" + yoga + "\",\"version\":100,\"gameids\":[\"L1001\"]},"
			+ "{\"name\":\"boxing\",\"md5\":\"" + boxing + "\",\"version\":110,\"gameids\":[\"L1002\",\"L1003\"]}]");
	}

	string Md5(string id)
	{
		using (var http = new HttpClient())
			return (string)((Hashtable)((Hashtable)JSON.JsonDecode(http.GetStringAsync(server.BaseUrl + "/learners/games/" + id + "/package").Result))["result"])["md5"];
	}

	/// <summary>From the lobby: the "我的" tab, right along its top row to "我的课程", and open it.</summary>
	mylesson OpenMyLessons()
	{
		ToLobby();
		DismissNotice();
		Press(KeyCode.UpArrow, KeyCode.Return, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
		return UnityEngine.Object.FindObjectOfType<mylesson>();
	}

	static string Title(GameObject page) { return page.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text; }
	/// <summary>
	/// Reads the record back as name:ids strings, for example boxing:L1002,L1003.
	/// </summary>
	string[] Saved { get { return ((ArrayList)JSON.JsonDecode(File.ReadAllText(installDir + "GameInstall.data"))).Cast<Hashtable>().Select(r => (string)r["name"] + ":" + string.Join(",", ((ArrayList)r["gameids"]).Cast<string>())).ToArray(); } }

	[Fact]
	public void MyLessonsListTheInstalledCoursesAndTheFreeSpaceAndItsButtonOpensTheDeleteList()
	{
		Installed();
		mylesson lessons = OpenMyLessons();
		GameObject page = lessons.activeMyLessonPage;
		Assert.True(UICamera.IsCurrentDialog(page));
		// Three titles come from two records because boxing's record lists two courses.
		Assert.Equal(new[] { "晨间瑜伽", "燃脂拳击", "太极入门" }, lessons.myLessonPage.items.Select(i => i.textLabel.text));
		Assert.Equal("我的课程（3）", Title(page));
		Assert.Matches(@"^剩余空间：\d+(GB|MB)$", page.transform.Find("TopPanel/text/DiskLabel").GetComponent<UILabel>().text);
		Assert.InRange(page.transform.Find("TopPanel/text/DiskBar").GetComponent<UISprite>().fillAmount, 0.000001f, 1f);
		Assert.Same(lessons.DeleteButton, UICamera.selectedObject);

		Press(KeyCode.Return);
		Assert.True(UICamera.IsCurrentDialog(lessons.activeDeleteLessonPage));
		Assert.Equal("删除课程（3）", Title(lessons.activeDeleteLessonPage));
		Press(KeyCode.Escape);
		Assert.False(lessons.activeDeleteLessonPage.activeSelf);
		Assert.True(UICamera.IsCurrentDialog(page));
		Press(KeyCode.Escape);
		Assert.False(page.activeSelf);
		Assert.True(UICamera.IsCurrentDialog());
		Assert.False(Box.IsShow());
	}

	[Fact]
	public void DeletingASharedPackageUnlinksTheLayoutOnlyAndTheLastUserRemovesItsFolder()
	{
		Installed();
		mylesson lessons = OpenMyLessons();
		Press(KeyCode.Return, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.Return);
		Assert.Equal("确实要删除此课程吗？", Box.message.text);
		Press(KeyCode.Return);
		Until(() => Saved.Contains("boxing:L1003"));
		Assert.True(Directory.Exists(installDir + boxing));
		// The rebuilt title is written with ASCII brackets, 删除课程(2), where the page opened with
		// full-width ones.
		Assert.Equal("删除课程(2)", Title(lessons.activeDeleteLessonPage));

		// Back in "我的课程" (rebuilt), into the delete list again, and yoga, whose package is its own.
		Press(KeyCode.Escape);
		Assert.Equal("我的课程（2）", Title(lessons.activeMyLessonPage));
		Press(KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);
		// Yoga's package serves only L1001, so deleting it removes both the folder and the record.
		Until(() => !Directory.Exists(installDir + yoga));
		Assert.Equal(new[] { "boxing:L1003" }, Saved);
		Assert.Equal("删除课程(1)", Title(lessons.activeDeleteLessonPage));
		Assert.Equal(new[] { "太极入门" }, GameManager.gamelist["我的课程"].Select(g => g.name));
	}

	[Fact]
	public void TheClockShowsTheTimeKeepsABackupEachMinuteAndSevenTapsOpenTheSettings()
	{
		string before = DateTime.Now.ToString("HH:mm");
		ToLobby();
		DismissNotice();
		timer clock = UnityEngine.Object.FindObjectOfType<timer>();
		// Either minute is accepted because the clock may roll over between reading the time and
		// the first frame.
		Assert.Contains(clock.timerui.text, new[] { before, DateTime.Now.ToString("HH:mm") });
		string back = Application.persistentDataPath + "/GameInstall/GameInstall.data.back";
		Assert.False(File.Exists(back));
		EngineHost.RunFor(60f);
		// A minute of simulated time writes GameInstall.data.back.
		Assert.True(File.Exists(back));

		Press(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow);
		Assert.Same(clock.gameObject, UICamera.selectedObject);
		// Six taps leave the lobby dialog current, and the seventh opens the settings panel.
		for (int i = 0; i < 6; i++) Press(KeyCode.Return);
		Assert.True(UICamera.IsCurrentDialog());
		Press(KeyCode.Return);
		Assert.True(UICamera.IsCurrentDialog(UI.NGUIPanel));
		Assert.True(ConfigDialog.instance.gameObject.activeSelf);
	}
}
