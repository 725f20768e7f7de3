/*
 * Runs a configurable hit game from a JSON file. StartHelp picks the data folder and opens its
 * asset bundle, and Call_Game parses config.json into global static props and a list of levels,
 * each holding static props and groups of member props. It then builds the static props and starts
 * the first level two seconds later. startlevel queues the level's active groups in waitinggroups,
 * where Update counts each one down in milliseconds before startgroup spawns its members through
 * PropControl. bonushitevent, memberhitevent and memberendevent track each group's hits and ends.
 * A group's ending broadcasts actions, checks score and time conditions, then either moves on a
 * level once totalscore reaches LevelOverScore or queues groups to run again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CYVATO;
using UnityEngine;
/// <summary>
/// Every spawned prop becomes a child of this object's transform, and the child's name decides
/// which actions reach it. Global statics are named "gamestaticprop", level statics
/// "levelstaticprop", and group members carry their group index as a string.
/// </summary>
public class mainctrl : MonoBehaviour
{
	/// <summary>
	/// One level built from an entry of the GameConfiguration array. totalscore is never reset
	/// between levels, so each LevelOverScore is a cumulative threshold and must rise from one
	/// level to the next.
	/// </summary>
	[Serializable]
	public class GameLevel
	{
		public int LevelOverScore;
		/// <summary>
		/// Actions run by startlevel through broadcastaction with group -1, so only score, narrator
		/// sound and static-prop actions in it take effect.
		/// </summary>
		public List<ActionProperty> LevelStartAction = new List<ActionProperty>();
		public List<mainctrl.Condition> condition = new List<mainctrl.Condition>();
		public List<string> bgm = new List<string>();
		/// <summary>
		/// Props created by createlevelstaticmembers at each start of this level, under the name
		/// "levelstaticprop".
		/// </summary>
		public List<Prop> StaticProps = new List<Prop>();
		public List<mainctrl.GameGroup> gamegroups = new List<mainctrl.GameGroup>();
	}
	/// <summary>
	/// A group of props spawned together by startgroup. Its counters and flags are reset on every
	/// start, so a group can be run again after it ends.
	/// </summary>
	[Serializable]
	public class GameGroup
	{
		/// <summary>
		/// Sets how bonus hits count. Disorderly accepts any bonus hit, Orderly only bonus members
		/// hit in their parsing order, and Simultaneously needs every bonus member hit within two
		/// seconds of each other.
		/// </summary>
		public enum GroupType
		{
			DisorderlyGroup,
			SimultaneouslyGroup,
			OrderlyGroup
		}
		public int GroupID;
		public mainctrl.GameGroup.GroupType grouptype;
		/// <summary>
		/// Both counts are raised while members are parsed: the total for every member, the bonus
		/// count only for members whose PropType is true.
		/// </summary>
		public int GroupTotelMemberCount;
		public int GroupBonusMemberCount;
		/// <summary>
		/// Set to GroupBonusMemberCount by startgroup and lowered by one in memberhitevent. Orderly
		/// groups compare currhitcount plus the member's bonus index with the bonus count to see
		/// whether the hit is the next one in order.
		/// </summary>
		public int currhitcount;
		/// <summary>
		/// Set to GroupBonusMemberCount by startgroup and lowered as bonus members end. The end
		/// that brings it to zero triggers the group's ending.
		/// </summary>
		public int currendcount;
		public bool GroupActive;
		public int CreateNewPropnum;
		/// <summary>
		/// Start delays in milliseconds, one picked at random each time the group is queued. The
		/// list must not be empty for any group that gets queued, because index 0 is read even when
		/// it has no entries.
		/// </summary>
		public List<int> GroupInitialTimeList = new List<int>();
		public List<string> PropSound = new List<string>();
		public Actionbase GroupPositiveAction = new Actionbase();
		public Actionbase GroupNegtiveAction = new Actionbase();
		public List<ActionProperty> GroupStartAction = new List<ActionProperty>();
		public List<mainctrl.Condition> condition = new List<mainctrl.Condition>();
		public List<Prop> members = new List<Prop>();
		public List<int> initialpositionxList = new List<int>();
		public List<int> initialpositionyList = new List<int>();
		/// <summary>
		/// GroupInitialPosition is worked out anew on each start. It comes either from the Set
		/// lists or from the range GroupInitialPosition0 to GroupInitialPosition1, depending on the
		/// two israndom flags.
		/// </summary>
		public Vector2 GroupInitialPosition;
		public Vector2 GroupInitialPosition0;
		public Vector2 GroupInitialPosition1;
		/// <summary>
		/// For a Simultaneously group, holds the Time.time of the latest hit of each bonus member,
		/// indexed by the member's bonus index. It is reallocated to zeros on each start.
		/// </summary>
		public float[] shakingmembers;
		public bool israndompostionx;
		public bool israndompostiony;
		/// <summary>
		/// The spawned objects of the current run, in member order. Entries are compared with null
		/// before use because destroyed objects can remain in the list.
		/// </summary>
		public List<GameObject> membersGameObject = new List<GameObject>();
		/// <summary>
		/// Set once the group's ending has begun, so that later member ends do not run the ending a
		/// second time. startgroup clears it.
		/// </summary>
		public bool isending;
		/// <summary>
		/// Set back to true by startgroup and overwritten by memberhitevent with each hit's flag.
		/// When the last bonus member ends, it chooses the positive or negative ending.
		/// </summary>
		public bool isbonus = true;
	}
	/// <summary>
	/// A group waiting to start. groupno is an index into the current level's gamegroups, not a
	/// GroupID. time counts up in milliseconds until it passes inittime.
	/// </summary>
	public class waitinggroup
	{
		public int groupno;
		public int inittime;
		public float time;
	}
	/// <summary>
	/// An empty operation string means that test is skipped. Only "&lt;", "=" and "&gt;" are
	/// checked; any other operation also leaves the test passing.
	/// </summary>
	public class Condition
	{
		public int scorevalue;
		public int timevalue;
		public string scoreoperation = string.Empty;
		public string timeoperation = string.Empty;
		public List<ActionProperty> thenvalue = new List<ActionProperty>();
		public List<ActionProperty> elsevalue = new List<ActionProperty>();
	}
	/// <summary>
	/// Global static props read from GameDefination. They are created once by
	/// creategamestaticmembers and are not rebuilt per level.
	/// </summary>
	private List<Prop> StaticProps = new List<Prop>();
	private List<mainctrl.GameLevel> gamerounds = new List<mainctrl.GameLevel>();
	/// <summary>
	/// Groups counted down by Update. It is cleared when a level starts and when the level goes up,
	/// so pending restarts never carry into another level.
	/// </summary>
	private List<mainctrl.waitinggroup> waitinggroups = new List<mainctrl.waitinggroup>();
	private string GameName;
	private string GameID;
	private int GameOverTime;
	private string[] soundresource;
	public List<string> bgm = new List<string>();
	public soundControl soundcontrol;
	public Refactoring.uiControl uicontrol;
	/// <summary>
	/// Index into gamerounds. checkleverup raises it, and steps it back after the last level so the
	/// index stays in range.
	/// </summary>
	private int currentlevel;
	/// <summary>
	/// Ten slots, where true means free. getfreeshakearea hands them out to members,
	/// setshakeareafree returns them, and startlevel frees all of them.
	/// </summary>
	private bool[] freeshakearea = new bool[10];
	/// <summary>
	/// Keys read by the three-argument readaction wherever level, group, ending and condition
	/// branches are parsed. loadjson depends on Start having filled this array.
	/// </summary>
	private string[] publicproperty;
	private string file;
	public bool islocaltest;
	private string path;
	private AssetBundle ab;
	/// <summary>
	/// The score across all levels. changescore keeps it from falling below the previous level's
	/// threshold, or below zero on the first level.
	/// </summary>
	private int totalscore;
	private void Start()
	{
		this.soundresource = new string[]
		{
			"不要拘泥",
			"保持",
			"很好",
			"精彩",
			"引力",
			"定位"
		};

		this.publicproperty = new string[]
		{
			"NarratorSound",
			"Score"
		};
	}
	/// <summary>
	/// Each waiting group gains the frame time in milliseconds. For example, an inittime of 1500 at
	/// about 16.7 ms per frame passes after roughly 90 frames, and the group is then started and
	/// removed.
	/// </summary>
	private void Update()
	{
		if (this.waitinggroups.Count > 0)
		{
			for (int i = 0; i < this.waitinggroups.Count; i++)
			{
				this.waitinggroups[i].time += Time.deltaTime * 1000f;
				if (this.waitinggroups[i].time > this.waitinggroups[i].inittime)
				{
					this.startgroup(this.gamerounds[this.currentlevel].gamegroups[this.waitinggroups[i].groupno], this.waitinggroups[i].groupno);
					// Removing at i moves later entries down one place, and i-- keeps the next
					// entry from being skipped. startgroup does not touch waitinggroups, so the
					// list stays stable during the loop.
					this.waitinggroups.RemoveAt(i);
					i--;
				}
			}
		}
	}
	/// <summary>
	/// Must run before Call_Game. loadjson reads config.json from this.path, and all prefabs and
	/// sounds are loaded from the bundle opened here. With islocaltest set, the given path is
	/// ignored and StreamingAssets is used instead.
	/// </summary>
	public void StartHelp(string path)
	{
		if (this.islocaltest)
		{
			this.path = Application.streamingAssetsPath;
		}
		else
		{
			this.path = path;
		}
		// The bundle stays open while this object lives. getprefab and loadsound read every asset
		// from it, and OnDestroy unloads it.
		this.ab = AssetBundle.LoadFromFile(this.path + "/resource");
		Debug.Log("filepath:" + this.path);
		this.soundcontrol.PlayBeforeGameAudio();
	}
	public void call_adjust()
	{
		this.uicontrol.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
	}
	/// <summary>
	/// Runs the whole build in loadjson, which ends by scheduling the first level, so it is meant
	/// to be called once per game.
	/// </summary>
	public void Call_Game()
	{
		this.loadjson();
	}
	// Sent to MainControl by receiveUIEvent on resuming from the pause and on the result; the
	// pause itself stops time, so the game has nothing more to do.
	public void After_Pause()
	{
	}
	public void call_result()
	{
	}
	/// <summary>
	/// Reads config.json with the JSON helper, where objects come back as Hashtable, arrays as
	/// ArrayList and numbers as float. That is why every number is cast to float before it is
	/// truncated to int. Keys checked with ContainsKey are optional. The others must be present
	/// with the right type, or a cast throws and the build stops partway.
	/// </summary>
	private void loadjson()
	{
		this.file = this.path + "/config.json";
		Debug.Log("Jsonpath:" + this.file);
		Hashtable text = JSON.JsonDecode (System.IO.File.ReadAllText(this.file)) as Hashtable;
		Hashtable gameDefinition = text["GameDefination"] as Hashtable;
		this.GameName = (string)gameDefinition["GameName"];
		this.GameID = (string)gameDefinition["GameID"];
		// A fractional GameOverTime is truncated, so 90.7 becomes 90. It becomes the countdown
		// whose remaining time checkcondition tests.
		this.GameOverTime = (int)((float)gameDefinition["GameOverTime"]);
		if (gameDefinition.ContainsKey("GameBackgroudMusic"))
		{
			ArrayList music = gameDefinition["GameBackgroudMusic"] as ArrayList;
			foreach (string current in music)
			{
				this.bgm.Add(current);
			}
		}
		FitnessGaming.instance.SetGameTime(this.GameOverTime, Refactoring.uiControl.TimingType.countdown);
		// Global static props. They are parsed like level static props, but they are created only
		// once, at the end of loadjson.
		if (gameDefinition.ContainsKey("StaticProp"))
		{
			ArrayList staticProps = gameDefinition["StaticProp"] as ArrayList;
			foreach (Hashtable staticProp in staticProps)
			{
				Prop prop = new Prop ();
				prop.isstatic = true;
				prop.ResourceName = (string)staticProp["StaticPropResourceName"];
				prop.id = (int)((float)staticProp["StaticPropID"]);
				Hashtable position = staticProp["StaticPropPosition"] as Hashtable;
				Hashtable positionX = position["X"] as Hashtable;
				// When both "Set" and "Random" are present, "Set" wins. When neither is present,
				// initialtypex keeps its default, and the create methods then leave the x position
				// as it is.
				if (positionX.ContainsKey("Set"))
				{
					ArrayList setX = positionX["Set"] as ArrayList;
					for (int i = 0; i < setX.Count; i++)
					{
						prop.initialpositionxList.Add((int)((float)setX[i]));
					}
					prop.initialtypex = Prop.Initialtype.Set;
				}
				else
				{
					if (positionX.ContainsKey("Random"))
					{
						ArrayList randomX = positionX["Random"] as ArrayList;
						// The two bounds are whole numbers and later go to Random.Range as floats,
						// so the position can fall anywhere between them, inclusive.
						prop.initialposition0.x = (int)((float)randomX[0]);
						prop.initialposition1.x = (int)((float)randomX[1]);
						prop.initialtypex = Prop.Initialtype.Random;
					}
				}
				Hashtable positionY = position["Y"] as Hashtable;
				if (positionY.ContainsKey("Set"))
				{
					ArrayList setY = positionY["Set"] as ArrayList;
					for (int j = 0; j < setY.Count; j++)
					{
						prop.initialpositionyList.Add((int)((float)setY[j]));
					}
					prop.initialtypey = Prop.Initialtype.Set;
				}
				else
				{
					if (positionY.ContainsKey("Random"))
					{
						ArrayList randomY = positionY["Random"] as ArrayList;
						prop.initialposition0.y = (int)((float)randomY[0]);
						prop.initialposition1.y = (int)((float)randomY[1]);
						prop.initialtypey = Prop.Initialtype.Random;
					}
				}
				if (staticProp.ContainsKey("StaticPropSize"))
				{
					ArrayList sizes = staticProp["StaticPropSize"] as ArrayList;
					for (int k = 0; k < sizes.Count; k++)
					{
						prop.InitialSizeList.Add((float)sizes[k]);
					}
				}
				if (staticProp.ContainsKey("StaticPropRotation"))
				{
					ArrayList rotations = staticProp["StaticPropRotation"] as ArrayList;
					for (int l = 0; l < rotations.Count; l++)
					{
						ArrayList angles = rotations[l] as ArrayList;
						// Each rotation is three angles, each truncated toward zero, so 12.7
						// becomes 12 degrees.
						Vector3 rotation = new Vector3((float)((int)((float)angles[0])), (float)((int)((float)angles[1])), (float)((int)((float)angles[2])));
						prop.InitialRotationList.Add(rotation);
					}
				}
				if (staticProp.ContainsKey("StaticPropVisible"))
				{
					ArrayList visibleTimes = staticProp["StaticPropVisible"] as ArrayList;
					for (int m = 0; m < visibleTimes.Count; m++)
					{
						prop.InitialTimeList.Add((int)((float)visibleTimes[m]));
					}
				}
				if (staticProp.ContainsKey("StaticPropCycleTime"))
				{
					ArrayList cycleTimes = staticProp["StaticPropCycleTime"] as ArrayList;
					for (int n = 0; n < cycleTimes.Count; n++)
					{
						prop.CycleTimeList.Add((int)((float)cycleTimes[n]));
					}
				}
				// Each entry is its own sequence of steps, kept as one inner list. The prop
				// therefore receives a list of alternative sequences, not one flat path.
				if (staticProp.ContainsKey("StaticPropPositionTransformation"))
				{
					ArrayList positionTransformations = staticProp["StaticPropPositionTransformation"] as ArrayList;
					for (int i = 0; i < positionTransformations.Count; i++)
					{
						ArrayList transformation = positionTransformations[i] as ArrayList;
						List<Vector2> steps = new List<Vector2>();
						for (int j = 0; j < transformation.Count; j++)
						{
							ArrayList xy = transformation[j] as ArrayList;
							Vector2 step = new Vector2((float)((int)((float)xy[0])), (float)((int)((float)xy[1])));
							steps.Add(step);
						}
						prop.PositionTransformationList.Add(steps);
					}
				}
				if (staticProp.ContainsKey("StaticPropRotationTransformation"))
				{
					ArrayList rotationTransformations = staticProp["StaticPropRotationTransformation"] as ArrayList;
					for (int i = 0; i < rotationTransformations.Count; i++)
					{
						ArrayList transformation = rotationTransformations[i] as ArrayList;
						List<Vector3> steps = new List<Vector3>();
						for (int j = 0; j < transformation.Count; j++)
						{
							ArrayList angles = transformation[j] as ArrayList;
							Vector3 step = new Vector3((float)((int)((float)angles[0])), (float)((int)((float)angles[1])), (float)((int)((float)angles[2])));
							steps.Add(step);
						}
						prop.RotationTransformationList.Add(steps);
					}
				}
				if (staticProp.ContainsKey("StaticPropSizeTransformation"))
				{
					ArrayList sizeTransformations = staticProp["StaticPropSizeTransformation"] as ArrayList;
					for (int i = 0; i < sizeTransformations.Count; i++)
					{
						ArrayList transformation = sizeTransformations[i] as ArrayList;
						List<float> steps = new List<float>();
						for (int j = 0; j < transformation.Count; j++)
						{
							// Unlike positions and angles, size steps keep their fractional part.
							float step = (float)transformation[j];
							steps.Add(step);
						}
						prop.SizeTransformationList.Add(steps);
					}
				}
				if (staticProp.ContainsKey("StaticPropEffectBuffer"))
				{
					ArrayList effects = staticProp["StaticPropEffectBuffer"] as ArrayList;
					foreach (Hashtable effect in effects)
					{
						Propeffectdef propeffectdef = new Propeffectdef();
						propeffectdef.effectname = (string)effect["EffectName"];
						propeffectdef.times = (int)((float)effect["Times"]);
						prop.PropEffectBuffer.Add(propeffectdef);
					}
				}
				// StaticPropActive has no ContainsKey check, so every static prop must define it.
				prop.PropActive = (bool)staticProp["StaticPropActive"];
				this.StaticProps.Add(prop);
			}
		}
		// Levels are kept in file order, and currentlevel steps through them one by one.
		ArrayList levels = text["GameConfiguration"] as ArrayList;
		foreach (Hashtable level in levels)
		{
			Hashtable levelDefinition = level["LevelDefination"] as Hashtable;
			GameLevel gameLevel = new GameLevel ();
			// For example, thresholds of 100 and 250 mean the first level ends at a total of 100
			// and the second at 250, not at 100 more.
			gameLevel.LevelOverScore = (int)((float)levelDefinition["LevelOverScore"]);
			if (levelDefinition.ContainsKey("StaticProp"))
			{
				ArrayList staticProps = levelDefinition["StaticProp"] as ArrayList;
				foreach (Hashtable staticProp in staticProps)
				{
					Prop prop = new Prop ();
					prop.isstatic = true;
					prop.ResourceName = (string)staticProp["StaticPropResourceName"];
					prop.id = (int)((float)staticProp["StaticPropID"]);
					Hashtable position = staticProp["StaticPropPosition"] as Hashtable;
					Hashtable positionX = position["X"] as Hashtable;
					if (positionX.ContainsKey("Set"))
					{
						ArrayList setX = positionX["Set"] as ArrayList;
						for (int i = 0; i < setX.Count; i++)
						{
							prop.initialpositionxList.Add((int)((float)setX[i]));
						}
						prop.initialtypex = Prop.Initialtype.Set;
					}
					else
					{
						if (positionX.ContainsKey("Random"))
						{
							ArrayList randomX = positionX["Random"] as ArrayList;
							prop.initialposition0.x = (int)((float)randomX[0]);
							prop.initialposition1.x = (int)((float)randomX[1]);
							prop.initialtypex = Prop.Initialtype.Random;
						}
					}
					Hashtable positionY = position["Y"] as Hashtable;
					if (positionY.ContainsKey("Set"))
					{
						ArrayList setY = positionY["Set"] as ArrayList;
						for (int j = 0; j < setY.Count; j++)
						{
							prop.initialpositionyList.Add((int)((float)setY[j]));
						}
						prop.initialtypey = Prop.Initialtype.Set;
					}
					else
					{
						if (positionY.ContainsKey("Random"))
						{
							ArrayList randomY = positionY["Random"] as ArrayList;
							prop.initialposition0.y = (int)((float)randomY[0]);
							prop.initialposition1.y = (int)((float)randomY[1]);
							prop.initialtypey = Prop.Initialtype.Random;
						}
					}
					if (staticProp.ContainsKey("StaticPropSize"))
					{
						ArrayList sizes = staticProp["StaticPropSize"] as ArrayList;
						for (int k = 0; k < sizes.Count; k++)
						{
							prop.InitialSizeList.Add((float)sizes[k]);
						}
					}
					if (staticProp.ContainsKey("StaticPropRotation"))
					{
						ArrayList rotations = staticProp["StaticPropRotation"] as ArrayList;
						for (int l = 0; l < rotations.Count; l++)
						{
							ArrayList angles = rotations[l] as ArrayList;
							Vector3 rotation = new Vector3((float)((int)((float)angles[0])), (float)((int)((float)angles[1])), (float)((int)((float)angles[2])));
							prop.InitialRotationList.Add(rotation);
						}
					}
					if (staticProp.ContainsKey("StaticPropVisible"))
					{
						ArrayList visibleTimes = staticProp["StaticPropVisible"] as ArrayList;
						for (int m = 0; m < visibleTimes.Count; m++)
						{
							prop.InitialTimeList.Add((int)((float)visibleTimes[m]));
						}
					}
					if (staticProp.ContainsKey("StaticPropCycleTime"))
					{
						ArrayList cycleTimes = staticProp["StaticPropCycleTime"] as ArrayList;
						for (int n = 0; n < cycleTimes.Count; n++)
						{
							prop.CycleTimeList.Add((int)((float)cycleTimes[n]));
						}
					}
					if (staticProp.ContainsKey("StaticPropPositionTransformation"))
					{
						ArrayList positionTransformations = staticProp["StaticPropPositionTransformation"] as ArrayList;
						for (int i = 0; i < positionTransformations.Count; i++)
						{
							ArrayList transformation = positionTransformations[i] as ArrayList;
							List<Vector2> steps = new List<Vector2>();
							for (int j = 0; j < transformation.Count; j++)
							{
								ArrayList xy = transformation[j] as ArrayList;
								Vector2 step = new Vector2((float)((int)((float)xy[0])), (float)((int)((float)xy[1])));
								steps.Add(step);
							}
							prop.PositionTransformationList.Add(steps);
						}
					}
					if (staticProp.ContainsKey("StaticPropRotationTransformation"))
					{
						ArrayList rotationTransformations = staticProp["StaticPropRotationTransformation"] as ArrayList;
						for (int i = 0; i < rotationTransformations.Count; i++)
						{
							ArrayList transformation = rotationTransformations[i] as ArrayList;
							List<Vector3> steps = new List<Vector3>();
							for (int j = 0; j < transformation.Count; j++)
							{
								ArrayList angles = transformation[j] as ArrayList;
								Vector3 step = new Vector3((float)((int)((float)angles[0])), (float)((int)((float)angles[1])), (float)((int)((float)angles[2])));
								steps.Add(step);
							}
							prop.RotationTransformationList.Add(steps);
						}
					}
					if (staticProp.ContainsKey("StaticPropSizeTransformation"))
					{
						ArrayList sizeTransformations = staticProp["StaticPropSizeTransformation"] as ArrayList;
						for (int i = 0; i < sizeTransformations.Count; i++)
						{
							ArrayList transformation = sizeTransformations[i] as ArrayList;
							List<float> steps = new List<float>();
							for (int j = 0; j < transformation.Count; j++)
							{
								float step = (float)transformation[j];
								steps.Add(step);
							}
							prop.SizeTransformationList.Add(steps);
						}
					}
					if (staticProp.ContainsKey("StaticPropEffectBuffer"))
					{
						ArrayList effects = staticProp["StaticPropEffectBuffer"] as ArrayList;
						foreach (Hashtable effect in effects)
						{
							Propeffectdef propeffectdef = new Propeffectdef();
							propeffectdef.effectname = (string)effect["EffectName"];
							propeffectdef.times = (int)((float)effect["Times"]);
							prop.PropEffectBuffer.Add(propeffectdef);
						}
					}
					prop.PropActive = (bool)staticProp["StaticPropActive"];
					gameLevel.StaticProps.Add(prop);
				}
			}
			if (levelDefinition.ContainsKey("SetStaticProp"))
			{
				ArrayList setStaticProps = levelDefinition["SetStaticProp"] as ArrayList;
				for (int i = 0; i < setStaticProps.Count; i++)
				{
					Hashtable ht = setStaticProps[i] as Hashtable;
					// Each SetStaticProp entry becomes a set of Set actions plus a
					// SetStaticPropplayanime action. With id 0 they target the ID inside the
					// entry, or stay 0 when none is given.
					this.readaction(ht, ref gameLevel.LevelStartAction, 0, "SetStatic");
				}
			}
			if (levelDefinition.ContainsKey("Condition"))
			{
				this.readcondition(levelDefinition["Condition"] as ArrayList, ref gameLevel.condition);
			}
			for (int i = 0; i < this.publicproperty.Length; i++)
			{
				if (levelDefinition.ContainsKey(this.publicproperty[i]))
				{
					// Score and NarratorSound values are stored raw. broadcastaction expects each
					// to be an array and picks one element at random.
					this.readaction(levelDefinition[this.publicproperty[i]], ref gameLevel.LevelStartAction, this.publicproperty[i]);
				}
			}
			if (levelDefinition.ContainsKey("GameBackgroudMusic"))
			{
				ArrayList music = levelDefinition["GameBackgroudMusic"] as ArrayList;
				foreach (string current in music)
				{
					gameLevel.bgm.Add(current);
				}
			}
			ArrayList groups = level["LevelConfiguration"] as ArrayList;
			foreach (Hashtable group in groups)
			{
				Hashtable groupDefinition = group ["GroupDefination"] as Hashtable;
				GameGroup gameGroup = new GameGroup ();
				gameGroup.GroupID = (int)((float)groupDefinition["GroupID"]);
				// GroupType must match an enum name exactly, or Enum.Parse throws.
				gameGroup.grouptype = (GameGroup.GroupType)Enum.Parse(typeof(GameGroup.GroupType), (string)groupDefinition["GroupType"]);
				gameGroup.GroupActive = (bool)groupDefinition["GroupActive"];
				Hashtable groupPosition = groupDefinition["GroupPosition"] as Hashtable;
				Hashtable groupPositionX = groupPosition["X"] as Hashtable;
				// Group position works like static prop position, but records the choice in the
				// israndompostion flags. Without "Set" or "Random", both flags stay false and
				// startgroup picks from an empty list.
				if (groupPositionX.ContainsKey("Set"))
				{
					ArrayList setX = groupPositionX["Set"] as ArrayList;
					for (int i = 0; i < setX.Count; i++)
					{
						gameGroup.initialpositionxList.Add((int)((float)setX[i]));
					}
					gameGroup.israndompostionx = false;
				}
				else
				{
					if (groupPositionX.ContainsKey("Random"))
					{
						ArrayList randomX = groupPositionX["Random"] as ArrayList;
						gameGroup.GroupInitialPosition0.x = (int)((float)randomX[0]);
						gameGroup.GroupInitialPosition1.x = (int)((float)randomX[1]);
						gameGroup.israndompostionx = true;
					}
				}
				Hashtable groupPositionY = groupPosition["Y"] as Hashtable;
				if (groupPositionY.ContainsKey("Set"))
				{
					ArrayList setY = groupPositionY["Set"] as ArrayList;
					for (int j = 0; j < setY.Count; j++)
					{
						gameGroup.initialpositionyList.Add((int)((float)setY[j]));
					}
					gameGroup.israndompostiony = false;
				}
				else
				{
					if (groupPositionY.ContainsKey("Random"))
					{
						ArrayList randomY = groupPositionY["Random"] as ArrayList;
						gameGroup.GroupInitialPosition0.y = (int)((float)randomY[0]);
						gameGroup.GroupInitialPosition1.y = (int)((float)randomY[1]);
						gameGroup.israndompostiony = true;
					}
				}
				// Without GroupVisible the delay list stays empty, so the group cannot be queued
				// by startlevel or by a reset.
				if (groupDefinition.ContainsKey("GroupVisible"))
				{
					ArrayList visibleTimes = groupDefinition["GroupVisible"] as ArrayList;
					for (int i = 0; i < visibleTimes.Count; i++)
					{
						gameGroup.GroupInitialTimeList.Add((int)((float)visibleTimes[i]));
					}
				}
				if (groupDefinition.ContainsKey("SetStaticProp"))
				{
					ArrayList setStaticProps = groupDefinition["SetStaticProp"] as ArrayList;
					for (int i = 0; i < setStaticProps.Count; i++)
					{
						Hashtable ht = setStaticProps[i] as Hashtable;
						this.readaction(ht, ref gameGroup.GroupStartAction, 0, "SetStatic");
					}
				}
				if (groupDefinition.ContainsKey("Condition"))
				{
					this.readcondition(groupDefinition["Condition"] as ArrayList, ref gameGroup.condition);
				}
				for (int i = 0; i < this.publicproperty.Length; i++)
				{
					if (groupDefinition.ContainsKey(this.publicproperty[i]))
					{
						this.readaction(groupDefinition[this.publicproperty[i]], ref gameGroup.GroupStartAction, this.publicproperty[i]);
					}
				}
				// Both ending objects are read without ContainsKey, so each group must define
				// them, even as empty objects.
				Hashtable positiveEnding = group["GroupPositiveEndingAction"] as Hashtable;
				if (positiveEnding.ContainsKey("ResetGroup"))
				{
					// ResetGroup is a list of alternatives, each a list of GroupIDs. groupendevent
					// picks one alternative at random and queues every group in it.
					ArrayList resetGroups = positiveEnding["ResetGroup"] as ArrayList;
					for (int i = 0; i < resetGroups.Count; i++)
					{
						ArrayList resetGroup = resetGroups[i] as ArrayList;
						List<int> groupIds = new List<int>();
						for (int j = 0; j < resetGroup.Count; j++)
						{
							groupIds.Add((int)((float)resetGroup[j]));
						}
						gameGroup.GroupPositiveAction.ResetGroupIDs.Add(groupIds);
					}
				}
				if (positiveEnding.ContainsKey("SetGroupActive"))
				{
					Hashtable setGroupActive = positiveEnding["SetGroupActive"] as Hashtable;
					// Active false makes groupendevent destroy the group's objects before it runs
					// the ending actions. Without the key, Active keeps the value Actionbase gives
					// it.
					gameGroup.GroupPositiveAction.Active = (bool)setGroupActive["Value"];
				}
				if (positiveEnding.ContainsKey("SetStaticProp"))
				{
					ArrayList setStaticProps = positiveEnding["SetStaticProp"] as ArrayList;
					for (int i = 0; i < setStaticProps.Count; i++)
					{
						Hashtable ht = setStaticProps[i] as Hashtable;
						this.readaction(ht, ref gameGroup.GroupPositiveAction.endingAction, 0, "SetStatic");
					}
				}
				if (positiveEnding.ContainsKey("Condition"))
				{
					this.readcondition(positiveEnding["Condition"] as ArrayList, ref gameGroup.GroupPositiveAction.condition);
				}
				for (int i = 0; i < this.publicproperty.Length; i++)
				{
					if (positiveEnding.ContainsKey(this.publicproperty[i]))
					{
						this.readaction(positiveEnding[this.publicproperty[i]], ref gameGroup.GroupPositiveAction.endingAction, this.publicproperty[i]);
					}
				}
				Hashtable negativeEnding = group["GroupNegtiveEndingAction"] as Hashtable;
				if (negativeEnding.ContainsKey("ResetGroup"))
				{
					ArrayList resetGroups = negativeEnding["ResetGroup"] as ArrayList;
					for (int i = 0; i < resetGroups.Count; i++)
					{
						ArrayList resetGroup = resetGroups[i] as ArrayList;
						List<int> groupIds = new List<int>();
						for (int j = 0; j < resetGroup.Count; j++)
						{
							groupIds.Add((int)((float)resetGroup[j]));
						}
						gameGroup.GroupNegtiveAction.ResetGroupIDs.Add(groupIds);
					}
				}
				if (negativeEnding.ContainsKey("SetGroupActive"))
				{
					Hashtable setGroupActive = negativeEnding["SetGroupActive"] as Hashtable;
					gameGroup.GroupNegtiveAction.Active = (bool)setGroupActive["Value"];
				}
				if (negativeEnding.ContainsKey("SetStaticProp"))
				{
					ArrayList setStaticProps = negativeEnding["SetStaticProp"] as ArrayList;
					for (int i = 0; i < setStaticProps.Count; i++)
					{
						Hashtable ht = setStaticProps[i] as Hashtable;
						this.readaction(ht, ref gameGroup.GroupNegtiveAction.endingAction, 0, "SetStatic");
					}
				}
				if (negativeEnding.ContainsKey("Condition"))
				{
					this.readcondition(negativeEnding["Condition"] as ArrayList, ref gameGroup.GroupNegtiveAction.condition);
				}
				for (int i = 0; i < this.publicproperty.Length; i++)
				{
					if (negativeEnding.ContainsKey(this.publicproperty[i]))
					{
						this.readaction(negativeEnding[this.publicproperty[i]], ref gameGroup.GroupNegtiveAction.endingAction, this.publicproperty[i]);
					}
				}
				ArrayList members = group["GroupConfiguration"] as ArrayList;
				// Bonus members are numbered 0, 1, 2 in file order, skipping non-bonus members.
				// For [bonus, plain, bonus], prop.count is 0 and 1 for the two bonus members, and
				// the plain member keeps its default.
				int bonusIndex = 0;
				foreach (Hashtable member in members)
				{
					Prop prop = new Prop ();
					Hashtable propDefinition = member["PropDefination"] as Hashtable;
					prop.ResourceName = (string)propDefinition["PropResourceName"];
					prop.id = (int)((float)propDefinition["PropID"]);
					prop.role = (bool)propDefinition["PropType"];
					if (prop.role)
					{
						prop.count = bonusIndex;
						bonusIndex++;
						gameGroup.GroupBonusMemberCount++;
					}
					gameGroup.GroupTotelMemberCount++;
					if (gameGroup.grouptype == GameGroup.GroupType.SimultaneouslyGroup && prop.role)
					{
						// Bonus members of a Simultaneously group get nocd, which PropControl
						// reads.
						prop.nocd = true;
					}
					Hashtable position = propDefinition["PropPosition"] as Hashtable;
					// Member props also accept "Shift", an offset added to the group position in
					// startgroup. "Random" also becomes relative to the group position, while
					// "Set" stays absolute.
					if (position.ContainsKey("X"))
					{
						Hashtable positionX = position["X"] as Hashtable;
						if (positionX.ContainsKey("Set"))
						{
							ArrayList setX = positionX["Set"] as ArrayList;
							for (int i = 0; i < setX.Count; i++)
							{
								prop.initialpositionxList.Add((int)((float)setX[i]));
							}
							prop.initialtypex = Prop.Initialtype.Set;
						}
						else
						{
							if (positionX.ContainsKey("Random"))
							{
								ArrayList randomX = positionX["Random"] as ArrayList;
								prop.initialposition0.x = (int)((float)randomX[0]);
								prop.initialposition1.x = (int)((float)randomX[1]);
								prop.initialtypex = Prop.Initialtype.Random;
							}
							else
							{
								if (positionX.ContainsKey("Shift"))
								{
									ArrayList shiftX = positionX["Shift"] as ArrayList;
									for (int i = 0; i < shiftX.Count; i++)
									{
										prop.initialpositionxList.Add((int)((float)shiftX[i]));
									}
									prop.initialtypex = Prop.Initialtype.Shift;
								}
							}
						}
					}
					if (position.ContainsKey("Y"))
					{
						Hashtable positionY = position["Y"] as Hashtable;
						if (positionY.ContainsKey("Set"))
						{
							ArrayList setY = positionY["Set"] as ArrayList;
							for (int i = 0; i < setY.Count; i++)
							{
								prop.initialpositionyList.Add((int)((float)setY[i]));
							}
							prop.initialtypey = Prop.Initialtype.Set;
						}
						else
						{
							if (positionY.ContainsKey("Random"))
							{
								ArrayList randomY = positionY["Random"] as ArrayList;
								prop.initialposition0.y = (int)((float)randomY[0]);
								prop.initialposition1.y = (int)((float)randomY[1]);
								prop.initialtypey = Prop.Initialtype.Random;
							}
							else
							{
								if (positionY.ContainsKey("Shift"))
								{
									ArrayList shiftY = positionY["Shift"] as ArrayList;
									for (int i = 0; i < shiftY.Count; i++)
									{
										prop.initialpositionyList.Add((int)((float)shiftY[i]));
									}
									prop.initialtypey = Prop.Initialtype.Shift;
								}
							}
						}
					}
					if (position.ContainsKey("Joint"))
					{
						// The joint is recorded only when StaticPropID is non-zero, so 0 means no
						// attachment. Its id and name match the parameters getjoint looks up a
						// static prop by.
						if ((int)((float)position["StaticPropID"]) != 0)
						{
							prop.Jointname = (string)position["Joint"];
							prop.Jointid = (int)((float)position["StaticPropID"]);
						}
					}
					if (propDefinition.ContainsKey("PropPositionTransformation"))
					{
						ArrayList positionTransformations = propDefinition["PropPositionTransformation"] as ArrayList;
						for (int i = 0; i < positionTransformations.Count; i++)
						{
							ArrayList transformation = positionTransformations[i] as ArrayList;
							List<Vector2> steps = new List<Vector2>();
							for (int j = 0; j < transformation.Count; j++)
							{
								ArrayList xy = transformation[j] as ArrayList;
								Vector2 step = new Vector2((float)((int)((float)xy[0])), (float)((int)((float)xy[1])));
								steps.Add(step);
							}
							prop.PositionTransformationList.Add(steps);
						}
					}
					if (propDefinition.ContainsKey("PropRotationTransformation"))
					{
						ArrayList rotationTransformations = propDefinition["PropRotationTransformation"] as ArrayList;
						for (int i = 0; i < rotationTransformations.Count; i++)
						{
							ArrayList transformation = rotationTransformations[i] as ArrayList;
							List<Vector3> steps = new List<Vector3>();
							for (int j = 0; j < transformation.Count; j++)
							{
								ArrayList angles = transformation[j] as ArrayList;
								Vector3 step = new Vector3((float)((int)((float)angles[0])), (float)((int)((float)angles[1])), (float)((int)((float)angles[2])));
								steps.Add(step);
							}
							prop.RotationTransformationList.Add(steps);
						}
					}
					if (propDefinition.ContainsKey("PropSizeTransformation"))
					{
						ArrayList sizeTransformations = propDefinition["PropSizeTransformation"] as ArrayList;
						for (int i = 0; i < sizeTransformations.Count; i++)
						{
							ArrayList transformation = sizeTransformations[i] as ArrayList;
							List<float> steps = new List<float>();
							for (int j = 0; j < transformation.Count; j++)
							{
								float step = (float)transformation[j];
								steps.Add(step);
							}
							prop.SizeTransformationList.Add(steps);
						}
					}
					if (propDefinition.ContainsKey("PropSize"))
					{
						ArrayList sizes = propDefinition["PropSize"] as ArrayList;
						for (int i = 0; i < sizes.Count; i++)
						{
							prop.InitialSizeList.Add((float)sizes[i]);
						}
					}
					if (propDefinition.ContainsKey("PropRotation"))
					{
						ArrayList rotations = propDefinition["PropRotation"] as ArrayList;
						for (int i = 0; i < rotations.Count; i++)
						{
							ArrayList angles = rotations[i] as ArrayList;
							Vector3 rotation = new Vector3((float)((int)((float)angles[0])), (float)((int)((float)angles[1])), (float)((int)((float)angles[2])));
							prop.InitialRotationList.Add(rotation);
						}
					}
					// PropActive, PropEffectBuffer, PropShake and PropHitCount have no ContainsKey
					// check, so every member must define them.
					prop.PropActive = (bool)propDefinition["PropActive"];
					if (propDefinition.ContainsKey("PropVisible"))
					{
						ArrayList visibleTimes = propDefinition["PropVisible"] as ArrayList;
						for (int i = 0; i < visibleTimes.Count; i++)
						{
							prop.InitialTimeList.Add((int)((float)visibleTimes[i]));
						}
					}
					if (propDefinition.ContainsKey("PropLifeTime"))
					{
						ArrayList lifeTimes = propDefinition["PropLifeTime"] as ArrayList;
						for (int i = 0; i < lifeTimes.Count; i++)
						{
							prop.LifeTimeList.Add((int)((float)lifeTimes[i]));
						}
					}
					if (propDefinition.ContainsKey("PropCycleTime"))
					{
						ArrayList cycleTimes = propDefinition["PropCycleTime"] as ArrayList;
						for (int i = 0; i < cycleTimes.Count; i++)
						{
							prop.CycleTimeList.Add((int)((float)cycleTimes[i]));
						}
					}
					// startgroup picks from InitialHitableTimeList and LifeTimeList without
					// checking their size, so PropHitable and PropLifeTime must each give at least
					// one value.
					if (propDefinition.ContainsKey("PropHitable"))
					{
						ArrayList hitableTimes = propDefinition["PropHitable"] as ArrayList;
						for (int i = 0; i < hitableTimes.Count; i++)
						{
							prop.InitialHitableTimeList.Add((int)((float)hitableTimes[i]));
						}
					}
					ArrayList effects = propDefinition["PropEffectBuffer"] as ArrayList;
					foreach (Hashtable effect in effects)
					{
						Propeffectdef propeffectdef = new Propeffectdef();
						propeffectdef.effectname = (string)effect["EffectName"];
						propeffectdef.times = (int)((float)effect["Times"]);
						prop.PropEffectBuffer.Add(propeffectdef);
					}
					prop.Shake = (int)((float)propDefinition["PropShake"]);
					ArrayList hitCounts = propDefinition["PropHitCount"] as ArrayList;
					// Only the first element of PropHitCount is used.
					prop.HitCount = (int)((float)hitCounts[0]);
					if (member.ContainsKey("PropPositiveHitingAction"))
					{
						ArrayList positiveActions = member["PropPositiveHitingAction"] as ArrayList;
						foreach (Hashtable hitAction in positiveActions)
						{
							// Each array entry becomes one PropAction with its own action list and
							// conditions. Set entries end with SetPropplayanime, static entries
							// with SetStaticPropplayanime, and both default to this prop's id when
							// the entry has no non-zero ID.
							PropAction propAction = new PropAction();
							if (hitAction.ContainsKey("SetProp"))
							{
								ArrayList setProps = hitAction["SetProp"] as ArrayList;
								for (int i = 0; i < setProps.Count; i++)
								{
									Hashtable ht = setProps[i] as Hashtable;
									this.readaction(ht, ref propAction.ap, prop.id, "Set");
								}
							}
							if (hitAction.ContainsKey("SetStaticProp"))
							{
								ArrayList setStaticProps = hitAction["SetStaticProp"] as ArrayList;
								for (int i = 0; i < setStaticProps.Count; i++)
								{
									Hashtable ht = setStaticProps[i] as Hashtable;
									this.readaction(ht, ref propAction.ap, prop.id, "SetStatic");
								}
							}
							if (hitAction.ContainsKey("Condition"))
							{
								this.readcondition(hitAction["Condition"] as ArrayList, ref propAction.condition);
							}
							if (hitAction.ContainsKey("Score"))
							{
								ActionProperty actionProperty = new ActionProperty();
								actionProperty.id = prop.id;
								actionProperty.property = "Score";
								// The raw value is kept as it is. broadcastaction expects it to be
								// an array and picks one score from it at random.
								actionProperty.value = hitAction["Score"];
								propAction.ap.Add(actionProperty);
							}
							if (hitAction.ContainsKey("NarratorSound"))
							{
								ActionProperty actionProperty = new ActionProperty();
								actionProperty.id = prop.id;
								actionProperty.property = "NarratorSound";
								actionProperty.value = hitAction["NarratorSound"];
								propAction.ap.Add(actionProperty);
							}
							prop.positiveHitingAction.Add(propAction);
						}
					}
					if (member.ContainsKey("PropNegtiveHitingAction"))
					{
						ArrayList negativeActions = member["PropNegtiveHitingAction"] as ArrayList;
						foreach (Hashtable hitAction in negativeActions)
						{
							PropAction propAction = new PropAction();
							if (hitAction.ContainsKey("SetProp"))
							{
								ArrayList setProps = hitAction["SetProp"] as ArrayList;
								for (int i = 0; i < setProps.Count; i++)
								{
									Hashtable ht = setProps[i] as Hashtable;
									this.readaction(ht, ref propAction.ap, prop.id, "Set");
								}
							}
							if (hitAction.ContainsKey("SetStaticProp"))
							{
								ArrayList setStaticProps = hitAction["SetStaticProp"] as ArrayList;
								for (int i = 0; i < setStaticProps.Count; i++)
								{
									Hashtable ht = setStaticProps[i] as Hashtable;
									this.readaction(ht, ref propAction.ap, prop.id, "SetStatic");
								}
							}
							if (hitAction.ContainsKey("Condition"))
							{
								this.readcondition(hitAction["Condition"] as ArrayList, ref propAction.condition);
							}
							if (hitAction.ContainsKey("Score"))
							{
								ActionProperty actionProperty = new ActionProperty();
								actionProperty.id = prop.id;
								actionProperty.property = "Score";
								actionProperty.value = hitAction["Score"];
								propAction.ap.Add(actionProperty);
							}
							if (hitAction.ContainsKey("NarratorSound"))
							{
								ActionProperty actionProperty = new ActionProperty();
								actionProperty.id = prop.id;
								actionProperty.property = "NarratorSound";
								actionProperty.value = hitAction["NarratorSound"];
								propAction.ap.Add(actionProperty);
							}
							prop.negtiveHitingAction.Add(propAction);
						}
					}
					if (member.ContainsKey("PropEndingAction"))
					{
						// Unlike the hit actions, the ending is one object. Its actions and
						// conditions go into prop.endingAction.
						Hashtable ending = member["PropEndingAction"] as Hashtable;
						if (ending.ContainsKey("SetProp"))
						{
							ArrayList setProps = ending["SetProp"] as ArrayList;
							for (int i = 0; i < setProps.Count; i++)
							{
								Hashtable ht = setProps[i] as Hashtable;
								this.readaction(ht, ref prop.endingAction.ap, prop.id, "Set");
							}
						}
						if (ending.ContainsKey("SetStaticProp"))
						{
							ArrayList setStaticProps = ending["SetStaticProp"] as ArrayList;
							for (int i = 0; i < setStaticProps.Count; i++)
							{
								Hashtable ht = setStaticProps[i] as Hashtable;
								this.readaction(ht, ref prop.endingAction.ap, prop.id, "SetStatic");
							}
						}
						if (ending.ContainsKey("Condition"))
						{
							this.readcondition(ending["Condition"] as ArrayList, ref prop.endingAction.condition);
						}
						if (ending.ContainsKey("Score"))
						{
							ActionProperty actionProperty = new ActionProperty();
							actionProperty.id = prop.id;
							actionProperty.property = "Score";
							actionProperty.value = ending["Score"];
							prop.endingAction.ap.Add(actionProperty);
						}
						if (ending.ContainsKey("NarratorSound"))
						{
							ActionProperty actionProperty = new ActionProperty();
							actionProperty.id = prop.id;
							actionProperty.property = "NarratorSound";
							actionProperty.value = ending["NarratorSound"];
							prop.endingAction.ap.Add(actionProperty);
						}
					}
					gameGroup.members.Add(prop);
				}
				gameLevel.gamegroups.Add(gameGroup);
			}
			// All static props and groups of a level are complete before the level is added, so
			// the indexes in gamerounds follow file order.
			this.gamerounds.Add(gameLevel);
		}
		// Runs after all parsing: it plays the global music, builds the global statics, shows the
		// level display and, two seconds later, calls startlevel for level 0.
		this.playbgm(this.bgm);
		this.creategamestaticmembers();
		this.uicontrol.call_level_point();
		base.Invoke("startlevel", 2f);
	}
	/// <summary>
	/// Converts each entry into a Condition. A missing GameScore or GameTime leaves its operation
	/// empty, and checkcondition then skips that test. Then and Else branches accept SetStaticProp
	/// entries and the publicproperty keys.
	/// </summary>
	private void readcondition(ArrayList Conditions, ref List<mainctrl.Condition> conditionlist)
	{
		for (int i = 0; i < Conditions.Count; i++)
		{
			Hashtable entry = Conditions[i] as Hashtable;
			mainctrl.Condition condition = new mainctrl.Condition ();
			if (entry.ContainsKey("GameScore"))
			{
				Hashtable gameScore = entry["GameScore"] as Hashtable;
				condition.scoreoperation = (string)gameScore["Operation"];
				condition.scorevalue = (int)((float)gameScore["Value"]);
			}
			if (entry.ContainsKey("GameTime"))
			{
				Hashtable gameTime = entry["GameTime"] as Hashtable;
				condition.timeoperation = (string)gameTime["Operation"];
				condition.timevalue = (int)((float)gameTime["Value"]);
			}
			if (entry.ContainsKey("Then"))
			{
				Hashtable thenBranch = entry["Then"] as Hashtable;
				if (thenBranch.ContainsKey("SetStaticProp"))
				{
					ArrayList setStaticProps = thenBranch["SetStaticProp"] as ArrayList;
					for (int j = 0; j < setStaticProps.Count; j++)
					{
						Hashtable ht = setStaticProps[j] as Hashtable;
						this.readaction(ht, ref condition.thenvalue, 0, "SetStatic");
					}
				}
				for (int k = 0; k < this.publicproperty.Length; k++)
				{
					if (thenBranch.ContainsKey(this.publicproperty[k]))
					{
						this.readaction(thenBranch[this.publicproperty[k]], ref condition.thenvalue, this.publicproperty[k]);
					}
				}
			}
			if (entry.ContainsKey("Else"))
			{
				Hashtable elseBranch = entry["Else"] as Hashtable;
				if (elseBranch.ContainsKey("SetStaticProp"))
				{
					ArrayList setStaticProps = elseBranch["SetStaticProp"] as ArrayList;
					for (int l = 0; l < setStaticProps.Count; l++)
					{
						Hashtable ht = setStaticProps[l] as Hashtable;
						this.readaction(ht, ref condition.elsevalue, 0, "SetStatic");
					}
				}
				for (int m = 0; m < this.publicproperty.Length; m++)
				{
					if (elseBranch.ContainsKey(this.publicproperty[m]))
					{
						this.readaction(elseBranch[this.publicproperty[m]], ref condition.elsevalue, this.publicproperty[m]);
					}
				}
			}
			conditionlist.Add(condition);
		}
	}
	/// <summary>
	/// A condition passes only if every test it sets up passes, and then its Then actions run,
	/// otherwise its Else actions. For example, score "&lt;" 50 with totalscore 60 fails, so Else
	/// runs.
	/// </summary>
	public void checkcondition(List<mainctrl.Condition> condition)
	{
		for (int i = 0; i < condition.Count; i++)
		{
			bool flag = true;
			if (condition[i].scoreoperation.Length > 0)
			{
				if (condition[i].scoreoperation.Equals("<"))
				{
					if (this.totalscore >= condition[i].scorevalue)
					{
						flag = false;
					}
				}
				else
				{
					if (condition[i].scoreoperation.Equals("="))
					{
						if (this.totalscore != condition[i].scorevalue)
						{
							flag = false;
						}
					}
					else
					{
						if (condition[i].scoreoperation.Equals(">"))
						{
							if (this.totalscore <= condition[i].scorevalue)
							{
								flag = false;
							}
						}
					}
				}
			}
			if (condition[i].timeoperation.Length > 0)
			{
				if (condition[i].timeoperation.Equals("<"))
				{
					// The time tests use the remaining countdown, gameTime minus currTime. With
					// "<" 30 and 25 left, the test passes.
					if (FitnessGaming.instance.gameTime - FitnessGaming.instance.currTime >= condition[i].timevalue)
					{
						flag = false;
					}
				}
				else
				{
					if (condition[i].timeoperation.Equals("="))
					{
						// Only the "=" test truncates the remaining time to an int, so 29.9 left
						// compares as 29.
						if ((int)(FitnessGaming.instance.gameTime - FitnessGaming.instance.currTime) != condition[i].timevalue)
						{
							flag = false;
						}
					}
					else
					{
						if (condition[i].timeoperation.Equals(">"))
						{
							if (FitnessGaming.instance.gameTime - FitnessGaming.instance.currTime <= condition[i].timevalue)
							{
								flag = false;
							}
						}
					}
				}
			}
			if (flag)
			{
				foreach (ActionProperty current in condition[i].thenvalue)
				{
					Debug.Log("conditionthen:" + current.id + current.property);
					// Actions go out with group -1, so SetProp actions reach no member. Only
					// score, sound and static-prop actions have an effect here.
					this.broadcastaction(-1, current);
				}
			}
			else
			{
				foreach (ActionProperty current in condition[i].elsevalue)
				{
					Debug.Log("conditionelse:" + current.id + current.property);
					this.broadcastaction(-1, current);
				}
			}
		}
	}
	/// <summary>
	/// Turns every key except ID into a property named "Set" plus the key, with the key's value. It
	/// then adds one playanime action named s plus "Propplayanime". A non-zero ID in the entry
	/// replaces the given id, so an entry with ID 5 and one other key K, read with s "SetStatic",
	/// gives SetK for id 5 and then SetStaticPropplayanime for id 5.
	/// </summary>
	private void readaction(Hashtable ht, ref List<ActionProperty> settings, int id, string s)
	{
		int targetId = id;
		if (ht.ContainsKey("ID") && (int)((float)ht["ID"]) != 0)
		{
			targetId = (int)((float)ht["ID"]);
		}
		foreach (string str in ((IEnumerable)ht.Keys))
		{
			if (!str.Equals("ID"))
			{
				ActionProperty actionProperty = new ActionProperty();
				actionProperty.property = "Set" + str;
				actionProperty.id = targetId;
				actionProperty.value = ht[str];
				settings.Add(actionProperty);
			}
		}
		ActionProperty playAnimeAction = new ActionProperty();
		// With s "Set" this gives SetPropplayanime, and with "SetStatic" it gives
		// SetStaticPropplayanime. Those prefixes decide whether broadcastaction sends the action
		// to group members or to static props.
		playAnimeAction.property = s + "Propplayanime";
		playAnimeAction.id = targetId;
		settings.Add(playAnimeAction);
	}
	/// <summary>
	/// For Score and NarratorSound, the whole value is stored with id 0, to be resolved by
	/// broadcastaction.
	/// </summary>
	private void readaction(object value, ref List<ActionProperty> settings, string key)
	{
		ActionProperty actionProperty = new ActionProperty();
		actionProperty.property = key;
		if (key.StartsWith("Set"))
		{
			Hashtable entry = value as Hashtable;
			if (entry.ContainsKey("ID") && (int)((float)entry["ID"]) != 0)
			{
				actionProperty.id = (int)((float)entry["ID"]);
			}
			else
			{
				actionProperty.id = 0;
			}
			if (entry.ContainsKey("Value"))
			{
				actionProperty.value = entry["Value"];
			}
		}
		else
		{
			if (key.Equals("Score") || key.Equals("NarratorSound"))
			{
				actionProperty.id = 0;
				actionProperty.value = value;
			}
		}
		settings.Add(actionProperty);
	}
	/// <summary>
	/// One action can touch three places in turn. Score and NarratorSound are handled here.
	/// Properties starting with SetStaticProp go to every static child, and properties starting
	/// with SetProp go to the spawned members of the given group, but only when groupnum is 0 or
	/// more.
	/// </summary>
	public void broadcastaction(int groupnum, ActionProperty ap)
	{
		if (ap.property.Equals("Score"))
		{
			ArrayList scores = ap.value as ArrayList;
			if (scores.Count > 0)
			{
				// Random.Range with ints excludes the upper bound, so every score in the list can
				// be picked. A list of [5, 10] adds 5 or 10.
				int score = (int)((float)scores[UnityEngine.Random.Range(0, scores.Count)]);
				this.changescore(score);
			}
		}
		else
		{
			if (ap.property.Equals("NarratorSound"))
			{
				List<string> sounds = new List<string>();
				ArrayList soundNames = ap.value as ArrayList;
				foreach (string current in soundNames)
				{
					sounds.Add(current);
				}
				this.playsound(sounds);
			}
		}
		for (int i = 0; i < base.transform.childCount; i++)
		{
			// Static props are told apart from group members only by their object names, so
			// renaming spawned objects changes which actions reach them.
			if (ap.property.StartsWith ("SetStaticProp") && (base.transform.GetChild (i).name.Equals ("gamestaticprop") || base.transform.GetChild (i).name.Equals ("levelstaticprop"))) {
				base.transform.GetChild (i).GetComponent<PropControl> ().doAction (ap);
			}
		}
		if (groupnum >= 0)
		{
			List<GameObject> membersGameObject = this.gamerounds[this.currentlevel].gamegroups[groupnum].membersGameObject;
			for (int j = 0; j < membersGameObject.Count; j++)
			{
				if (ap.property.StartsWith("SetProp") && membersGameObject[j] != null)
				{
					membersGameObject[j].GetComponent<PropControl>().doAction(ap);
				}
			}
		}
	}
	/// <summary>
	/// Returns the named joint of the first static prop, global or level, whose prop id matches. It
	/// returns null when no static prop has that id.
	/// </summary>
	public Transform getjoint(int id, string s)
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			if (base.transform.GetChild (i).name.Equals ("gamestaticprop") || base.transform.GetChild (i).name.Equals ("levelstaticprop")) {
				if (base.transform.GetChild (i).GetComponent<PropControl> ().prop.id == id) {
					return base.transform.GetChild (i).GetComponent<PropEffect> ().getjoint (s);
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Tells whether a bonus hit counts. Disorderly groups always count it. Simultaneously groups
	/// always return false, but they may start the group's positive hit action on every member
	/// themselves.
	/// </summary>
	public bool bonushitevent(int groupnum, int count)
	{
		mainctrl.GameGroup gameGroup = this.gamerounds[this.currentlevel].gamegroups[groupnum];
		bool result = false;
		if (gameGroup.grouptype == GameGroup.GroupType.DisorderlyGroup)
		{
			result = true;
		}
		else
		{
			if (gameGroup.grouptype == GameGroup.GroupType.OrderlyGroup)
			{
				// Say there are 3 bonus members. The first hit with count 0 gives 3 + 0 == 3, and
				// memberhitevent lowers currhitcount to 2. The next hit counts only if it is count
				// 1, since 2 + 1 == 3, and only while isbonus is still true.
				if (gameGroup.currhitcount + count == gameGroup.GroupBonusMemberCount && gameGroup.isbonus)
				{
					result = true;
				}
			}
			else
			{
				if (gameGroup.grouptype == GameGroup.GroupType.SimultaneouslyGroup)
				{
					// The check compares the latest and earliest times in shakingmembers. Hits at
					// 10.0, 11.5 and 11.9 give a spread of 1.9, which is under 2, so every member
					// is told to act. A member not yet hit still holds 0, which normally keeps the
					// spread too wide.
					gameGroup.shakingmembers[count] = Time.time;
					if (this.checkSimultaneously(groupnum))
					{
						for (int i = 0; i < gameGroup.membersGameObject.Count; i++)
						{
							if (gameGroup.membersGameObject[i] != null)
							{
								gameGroup.membersGameObject[i].GetComponent<PropControl>().doSimultaneouslyGroupPositiveHitingAction();
							}
						}
					}
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Records that a hit happened. The isbonus flag is overwritten by every call, and currhitcount
	/// drops by one for the orderly check.
	/// </summary>
	public void memberhitevent(int groupnum, int count, bool isbonus)
	{
		mainctrl.GameGroup gameGroup = this.gamerounds[this.currentlevel].gamegroups[groupnum];
		gameGroup.isbonus = isbonus;
		gameGroup.currhitcount--;
	}
	public void memberendevent(int groupnum, int count, bool isbonus)
	{
		// checkleverup may already move to the next level here. In that case this group's members
		// and all children are destroyed instead of running the group's ending; the group is taken first.
		mainctrl.GameGroup group = this.gamerounds[this.currentlevel].gamegroups[groupnum];
		if (this.checkleverup())
		{
			Debug.Log("levelup");
			for (int i = 0; i < group.membersGameObject.Count; i++)
			{
				if (group.membersGameObject[i] != null)
				{
					group.membersGameObject[i].GetComponent<PropControl>().destroy();
				}
			}
			for (int j = 0; j < base.transform.childCount; j++)
			{
				base.transform.GetChild(j).GetComponent<PropControl>().destroy();
			}
		}
		else
		{
			// Once a group is ending, later member ends are ignored until startgroup runs the
			// group again.
			if (!this.gamerounds[this.currentlevel].gamegroups[groupnum].isending)
			{
				// The end of a non-bonus member ends the whole group at once through the negative
				// action.
				if (!isbonus)
				{
					this.gamerounds[this.currentlevel].gamegroups[groupnum].isending = true;
					this.groupendevent(groupnum, this.gamerounds[this.currentlevel].gamegroups[groupnum].GroupNegtiveAction);
				}
				else
				{
					mainctrl.GameGroup gameGroup = this.gamerounds[this.currentlevel].gamegroups[groupnum];
					// With 3 bonus members, the third bonus end brings currendcount from 1 to 0.
					// Only then does the group end, positively if isbonus is still true.
					if (--gameGroup.currendcount == 0)
					{
						this.gamerounds[this.currentlevel].gamegroups[groupnum].isending = true;
						if (this.gamerounds[this.currentlevel].gamegroups[groupnum].isbonus)
						{
							this.groupendevent(groupnum, this.gamerounds[this.currentlevel].gamegroups[groupnum].GroupPositiveAction);
						}
						else
						{
							this.groupendevent(groupnum, this.gamerounds[this.currentlevel].gamegroups[groupnum].GroupNegtiveAction);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// A zero score changes nothing visible. A negative score is first clamped by checkminus, then
	/// shown with a colour change. Both non-zero cases refresh the progress bar from
	/// currlevelscorepercent.
	/// </summary>
	public void changescore(int score)
	{
		this.totalscore += score;
		if (score == 0)
		{
		}
		else
		{
			if (score > 0)
			{
				this.uicontrol.changeScore(this.totalscore);
				this.uicontrol.changeFillAmount(this.currlevelscorepercent());
			}
			else
			{
				this.checkminus();
				this.uicontrol.changeScore(this.totalscore);
				this.uicontrol.changeColor();
				this.uicontrol.changeFillAmount(this.currlevelscorepercent());
			}
		}
	}
	/// <summary>
	/// Picks one name at random. A clip not found, or an empty name, stops the background music
	/// instead of keeping the old track. An empty list leaves the music unchanged.
	/// </summary>
	public void playbgm(List<string> s)
	{
		if (s.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, s.Count);
			AudioClip audioClip = this.loadsound(s[index]);
			if (audioClip != null)
			{
				this.soundcontrol.playBgSound(audioClip);
			}
			else
			{
				this.soundcontrol.stopBgSound();
			}
		}
	}
	/// <summary>
	/// Like playbgm, but a missing clip is simply skipped.
	/// </summary>
	public void playsound(List<string> s)
	{
		if (s.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, s.Count);
			AudioClip audioClip = this.loadsound(s[index]);
			if (audioClip != null)
			{
				this.soundcontrol.playAtGameSound(audioClip);
			}
		}
	}
	/// <summary>
	/// An empty name returns null without touching the bundle. Other names are looked up in the
	/// bundle opened by StartHelp.
	/// </summary>
	public AudioClip loadsound(string s)
	{
		if (s.Length > 0)
		{
			return this.ab.LoadAsset<AudioClip>(s);
		}
		return null;
	}
	public void playeffectsound(AudioClip a)
	{
		this.soundcontrol.playEffectSound(a);
	}
	/// <summary>
	/// Runs one ending of a group in a fixed order: optional destroy, ending actions, conditions,
	/// then the level check. Only when the level does not go up are the reset groups queued.
	/// </summary>
	private void groupendevent(int groupnum, Actionbase action)
	{
		if (!action.Active)
		{
			for (int i = 0; i < base.transform.childCount; i++)
			{
				// Each child is asked to destroy with this group's index. PropControl decides
				// which children that affects.
				base.transform.GetChild(i).GetComponent<PropControl>().destroy(groupnum);
			}
		}
		foreach (ActionProperty current in action.endingAction)
		{
			this.broadcastaction(groupnum, current);
		}
		this.checkcondition(action.condition);
		// The score may have reached the level threshold during the ending actions above, so this
		// check must come after them. The group is taken first: checkleverup moves to the next level.
		mainctrl.GameGroup group = this.gamerounds[this.currentlevel].gamegroups[groupnum];
		if (this.checkleverup())
		{
			Debug.Log("levelup");
			for (int j = 0; j < group.membersGameObject.Count; j++)
			{
				if (group.membersGameObject[j] != null)
				{
					group.membersGameObject[j].GetComponent<PropControl>().destroy();
				}
			}
			for (int k = 0; k < base.transform.childCount; k++)
			{
				base.transform.GetChild(k).GetComponent<PropControl>().destroy();
			}
		}
		else
		{
			if (action.ResetGroupIDs.Count > 0)
			{
				// One alternative set of GroupIDs is picked at random. For example, [[2],[3,4]]
				// queues either group 2 alone or groups 3 and 4, each with its own random delay
				// from GroupVisible.
				action.ResetGroupID = action.ResetGroupIDs[UnityEngine.Random.Range(0, action.ResetGroupIDs.Count)];
				for (int l = 0; l < action.ResetGroupID.Count; l++)
				{
					mainctrl.waitinggroup waitinggroup = new mainctrl.waitinggroup ();
					// findgroup returns index 0 when no group of the current level has this
					// GroupID.
					waitinggroup.groupno = this.findgroup(action.ResetGroupID[l]);
					int index = UnityEngine.Random.Range(0, this.gamerounds[this.currentlevel].gamegroups[waitinggroup.groupno].GroupInitialTimeList.Count);
					waitinggroup.inittime = this.gamerounds[this.currentlevel].gamegroups[waitinggroup.groupno].GroupInitialTimeList[index];
					waitinggroup.time = 0f;
					this.waitinggroups.Add(waitinggroup);
				}
			}
		}
	}
	/// <summary>
	/// Called through Invoke, two seconds after loading and 0.1 seconds after a level-up. It resets
	/// the camera's shake areas and the free slots together, so slot indexes line up with the area
	/// list again.
	/// </summary>
	private void startlevel()
	{
		TortaLinManager.instance.webCamera.shakeAreas.Clear();
		for (int i = 0; i < this.freeshakearea.Length; i++)
		{
			this.freeshakearea[i] = true;
		}
		this.uicontrol.ClearFillAmount();
		this.createlevelstaticmembers();
		this.waitinggroups.Clear();
		// Only groups marked GroupActive start by themselves. Others start only when another
		// group's ending resets them.
		for (int j = 0; j < this.gamerounds[this.currentlevel].gamegroups.Count; j++)
		{
			if (this.gamerounds[this.currentlevel].gamegroups[j].GroupActive)
			{
				mainctrl.waitinggroup waitinggroup = new mainctrl.waitinggroup ();
				waitinggroup.groupno = j;
				int index = UnityEngine.Random.Range(0, this.gamerounds[this.currentlevel].gamegroups[j].GroupInitialTimeList.Count);
				waitinggroup.inittime = this.gamerounds[this.currentlevel].gamegroups[j].GroupInitialTimeList[index];
				waitinggroup.time = 0f;
				this.waitinggroups.Add(waitinggroup);
			}
		}
		this.playbgm(this.gamerounds[this.currentlevel].bgm);
		// Level start actions run after the level statics exist, so their SetStaticProp actions
		// reach them.
		foreach (ActionProperty current in this.gamerounds[this.currentlevel].LevelStartAction)
		{
			this.broadcastaction(-1, current);
		}
		this.checkcondition(this.gamerounds[this.currentlevel].condition);
	}
	/// <summary>
	/// Searches only the current level and returns the list index of the first group whose GroupID
	/// matches.
	/// </summary>
	private int findgroup(int id)
	{
		for (int i = 0; i < this.gamerounds[this.currentlevel].gamegroups.Count; i++)
		{
			if (this.gamerounds[this.currentlevel].gamegroups[i].GroupID == id)
			{
				return i;
			}
		}
		return 0;
	}
	/// <summary>
	/// Starts or restarts a group. It destroys any objects left from its last run, resets the
	/// counters to the bonus count, picks a group position and then spawns every member. Group
	/// start actions and conditions run last, so they can reach the new members.
	/// </summary>
	private void startgroup(mainctrl.GameGroup group, int groupnum)
	{
		group.isending = false;
		group.isbonus = true;
		for (int i = 0; i < group.membersGameObject.Count; i++)
		{
			if (group.membersGameObject[i] != null)
			{
				group.membersGameObject[i].GetComponent<PropControl>().destroy();
			}
		}
		group.membersGameObject.Clear();
		group.currhitcount = group.GroupBonusMemberCount;
		group.currendcount = group.GroupBonusMemberCount;
		int groupTotelMemberCount = group.GroupTotelMemberCount;
		if (group.grouptype == GameGroup.GroupType.SimultaneouslyGroup)
		{
			group.shakingmembers = new float[group.GroupBonusMemberCount];
		}
		if (group.israndompostionx)
		{
			// Float bounds make Random.Range return any float between them, inclusive. Index picks
			// from lists use ints, which exclude the upper bound.
			group.GroupInitialPosition.x = UnityEngine.Random.Range(group.GroupInitialPosition0.x, group.GroupInitialPosition1.x);
		}
		else
		{
			group.GroupInitialPosition.x = group.initialpositionxList[UnityEngine.Random.Range(0, group.initialpositionxList.Count)];
		}
		if (group.israndompostiony)
		{
			group.GroupInitialPosition.y = UnityEngine.Random.Range(group.GroupInitialPosition0.y, group.GroupInitialPosition1.y);
		}
		else
		{
			group.GroupInitialPosition.y = group.initialpositionyList[UnityEngine.Random.Range(0, group.initialpositionyList.Count)];
		}
		for (int j = 0; j < groupTotelMemberCount; j++)
		{
			Prop prop = group.members[j];
			prop.groupinitialposition = group.GroupInitialPosition;
			// Each member takes the lowest free shake slot, which PropControl is expected to
			// return through setshakeareafree.
			prop.shakeareacount = this.getfreeshakearea();
			prop.InitialHitableTime = prop.InitialHitableTimeList[UnityEngine.Random.Range(0, prop.InitialHitableTimeList.Count)];
			prop.LifeTime = prop.LifeTimeList[UnityEngine.Random.Range(0, prop.LifeTimeList.Count)];
			// Set is absolute. Random is a range added to the group position. Shift adds one
			// picked offset to the group position, so a group x of 200 with shifts [-50, 50] gives
			// 150 or 250.
			if (prop.initialtypex == Prop.Initialtype.Set)
			{
				prop.initialposition.x = prop.initialpositionxList[UnityEngine.Random.Range(0, prop.initialpositionxList.Count)];
			}
			else
			{
				if (prop.initialtypex == Prop.Initialtype.Random)
				{
					prop.initialposition.x = UnityEngine.Random.Range(prop.initialposition0.x, prop.initialposition1.x) + prop.groupinitialposition.x;
				}
				else
				{
					if (prop.initialtypex == Prop.Initialtype.Shift)
					{
						prop.initialposition.x = prop.groupinitialposition.x + prop.initialpositionxList[UnityEngine.Random.Range(0, prop.initialpositionxList.Count)];
					}
				}
			}
			if (prop.initialtypey == Prop.Initialtype.Set)
			{
				prop.initialposition.y = prop.initialpositionyList[UnityEngine.Random.Range(0, prop.initialpositionyList.Count)];
			}
			else
			{
				if (prop.initialtypey == Prop.Initialtype.Random)
				{
					prop.initialposition.y = UnityEngine.Random.Range(prop.initialposition0.y, prop.initialposition1.y) + prop.groupinitialposition.y;
				}
				else
				{
					if (prop.initialtypey == Prop.Initialtype.Shift)
					{
						prop.initialposition.y = prop.groupinitialposition.y + prop.initialpositionyList[UnityEngine.Random.Range(0, prop.initialpositionyList.Count)];
					}
				}
			}
			// Maps layout pixels to world space: x from 0..640 onto -6.6..6.6, and y downward at
			// 48 pixels per unit from 25. So x 320, y 480 becomes (0, 15, 3).
			prop.InitialPosition = new Vector3(-6.60f + prop.initialposition.x * 13.20f / 640.0f, 25.0f - prop.initialposition.y / 48.0f, 3f);
			GameObject gameObject = this.getprefab(prop.ResourceName);
			// The name is the group index as text. broadcastaction and groupendevent tell members
			// apart from static props by name.
			gameObject.name = groupnum.ToString();
			gameObject.transform.parent = base.gameObject.transform;
			gameObject.GetComponent<PropControl>().Create(prop, base.gameObject);
			group.membersGameObject.Add(gameObject);
		}
		foreach (ActionProperty current in this.gamerounds[this.currentlevel].gamegroups[groupnum].GroupStartAction)
		{
			this.broadcastaction(groupnum, current);
		}
		this.checkcondition(this.gamerounds[this.currentlevel].gamegroups[groupnum].condition);
	}
	/// <summary>
	/// Global statics use absolute positions only, with no group offset and no Shift. A type left
	/// unset keeps the prop's stored position.
	/// </summary>
	private void creategamestaticmembers()
	{
		Debug.Log("creategamestaticmembers");
		for (int i = 0; i < this.StaticProps.Count; i++)
		{
			Prop prop = this.StaticProps[i];
			if (prop.initialtypex == Prop.Initialtype.Set)
			{
				prop.initialposition.x = prop.initialpositionxList[UnityEngine.Random.Range(0, prop.initialpositionxList.Count)];
			}
			else
			{
				if (prop.initialtypex == Prop.Initialtype.Random)
				{
					prop.initialposition.x = UnityEngine.Random.Range(prop.initialposition0.x, prop.initialposition1.x);
				}
			}
			if (prop.initialtypey == Prop.Initialtype.Set)
			{
				prop.initialposition.y = prop.initialpositionyList[UnityEngine.Random.Range(0, prop.initialpositionyList.Count)];
			}
			else
			{
				if (prop.initialtypey == Prop.Initialtype.Random)
				{
					prop.initialposition.y = UnityEngine.Random.Range(prop.initialposition0.y, prop.initialposition1.y);
				}
			}
			prop.InitialPosition = new Vector3(-6.60f + prop.initialposition.x * 13.20f / 640.0f, 25.0f - prop.initialposition.y / 48.0f, 3f);
			GameObject gameObject = this.getprefab(prop.ResourceName);
			gameObject.name = "gamestaticprop";
			gameObject.transform.parent = base.gameObject.transform;
			gameObject.GetComponent<PropControl>().Create(prop, base.gameObject);
		}
	}
	/// <summary>
	/// Like creategamestaticmembers, but for the current level's statics, which are named so that
	/// SetStaticProp actions reach them.
	/// </summary>
	private void createlevelstaticmembers()
	{
		for (int i = 0; i < this.gamerounds[this.currentlevel].StaticProps.Count; i++)
		{
			Prop prop = this.gamerounds[this.currentlevel].StaticProps[i];
			if (prop.initialtypex == Prop.Initialtype.Set)
			{
				prop.initialposition.x = prop.initialpositionxList[UnityEngine.Random.Range(0, prop.initialpositionxList.Count)];
			}
			else
			{
				if (prop.initialtypex == Prop.Initialtype.Random)
				{
					prop.initialposition.x = UnityEngine.Random.Range(prop.initialposition0.x, prop.initialposition1.x);
				}
			}
			if (prop.initialtypey == Prop.Initialtype.Set)
			{
				prop.initialposition.y = prop.initialpositionyList[UnityEngine.Random.Range(0, prop.initialpositionyList.Count)];
			}
			else
			{
				if (prop.initialtypey == Prop.Initialtype.Random)
				{
					prop.initialposition.y = UnityEngine.Random.Range(prop.initialposition0.y, prop.initialposition1.y);
				}
			}
			prop.InitialPosition = new Vector3(-6.60f + prop.initialposition.x * 13.20f / 640.0f, 25.0f - prop.initialposition.y / 48.0f, 3f);
			GameObject gameObject = this.getprefab(prop.ResourceName);
			gameObject.name = "levelstaticprop";
			gameObject.transform.parent = base.gameObject.transform;
			gameObject.GetComponent<PropControl>().Create(prop, base.gameObject);
		}
	}
	/// <summary>
	/// Instantiates the bundle asset with this name. The caller expects a GameObject with a
	/// PropControl component on it.
	/// </summary>
	private GameObject getprefab(string s)
	{
		GameObject result = UnityEngine.Object.Instantiate (this.ab.LoadAsset (s)) as GameObject;

		return result;
	}
	/// <summary>
	/// Gives the progress within the current level, clamped to 0..1. On level 0 it is totalscore
	/// over the threshold. Later it is (total - previous threshold) / (threshold - previous), so
	/// with 100 and 250 a total of 160 gives 60 / 150 = 0.4.
	/// </summary>
	private float currlevelscorepercent()
	{
		float percent = 0f;
		if (this.currentlevel == 0)
		{
			percent = (float)this.totalscore * 1f / (float)this.gamerounds[this.currentlevel].LevelOverScore;
		}
		else
		{
			percent = ((float)this.totalscore - (float)this.gamerounds[this.currentlevel - 1].LevelOverScore) * 1f / ((float)this.gamerounds[this.currentlevel].LevelOverScore - (float)this.gamerounds[this.currentlevel - 1].LevelOverScore);
		}
		if (percent <= 0f)
		{
			percent = 0f;
		}
		if (percent >= 1f)
		{
			percent = 1f;
		}
		return percent;
	}
	/// <summary>
	/// Keeps the score from dropping below the start of the current level. With a previous
	/// threshold of 100, a total of 90 is raised back to 100.
	/// </summary>
	private void checkminus()
	{
		if (this.currentlevel == 0)
		{
			if (this.totalscore < 0)
			{
				this.totalscore = 0;
			}
		}
		else
		{
			if (this.totalscore < this.gamerounds[this.currentlevel - 1].LevelOverScore)
			{
				this.totalscore = this.gamerounds[this.currentlevel - 1].LevelOverScore;
			}
		}
	}
	/// <summary>
	/// When the total reaches the threshold, pending groups are cleared and the level rises. After
	/// the last level the index is stepped back and the result is shown. Otherwise the next level
	/// starts 0.1 seconds later. Callers must fetch any group they need before calling, since
	/// currentlevel may change.
	/// </summary>
	private bool checkleverup()
	{
		if (this.totalscore >= this.gamerounds[this.currentlevel].LevelOverScore)
		{
			this.waitinggroups.Clear();
			this.currentlevel++;
			if (this.currentlevel == this.gamerounds.Count)
			{
				this.currentlevel--;
				this.uicontrol.call_result();
			}
			else
			{
				this.uicontrol.call_level_point();
				base.Invoke("startlevel", 0.1f);
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Takes the lowest free slot. When that slot has no camera shake area yet, one is appended,
	/// and because slots are taken from 0 upward after startlevel clears the list, the area list
	/// grows in step. With all ten taken it returns 0 without marking anything.
	/// </summary>
	private int getfreeshakearea()
	{
		for (int i = 0; i < this.freeshakearea.Length; i++)
		{
			if (this.freeshakearea[i])
			{
				if (i >= TortaLinManager.instance.webCamera.shakeAreas.Count)
				{
					TortaLinManager.instance.webCamera.shakeAreas.Add(new TortaLinCamera.ShakeArea());
				}
				this.freeshakearea[i] = false;
				return i;
			}
		}
		return 0;
	}
	/// <summary>
	/// True when the latest and earliest hit times of the group's bonus members differ by less than
	/// two seconds.
	/// </summary>
	private bool checkSimultaneously(int groupnum)
	{
		mainctrl.GameGroup gameGroup = this.gamerounds[this.currentlevel].gamegroups[groupnum];
		return Mathf.Abs(Mathf.Max(gameGroup.shakingmembers) - Mathf.Min(gameGroup.shakingmembers)) < 2f;
	}
	public void setshakeareafree(int i)
	{
		this.freeshakearea[i] = true;
	}
	/// <summary>
	/// Unload(false) releases the bundle while leaving assets already loaded from it in place.
	/// </summary>
	private void OnDestroy()
	{
		this.ab.Unload(false);
	}
}
