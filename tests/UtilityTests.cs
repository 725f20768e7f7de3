/*
 * Tests for utility code: a dotted version string written to a file and read back as a float, the
 * uninstall component deleting persistent data and quitting, matrix helpers that pull out
 * position, rotation and scale, and components that hide their objects on the mobile platforms
 * they name. Each test builds components with Make and advances the engine with EngineHost.Frame.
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
		// The written "1.2.3" is expected to read back as the number 123.
		Assert.Equal(123f, TxtHelper.ReadVersionTxt(game + "/Version.txt"));
	}

	[Fact]
	public void UninstallDeletesTheDataFolderAndQuits()
	{
		string nested = Path.Combine(Application.persistentDataPath, "GameInstall", "abc");
		Directory.CreateDirectory(nested);
		File.WriteAllText(Path.Combine(nested, "main.mp4"), "x");
		PlayerPrefs.SetInt("first", 1);
		Make<Uninstall>();
		EngineHost.Frame();
		// The whole persistent data root must be gone after one frame, not just the nested install
		// folder.
		Assert.False(Directory.Exists(Application.persistentDataPath));
		Assert.True(EngineHost.quit);
	}

	[Fact]
	public void MatrixHelpersReadRotationPositionAndScale()
	{
		var m = Matrix4x4.identity;
		m.m00 = 0; m.m01 = -1; m.m10 = 1; m.m11 = 0;
		// Translation sits in the fourth column, so these become the transform's position.
		m.m03 = 1; m.m13 = 2; m.m23 = 10;
		var t = new GameObject("bone").transform;
		Utils.Matrix4x4ToTransform(m, t);
		Assert.Equal(new Vector3(1, 2, 10), t.position);
		Assert.Equal(90f, t.eulerAngles.z, 2);
		// A half turn about z; the quarter turn scaled by 2 along x and 3 along y.
		m.m00 = -1; m.m01 = 0; m.m10 = 0; m.m11 = -1;
		Assert.Equal(180f, Utils.GetRotation(m).eulerAngles.z, 2);
		m.m00 = 0; m.m01 = -3; m.m10 = 2; m.m11 = 0;
		// Scale is each column's length: column 0 is (0,2,0), giving 2; column 1 is (-3,0,0),
		// giving 3; column 2 stays (0,0,1), giving 1.
		Assert.Equal(new Vector3(2, 3, 1), Utils.GetScale(m));
	}

	[Fact]
	public void ObjectsHideOnTheMobilePlatformsTheyName()
	{
		EngineHost.platform = RuntimePlatform.Android;
		var iosOnly = Make<DeactiveOnIOS>();
		var mobile = Make<DeactiveOnMobile>();
		EngineHost.Frame();
		Assert.True(iosOnly.gameObject.activeSelf);
		Assert.False(mobile.gameObject.activeSelf);

		EngineHost.platform = RuntimePlatform.IPhonePlayer;
		// On iPhone inside the editor, DeactiveOnIOS keeps its object active; only the non-editor
		// run hides it.
		EngineHost.isEditor = true;
		var inEditor = Make<DeactiveOnIOS>();
		EngineHost.Frame();
		Assert.True(inEditor.gameObject.activeSelf);
		EngineHost.isEditor = false;
		var onPhone = Make<DeactiveOnIOS>();
		EngineHost.Frame();
		Assert.False(onPhone.gameObject.activeSelf);
	}
}
