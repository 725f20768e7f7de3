/*
 * Plays the free yoga course on generated camera frames and checks the result screen: the score
 * taken from the detector's segments, its rank and calories, the photos, and the signed record
 * posted when the result is committed. Two more tests save an unsent result while the test server
 * refuses records. They then check that the result stays in local.save, that the user dialog
 * offers and performs its upload once records work again, and that entering a result twice posts
 * it once.
 */
using System;
using System.IO;
using System.Linq;
using GameApiServer;
using UnityEngine;
using Xunit;

/// <summary>The training game's result: rank, photos and the record sent through the upload queue.</summary>
public class ResultTests : PlayerTest
{
	public override void Dispose()
	{
		// Clearing the frames folder setting keeps the next test from reading this test's camera
		// frames.
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		base.Dispose();
	}

	[Fact]
	public void TheResultShowsTheRankAndPhotosAndCommitsTheSignedRecord()
	{
		// The player waves for 12.5 s of 晨间瑜伽 (30 s), then stands still.
		string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		// Writes 751 plain PGM images of 16 × 12 = 192 samples, named 00000.pgm to 00750.pgm so
		// that name order is frame order. Odd frames below 750 are bright (250) and the rest dark
		// (10), so the picture flickers through frames 0-749 and frame 750 ends still.
		for (int f = 0; f <= 750; f++)
			File.WriteAllText(Path.Combine(dir, f.ToString("D5") + ".pgm"), "P2 16 12 255\n" + string.Concat(Enumerable.Repeat(f < 750 && f % 2 == 1 ? "250 " : "10 ", 192)));
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
		ToLobby();
		DismissNotice();
		UIGameListItem yoga = Open("推荐", 0);
		Download(yoga);
		UICamera.selectedObject = yoga.trainbtn.gameObject;
		Press(KeyCode.Return);
		Until(() => Result.Instance != null && Result.Instance.gameUI.resultUI.gameObject.activeSelf, 2500);
		ResultUI ui = Result.Instance.gameUI.resultUI;
		MotionDetector detector = Result.Instance.detector;

		// Normal mode: the segments' mean similarity of 10000, ranked by the table.
		float mean = detector.segments.Average(s => s.totalSimilar / s.totalCnt);
		// The expected score is the detector's own mean similarity scaled to 10000 and floored, so
		// a mean of 0.82 gives 8200.
		int score = Mathf.FloorToInt(mean * 10000);
		Assert.Equal(score.ToString(), ui.score.text);
		string[] ranks = { "C-", "C", "C+", "B-", "B", "B+", "A-", "A", "A+", "S" };
		int[] from = { 0, 6000, 6500, 7000, 7500, 8000, 8500, 9000, 9500, 10000 };
		// A rank starts above its threshold: FindLastIndex takes the last threshold the score
		// strictly exceeds. So 8200 passes 8000 (index 5) and shows B+, while exactly 6000 still
		// shows C-.
		Assert.Equal(ranks[Array.FindLastIndex(from, t => score > t)], ui.rankTex.texture.name);
		Assert.Equal("00:30", ui.time.text);
		// Calories are 65 per 10000 points with integer division: 8200 × 65 / 10000 = 53.
		Assert.Equal((score * 65 / 10000).ToString(), ui.calorie.text);
		Until(() => ui.photoButtons.All(b => b.photo.texture != null));
		// Every photo starts selected, so all of them go out with the record.
		Assert.All(ui.photoButtons, b => Assert.True(b.select.isOn));
		Assert.StartsWith("运动吧认证：晨间瑜伽", Result.Instance.info.text);

		// Commit: the record with its photos and sign goes out, and the lobby comes back.
		Press(KeyCode.Return);
		Assert.Equal("返回大厅", ui.commitText.text);
		PostedItem posted = null;
		// Polls the posted list and keeps the first record post so the lines below can read it.
		Until(() => (posted = server.Posted.FirstOrDefault(p => p.Path.EndsWith("/learners/records"))) != null);
		JsonNodeRecord r = new JsonNodeRecord(posted);
		Assert.Equal(score, r.Int("score"));
		Assert.Equal(3, posted.Json["record"]["photos"].AsArray().Count);
		Assert.StartsWith("data:image/jpeg;base64,iVBORw0KGgo", (string)posted.Json["record"]["photos"][0]);
		// The sign is recomputed with the same helper from the posted score, calories, key and
		// creation time and the current token, so a changed field would no longer match.
		Assert.Equal(ResultCommiter.signParam(score.ToString(), "0", r.Int("calories").ToString(), r.Str("key"), r.Str("created_at"), "yoga", BrarezaSetting.currUser.token), (string)posted.Json["sign"]);
		Until(() => UnityEngine.Object.FindObjectOfType<Lobby>() != null && Loaded);
	}

	/// <summary>The lobby opens with the unsent result k1 saved and the records down, so its upload fails; the save file's path.</summary>
	string ToLobbyWithAnUnsentResult()
	{
		string save = Application.persistentDataPath + "/local.save";
		// One saved result, key k1, in the format the save file holds.
		File.WriteAllText(save, "[{\"user\":\"u\",\"playDateTime\":\"2026-01-05 10:00:00\",\"gameName\":\"boxing\",\"gameTime\":10,\"gameScore\":80,"
			+ "\"calorie\":30,\"key\":\"k1\",\"token\":\"demo-token\",\"remark\":\"\",\"sign\":\"s\",\"watch_video\":false,\"photoString\":[]}]");
		// Both install flags mark the first-run clean-up as done. On a first launch that clean-up
		// deletes local.save, as the start-up test expects, before the record could be read.
		PlayerPrefs.SetInt("FirstTimeInstall3.0", 1);
		PlayerPrefs.SetInt("FirstTimeInstall3.2", 1);
		// With records down, the lobby's upload of k1 fails.
		server.SetRecordsDown(true);
		ToLobby();
		DismissNotice();
		// The queue empties even though the upload failed; the callers then find k1 in the save
		// file.
		Until(() => ResultCommiter.instance.results.Count == 0);
		return save;
	}

	[Fact]
	public void AResultThatCannotBeSentIsKeptAndTheUserDialogSendsItLater()
	{
		string save = ToLobbyWithAnUnsentResult();
		Assert.Contains("\"key\":\"k1\"", File.ReadAllText(save));
		// Up, Up, Return opens the user dialog from the lobby's starting selection.
		Press(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.Return);
		UserDialog dialog = UI.userDialog;
		Assert.Equal("有1条记录未上传，点击上传", dialog.upLoadLabel.text);
		Assert.True(dialog.upLoadDataBtn.gameObject.activeSelf);

		server.SetRecordsDown(false);
		// Records work again; Right, Right, Return reaches the dialog's upload button.
		Press(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
		Until(() => server.Posted.Any(p => p.Path.EndsWith("/learners/records")));
		Until(() => ResultCommiter.instance.GetResultNum() == 0);
		// Once the upload ends, the label shows the count 0/1 and the upload button stays hidden.
		Assert.Equal("正在上传记录0/1", dialog.upLoadLabel.text);
		Assert.False(dialog.upLoadDataBtn.gameObject.activeSelf);
	}

	[Fact]
	public void ARepeatedResultEntryCommitsOnceAndKeepsTheEarlierUnsentResult()
	{
		// Camera frames are set up through the base helper before the lobby opens.
		Frames((750, true), (1, false));
		string save = ToLobbyWithAnUnsentResult();

		// The records come back; 晨间瑜伽 is played, its result entered twice and committed once.
		server.SetRecordsDown(false);
		UIGameListItem yoga = Open("推荐", 0);
		Download(yoga);
		UICamera.selectedObject = yoga.trainbtn.gameObject;
		Press(KeyCode.Return);
		Until(() => Result.Instance != null && Result.Instance.gameUI.resultUI.gameObject.activeSelf, 2500);
		// Enters the result a second time on purpose.
		Result.Instance.OnEnter();
		Until(() => Result.Instance.gameUI.resultUI.photoButtons.All(b => b.photo.texture != null));
		Press(KeyCode.Return);
		Until(() => UnityEngine.Object.FindObjectOfType<Lobby>() != null && Loaded);
		// Two seconds give a second commit time to be posted before the count.
		EngineHost.RunFor(2f);
		// Posts of k1 are left out, so the count covers only the course just played.
		Assert.Single(server.Posted, p => p.Path.EndsWith("/learners/records") && (string)p.Json["record"]["key"] != "k1");
		Assert.Contains("\"key\":\"k1\"", File.ReadAllText(save));
	}

	/// <summary>The posted record's fields.</summary>
	class JsonNodeRecord
	{
		readonly PostedItem item;
		public JsonNodeRecord(PostedItem item) { this.item = item; }
		/// <summary>
		/// The JSON number is read as a double and truncated to int, so 53.0 becomes 53.
		/// </summary>
		public int Int(string name) { return (int)(double)item.Json["record"][name]; }
		public string Str(string name) { return (string)item.Json["record"][name]; }
	}
}
