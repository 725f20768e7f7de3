/*
 * Checks small helpers in an engine scene: the version file round trip, uninstall wiping the data
 * folder, matrix-to-transform conversion and scale, and components hiding their object on named
 * platforms.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class UtilityTests : SceneTest
{
	[Fact]
	public void VersionFileIsWrittenAndReadBack()
	{
		string game = Path.Combine(Application.persistentDataPath, "GameInstall", "abc");
		Directory.CreateDirectory(game);
		TxtHelper.WriteVersionTxt(game, "1.2.3");
		// Reading drops the dots, so 1.2.3 reads back as 123.
		Assert.Equal(123f, TxtHelper.ReadVersionTxt(game + "/Version.txt"));
	}

	[Fact]
	public void UninstallDeletesTheDataFolderAndQuits()
	{
		string nested = Path.Combine(Application.persistentDataPath, "GameInstall", "abc");
		Directory.CreateDirectory(nested);
		File.WriteAllText(Path.Combine(nested, "main.mp4"), "x");
		PlayerPrefs.SetInt("first", 1);
		// One frame after the component is made, the whole data folder is gone and the app has
		// quit.
		Make<Uninstall>();
		EngineHost.Frame();
		Assert.False(Directory.Exists(Application.persistentDataPath));
		Assert.True(EngineHost.quit);
	}

	[Fact]
	public void MatrixHelpersReadRotationPositionAndScale()
	{
		var m = Matrix4x4.identity;
		// This upper 3×3 is a 90° turn about z: cos is 0 and sin is 1.
		m.m00 = 0; m.m01 = -1; m.m10 = 1; m.m11 = 0;
		m.m30 = 1; m.m31 = 2; m.m32 = 10;
		var t = new GameObject("bone").transform;
		Utils.Matrix4x4ToTransform(m, t);
		Assert.Equal(new Vector3(1, 2, 2), t.position);
		Assert.Equal(90f, t.eulerAngles.z, 2);
		m.m00 = 2; m.m11 = 3;
		// The scale matches the lengths of the first three columns: (2,1,0) gives √5, (-1,3,0)
		// gives √10 and (0,0,1) gives 1.
		Assert.Equal(new Vector3(Mathf.Sqrt(5), Mathf.Sqrt(10), 1), Utils.GetScale(m));
	}

	[Fact]
	public void ObjectsHideOnTheMobilePlatformsTheyName()
	{
		EngineHost.platform = RuntimePlatform.Android;
		var iosOnly = Make<DeactiveOnIOS>();
		var mobile = Make<DeactiveOnMobile>();
		EngineHost.Frame();
		// On Android, only the mobile component hides its object.
		Assert.True(iosOnly.gameObject.activeSelf);
		Assert.False(mobile.gameObject.activeSelf);

		EngineHost.platform = RuntimePlatform.IPhonePlayer;
		EngineHost.isEditor = true;
		var inEditor = Make<DeactiveOnIOS>();
		EngineHost.Frame();
		// On an iPhone platform, the iOS component stays visible in the editor and hides outside
		// it.
		Assert.True(inEditor.gameObject.activeSelf);
		EngineHost.isEditor = false;
		var onPhone = Make<DeactiveOnIOS>();
		EngineHost.Frame();
		Assert.False(onPhone.gameObject.activeSelf);
	}
}
