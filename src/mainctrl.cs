using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CYVATO;
using UnityEngine;
/// <summary>
/// Central controller for one game session. It reads the level file, spawns static props and prop
/// groups, routes hit and end events from the props, and moves between levels as the score crosses
/// each level's threshold.
/// </summary>
public class mainctrl : MonoBehaviour
{
	/// <summary>
	/// One level from the "GameConfiguration" array. LevelOverScore is a cumulative total score,
	/// not a per-level amount, as currlevelscorepercent and checkminus show.
	/// </summary>
	[Serializable]
	public class GameLevel
	{
		/// <summary>
		/// The cumulative score at which this level ends. Each level's value should be higher than
		/// the previous one, otherwise the progress bar divides by zero or a negative span.
		/// </summary>
		public int LevelOverScore;
		public List<ActionProperty> LevelStartAction = new List<ActionProperty>();
		public List<mainctrl.Condition> condition = new List<mainctrl.Condition>();
		public List<string> bgm = new List<string>();
		public List<Prop> StaticProps = new List<Prop>();
		public List<mainctrl.GameGroup> gamegroups = new List<mainctrl.GameGroup>();
	}
	/// <summary>
	/// A group of props spawned together. Members with role set are bonus members; they count
	/// towards GroupBonusMemberCount and get a sequential count index.
	/// </summary>
	[Serializable]
	public class GameGroup
	{
		public enum GroupType
		{
			DisorderlyGroup,
			SimultaneouslyGroup,
			OrderlyGroup
		}
		public int GroupID;
		public mainctrl.GameGroup.GroupType grouptype;
		/// <summary>
		/// Incremented once per member read from the file, so it always equals members.Count after
		/// loading.
		/// </summary>
		public int GroupTotelMemberCount;
		public int GroupBonusMemberCount;
		/// <summary>
		/// Reset to GroupBonusMemberCount on each start and decremented on each hit. The Orderly
		/// check compares it against the hit member's count index.
		/// </summary>
		public int currhitcount;
		/// <summary>
		/// Reset to GroupBonusMemberCount on each start. The group ends positively once the last
		/// bonus member has ended.
		/// </summary>
		public int currendcount;
		public bool GroupActive;
		public int CreateNewPropnum;
		public List<int> GroupInitialTimeList = new List<int>();
		public List<string> PropSound = new List<string>();
		public Actionbase GroupPositiveAction = new Actionbase();
		public Actionbase GroupNegtiveAction = new Actionbase();
		public List<ActionProperty> GroupStartAction = new List<ActionProperty>();
		public List<mainctrl.Condition> condition = new List<mainctrl.Condition>();
		public List<Prop> members = new List<Prop>();
		public List<int> initialpositionxList = new List<int>();
		public List<int> initialpositionyList = new List<int>();
		public Vector2 GroupInitialPosition;
		public Vector2 GroupInitialPosition0;
		public Vector2 GroupInitialPosition1;
		/// <summary>
		/// Sized to GroupBonusMemberCount for Simultaneously groups only. Each slot holds the
		/// Time.time of that bonus member's latest hit.
		/// </summary>
		public float[] shakingmembers;
		public bool israndompostionx;
		public bool israndompostiony;
		public List<GameObject> membersGameObject = new List<GameObject>();
		public bool isending;
		public bool isbonus = true;
	}
	/// <summary>
	/// A group scheduled to start once `time` (in milliseconds, counted from zero) passes
	/// `inittime`.
	/// </summary>
	public class waitinggroup
	{
		public int groupno;
		public int inittime;
		public float time;
	}
	/// <summary>
	/// An optional score test and an optional time test. An empty operation string skips that test.
	/// Both tests must pass for the Then actions to run; otherwise the Else actions run.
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
	private List<Prop> StaticProps = new List<Prop>();
	private List<mainctrl.GameLevel> gamerounds = new List<mainctrl.GameLevel>();
	private List<mainctrl.waitinggroup> waitinggroups = new List<mainctrl.waitinggroup>();
	private string GameName;
	private string GameID;
	private int GameOverTime;
	private string[] soundresource;
	public List<string> bgm = new List<string>();
	public soundControl soundcontrol;
	public Refactoring.uiControl uicontrol;
	private int currentlevel;
	/// <summary>
	/// One flag per camera shake area; true means the area is free. Props take an area in
	/// startgroup and give it back through setshakeareafree.
	/// </summary>
	private bool[] freeshakearea = new bool[10];
	private string[] publicproperty;
	private string file;
	public bool islocaltest;
	private string path;
	private AssetBundle ab;
	private int totalscore;
	/// <summary>
	/// publicproperty must be filled before loadjson runs, because every "NarratorSound" and
	/// "Score" key in the file is looked up through it.
	/// </summary>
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

		// These keys are read as plain actions by the three-argument readaction overload, in this
		// order. Adding a key here means broadcastaction must also handle it.
		this.publicproperty = new string[]
		{
			"NarratorSound",
			"Score"
		};
	}
	/// <summary>
	/// Starts waiting groups whose delay has run out. The delay is counted in milliseconds, so
	/// deltaTime is scaled by 1000.
	/// </summary>
	private void Update()
	{
		if (this.waitinggroups.Count > 0)
		{
			for (int i = 0; i < this.waitinggroups.Count; i++)
			{
				// Example: at 60 fps each frame adds about 16.7, so an inittime of 500 starts the
				// group after about 30 frames.
				this.waitinggroups[i].time += Time.deltaTime * 1000f;
				if (this.waitinggroups[i].time > this.waitinggroups[i].inittime)
				{
					// startgroup can call broadcastaction and checkcondition, but these do not add
					// to waitinggroups. Only groupendevent and startlevel do that.
					this.startgroup(this.gamerounds[this.currentlevel].gamegroups[this.waitinggroups[i].groupno], this.waitinggroups[i].groupno);
					// The entry is removed in place, so i is stepped back to avoid skipping the
					// entry that moves into this slot.
					this.waitinggroups.RemoveAt(i);
					i--;
				}
			}
		}
	}
	/// <summary>
	/// Must run before Call_Game. It sets the folder that both the asset bundle and config.json are
	/// read from.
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
		// Every prefab and audio clip is loaded from this one bundle, which stays open until
		// OnDestroy.
		this.ab = AssetBundle.LoadFromFile(this.path + "/resource");
		Debug.Log("filepath:" + this.path);
		this.soundcontrol.PlayBeforeGameAudio();
	}
	public void call_adjust()
	{
		this.uicontrol.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
	}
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
	/// Parses config.json into static props, levels, groups and props, then starts the first level.
	/// The JSON decoder returns every number as float, so integers are read as a float cast
	/// followed by an int cast. Required keys that are missing, or values of the wrong type, throw
	/// here.
	/// </summary>
	private void loadjson()
	{
		this.file = this.path + "/config.json";
		Debug.Log("Jsonpath:" + this.file);
		Hashtable text = JSON.JsonDecode (System.IO.File.ReadAllText(this.file)) as Hashtable;
		Hashtable hashtable = text["GameDefination"] as Hashtable;
		this.GameName = (string)hashtable["GameName"];
		this.GameID = (string)hashtable["GameID"];
		// Passed to FitnessGaming as a countdown, and later used in time conditions through
		// gameTime.
		this.GameOverTime = (int)((float)hashtable["GameOverTime"]);
		if (hashtable.ContainsKey("GameBackgroudMusic"))
		{
			ArrayList arrayList = hashtable["GameBackgroudMusic"] as ArrayList;
			foreach (string current in arrayList)
			{
				this.bgm.Add(current);
			}
		}
		FitnessGaming.instance.SetGameTime(this.GameOverTime, Refactoring.uiControl.TimingType.countdown);
		// Game-wide static props. They are spawned once by creategamestaticmembers and live for
		// the whole game. Their children are named "gamestaticprop" so actions and joints can find
		// them.
		if (hashtable.ContainsKey("StaticProp"))
		{
			ArrayList arrayList2 = hashtable["StaticProp"] as ArrayList;
			foreach (Hashtable hashtable2 in arrayList2)
			{
				Prop prop = new Prop ();
				prop.isstatic = true;
				prop.ResourceName = (string)hashtable2["StaticPropResourceName"];
				prop.id = (int)((float)hashtable2["StaticPropID"]);
				Hashtable hashtable3 = hashtable2["StaticPropPosition"] as Hashtable;
				Hashtable hashtable4 = hashtable3["X"] as Hashtable;
				// "Set" takes priority over "Random". If neither key is present, the position type
				// keeps the Prop default.
				if (hashtable4.ContainsKey("Set"))
				{
					ArrayList arrayList3 = hashtable4["Set"] as ArrayList;
					for (int i = 0; i < arrayList3.Count; i++)
					{
						prop.initialpositionxList.Add((int)((float)arrayList3[i]));
					}
					prop.initialtypex = Prop.Initialtype.Set;
				}
				else
				{
					if (hashtable4.ContainsKey("Random"))
					{
						ArrayList arrayList4 = hashtable4["Random"] as ArrayList;
						// Random bounds are stored in initialposition0/1 and are only drawn when
						// the prop is spawned.
						prop.initialposition0.x = (int)((float)arrayList4[0]);
						prop.initialposition1.x = (int)((float)arrayList4[1]);
						prop.initialtypex = Prop.Initialtype.Random;
					}
				}
				Hashtable hashtable5 = hashtable3["Y"] as Hashtable;
				if (hashtable5.ContainsKey("Set"))
				{
					ArrayList arrayList5 = hashtable5["Set"] as ArrayList;
					for (int j = 0; j < arrayList5.Count; j++)
					{
						prop.initialpositionyList.Add((int)((float)arrayList5[j]));
					}
					prop.initialtypey = Prop.Initialtype.Set;
				}
				else
				{
					if (hashtable5.ContainsKey("Random"))
					{
						ArrayList arrayList6 = hashtable5["Random"] as ArrayList;
						prop.initialposition0.y = (int)((float)arrayList6[0]);
						prop.initialposition1.y = (int)((float)arrayList6[1]);
						prop.initialtypey = Prop.Initialtype.Random;
					}
				}
				if (hashtable2.ContainsKey("StaticPropSize"))
				{
					ArrayList arrayList7 = hashtable2["StaticPropSize"] as ArrayList;
					for (int k = 0; k < arrayList7.Count; k++)
					{
						prop.InitialSizeList.Add((float)arrayList7[k]);
					}
				}
				if (hashtable2.ContainsKey("StaticPropRotation"))
				{
					ArrayList arrayList8 = hashtable2["StaticPropRotation"] as ArrayList;
					for (int l = 0; l < arrayList8.Count; l++)
					{
						ArrayList arrayList9 = arrayList8[l] as ArrayList;
						// Each rotation value is truncated to a whole number of degrees before it
						// is stored.
						Vector3 item = new Vector3((float)((int)((float)arrayList9[0])), (float)((int)((float)arrayList9[1])), (float)((int)((float)arrayList9[2])));
						prop.InitialRotationList.Add(item);
					}
				}
				if (hashtable2.ContainsKey("StaticPropVisible"))
				{
					ArrayList arrayList10 = hashtable2["StaticPropVisible"] as ArrayList;
					for (int m = 0; m < arrayList10.Count; m++)
					{
						prop.InitialTimeList.Add((int)((float)arrayList10[m]));
					}
				}
				if (hashtable2.ContainsKey("StaticPropCycleTime"))
				{
					ArrayList arrayList11 = hashtable2["StaticPropCycleTime"] as ArrayList;
					for (int n = 0; n < arrayList11.Count; n++)
					{
						prop.CycleTimeList.Add((int)((float)arrayList11[n]));
					}
				}
				if (hashtable2.ContainsKey("StaticPropPositionTransformation"))
				{
					ArrayList arrayList12 = hashtable2["StaticPropPositionTransformation"] as ArrayList;
					for (int num = 0; num < arrayList12.Count; num++)
					{
						ArrayList arrayList13 = arrayList12[num] as ArrayList;
						List<Vector2> list = new List<Vector2>();
						for (int num2 = 0; num2 < arrayList13.Count; num2++)
						{
							ArrayList arrayList14 = arrayList13[num2] as ArrayList;
							Vector2 item2 = new Vector2((float)((int)((float)arrayList14[0])), (float)((int)((float)arrayList14[1])));
							list.Add(item2);
						}
						prop.PositionTransformationList.Add(list);
					}
				}
				if (hashtable2.ContainsKey("StaticPropRotationTransformation"))
				{
					ArrayList arrayList15 = hashtable2["StaticPropRotationTransformation"] as ArrayList;
					for (int num3 = 0; num3 < arrayList15.Count; num3++)
					{
						ArrayList arrayList16 = arrayList15[num3] as ArrayList;
						List<Vector3> list2 = new List<Vector3>();
						for (int num4 = 0; num4 < arrayList16.Count; num4++)
						{
							ArrayList arrayList17 = arrayList16[num4] as ArrayList;
							Vector3 item3 = new Vector3((float)((int)((float)arrayList17[0])), (float)((int)((float)arrayList17[1])), (float)((int)((float)arrayList17[2])));
							list2.Add(item3);
						}
						prop.RotationTransformationList.Add(list2);
					}
				}
				if (hashtable2.ContainsKey("StaticPropSizeTransformation"))
				{
					ArrayList arrayList18 = hashtable2["StaticPropSizeTransformation"] as ArrayList;
					for (int num5 = 0; num5 < arrayList18.Count; num5++)
					{
						ArrayList arrayList19 = arrayList18[num5] as ArrayList;
						List<float> list3 = new List<float>();
						for (int num6 = 0; num6 < arrayList19.Count; num6++)
						{
							float item4 = (float)arrayList19[num6];
							list3.Add(item4);
						}
						prop.SizeTransformationList.Add(list3);
					}
				}
				if (hashtable2.ContainsKey("StaticPropEffectBuffer"))
				{
					ArrayList arrayList20 = hashtable2["StaticPropEffectBuffer"] as ArrayList;
					foreach (Hashtable hashtable6 in arrayList20)
					{
						Propeffectdef propeffectdef = new Propeffectdef();
						propeffectdef.effectname = (string)hashtable6["EffectName"];
						propeffectdef.times = (int)((float)hashtable6["Times"]);
						prop.PropEffectBuffer.Add(propeffectdef);
					}
				}
				prop.PropActive = (bool)hashtable2["StaticPropActive"];
				this.StaticProps.Add(prop);
			}
		}
		// Each entry holds one level: "LevelDefination" for level-wide settings and
		// "LevelConfiguration" for its groups. The order of entries is the level order.
		ArrayList arrayList21 = text["GameConfiguration"] as ArrayList;
		foreach (Hashtable hashtable7 in arrayList21)
		{
			Hashtable hashtable8 = hashtable7["LevelDefination"] as Hashtable;
			GameLevel gameLevel = new GameLevel ();
			gameLevel.LevelOverScore = (int)((float)hashtable8["LevelOverScore"]);
			// Level static props. These are created again on every startlevel and are named
			// "levelstaticprop".
			if (hashtable8.ContainsKey("StaticProp"))
			{
				ArrayList arrayList22 = hashtable8["StaticProp"] as ArrayList;
				foreach (Hashtable hashtable9 in arrayList22)
				{
					Prop prop2 = new Prop ();
					prop2.isstatic = true;
					prop2.ResourceName = (string)hashtable9["StaticPropResourceName"];
					prop2.id = (int)((float)hashtable9["StaticPropID"]);
					Hashtable hashtable10 = hashtable9["StaticPropPosition"] as Hashtable;
					Hashtable hashtable11 = hashtable10["X"] as Hashtable;
					if (hashtable11.ContainsKey("Set"))
					{
						ArrayList arrayList23 = hashtable11["Set"] as ArrayList;
						for (int num7 = 0; num7 < arrayList23.Count; num7++)
						{
							prop2.initialpositionxList.Add((int)((float)arrayList23[num7]));
						}
						prop2.initialtypex = Prop.Initialtype.Set;
					}
					else
					{
						if (hashtable11.ContainsKey("Random"))
						{
							ArrayList arrayList24 = hashtable11["Random"] as ArrayList;
							prop2.initialposition0.x = (int)((float)arrayList24[0]);
							prop2.initialposition1.x = (int)((float)arrayList24[1]);
							prop2.initialtypex = Prop.Initialtype.Random;
						}
					}
					Hashtable hashtable12 = hashtable10["Y"] as Hashtable;
					if (hashtable12.ContainsKey("Set"))
					{
						ArrayList arrayList25 = hashtable12["Set"] as ArrayList;
						for (int num8 = 0; num8 < arrayList25.Count; num8++)
						{
							prop2.initialpositionyList.Add((int)((float)arrayList25[num8]));
						}
						prop2.initialtypey = Prop.Initialtype.Set;
					}
					else
					{
						if (hashtable12.ContainsKey("Random"))
						{
							ArrayList arrayList26 = hashtable12["Random"] as ArrayList;
							prop2.initialposition0.y = (int)((float)arrayList26[0]);
							prop2.initialposition1.y = (int)((float)arrayList26[1]);
							prop2.initialtypey = Prop.Initialtype.Random;
						}
					}
					if (hashtable9.ContainsKey("StaticPropSize"))
					{
						ArrayList arrayList27 = hashtable9["StaticPropSize"] as ArrayList;
						for (int num9 = 0; num9 < arrayList27.Count; num9++)
						{
							prop2.InitialSizeList.Add((float)arrayList27[num9]);
						}
					}
					if (hashtable9.ContainsKey("StaticPropRotation"))
					{
						ArrayList arrayList28 = hashtable9["StaticPropRotation"] as ArrayList;
						for (int num10 = 0; num10 < arrayList28.Count; num10++)
						{
							ArrayList arrayList29 = arrayList28[num10] as ArrayList;
							Vector3 item5 = new Vector3((float)((int)((float)arrayList29[0])), (float)((int)((float)arrayList29[1])), (float)((int)((float)arrayList29[2])));
							prop2.InitialRotationList.Add(item5);
						}
					}
					if (hashtable9.ContainsKey("StaticPropVisible"))
					{
						ArrayList arrayList30 = hashtable9["StaticPropVisible"] as ArrayList;
						for (int num11 = 0; num11 < arrayList30.Count; num11++)
						{
							prop2.InitialTimeList.Add((int)((float)arrayList30[num11]));
						}
					}
					if (hashtable9.ContainsKey("StaticPropCycleTime"))
					{
						ArrayList arrayList31 = hashtable9["StaticPropCycleTime"] as ArrayList;
						for (int num12 = 0; num12 < arrayList31.Count; num12++)
						{
							prop2.CycleTimeList.Add((int)((float)arrayList31[num12]));
						}
					}
					if (hashtable9.ContainsKey("StaticPropPositionTransformation"))
					{
						ArrayList arrayList32 = hashtable9["StaticPropPositionTransformation"] as ArrayList;
						for (int num13 = 0; num13 < arrayList32.Count; num13++)
						{
							ArrayList arrayList33 = arrayList32[num13] as ArrayList;
							List<Vector2> list4 = new List<Vector2>();
							for (int num14 = 0; num14 < arrayList33.Count; num14++)
							{
								ArrayList arrayList34 = arrayList33[num14] as ArrayList;
								Vector2 item6 = new Vector2((float)((int)((float)arrayList34[0])), (float)((int)((float)arrayList34[1])));
								list4.Add(item6);
							}
							prop2.PositionTransformationList.Add(list4);
						}
					}
					if (hashtable9.ContainsKey("StaticPropRotationTransformation"))
					{
						ArrayList arrayList35 = hashtable9["StaticPropRotationTransformation"] as ArrayList;
						for (int num15 = 0; num15 < arrayList35.Count; num15++)
						{
							ArrayList arrayList36 = arrayList35[num15] as ArrayList;
							List<Vector3> list5 = new List<Vector3>();
							for (int num16 = 0; num16 < arrayList36.Count; num16++)
							{
								ArrayList arrayList37 = arrayList36[num16] as ArrayList;
								Vector3 item7 = new Vector3((float)((int)((float)arrayList37[0])), (float)((int)((float)arrayList37[1])), (float)((int)((float)arrayList37[2])));
								list5.Add(item7);
							}
							prop2.RotationTransformationList.Add(list5);
						}
					}
					if (hashtable9.ContainsKey("StaticPropSizeTransformation"))
					{
						ArrayList arrayList38 = hashtable9["StaticPropSizeTransformation"] as ArrayList;
						for (int num17 = 0; num17 < arrayList38.Count; num17++)
						{
							ArrayList arrayList39 = arrayList38[num17] as ArrayList;
							List<float> list6 = new List<float>();
							for (int num18 = 0; num18 < arrayList39.Count; num18++)
							{
								float item8 = (float)arrayList39[num18];
								list6.Add(item8);
							}
							prop2.SizeTransformationList.Add(list6);
						}
					}
					if (hashtable9.ContainsKey("StaticPropEffectBuffer"))
					{
						ArrayList arrayList40 = hashtable9["StaticPropEffectBuffer"] as ArrayList;
						foreach (Hashtable hashtable13 in arrayList40)
						{
							Propeffectdef propeffectdef2 = new Propeffectdef();
							propeffectdef2.effectname = (string)hashtable13["EffectName"];
							propeffectdef2.times = (int)((float)hashtable13["Times"]);
							prop2.PropEffectBuffer.Add(propeffectdef2);
						}
					}
					prop2.PropActive = (bool)hashtable9["StaticPropActive"];
					gameLevel.StaticProps.Add(prop2);
				}
			}
			if (hashtable8.ContainsKey("SetStaticProp"))
			{
				ArrayList arrayList41 = hashtable8["SetStaticProp"] as ArrayList;
				for (int num19 = 0; num19 < arrayList41.Count; num19++)
				{
					Hashtable ht = arrayList41[num19] as Hashtable;
					// Id 0 here means no default target. Only an "ID" entry in the object chooses
					// the static prop.
					this.readaction(ht, ref gameLevel.LevelStartAction, 0, "SetStatic");
				}
			}
			if (hashtable8.ContainsKey("Condition"))
			{
				this.readcondition(hashtable8["Condition"] as ArrayList, ref gameLevel.condition);
			}
			// Level-wide "NarratorSound" and "Score" values become start actions. They run after
			// the SetStaticProp actions in LevelStartAction.
			for (int i = 0; i < this.publicproperty.Length; i++)
			{
				if (hashtable8.ContainsKey(this.publicproperty[i]))
				{
					this.readaction(hashtable8[this.publicproperty[i]], ref gameLevel.LevelStartAction, this.publicproperty[i]);
				}
			}
			if (hashtable8.ContainsKey("GameBackgroudMusic"))
			{
				ArrayList arrayList42 = hashtable8["GameBackgroudMusic"] as ArrayList;
				foreach (string current2 in arrayList42)
				{
					gameLevel.bgm.Add(current2);
				}
			}
			ArrayList arrayList43 = hashtable7["LevelConfiguration"] as ArrayList;
			foreach (Hashtable hashtable14 in arrayList43)
			{
				Hashtable hashtable15 = hashtable14 ["GroupDefination"] as Hashtable;
				GameGroup gameGroup = new GameGroup ();
				gameGroup.GroupID = (int)((float)hashtable15["GroupID"]);
				// The string must match a GroupType name exactly; Enum.Parse throws otherwise.
				gameGroup.grouptype = (GameGroup.GroupType)Enum.Parse(typeof(GameGroup.GroupType), (string)hashtable15["GroupType"]);
				gameGroup.GroupActive = (bool)hashtable15["GroupActive"];
				Hashtable hashtable16 = hashtable15["GroupPosition"] as Hashtable;
				Hashtable hashtable17 = hashtable16["X"] as Hashtable;
				// Group positions are absolute. Unlike props, groups have no "Shift" option.
				if (hashtable17.ContainsKey("Set"))
				{
					ArrayList arrayList44 = hashtable17["Set"] as ArrayList;
					for (int num20 = 0; num20 < arrayList44.Count; num20++)
					{
						gameGroup.initialpositionxList.Add((int)((float)arrayList44[num20]));
					}
					gameGroup.israndompostionx = false;
				}
				else
				{
					if (hashtable17.ContainsKey("Random"))
					{
						ArrayList arrayList45 = hashtable17["Random"] as ArrayList;
						gameGroup.GroupInitialPosition0.x = (int)((float)arrayList45[0]);
						gameGroup.GroupInitialPosition1.x = (int)((float)arrayList45[1]);
						gameGroup.israndompostionx = true;
					}
				}
				Hashtable hashtable18 = hashtable16["Y"] as Hashtable;
				if (hashtable18.ContainsKey("Set"))
				{
					ArrayList arrayList46 = hashtable18["Set"] as ArrayList;
					for (int num21 = 0; num21 < arrayList46.Count; num21++)
					{
						gameGroup.initialpositionyList.Add((int)((float)arrayList46[num21]));
					}
					gameGroup.israndompostiony = false;
				}
				else
				{
					if (hashtable18.ContainsKey("Random"))
					{
						ArrayList arrayList47 = hashtable18["Random"] as ArrayList;
						gameGroup.GroupInitialPosition0.y = (int)((float)arrayList47[0]);
						gameGroup.GroupInitialPosition1.y = (int)((float)arrayList47[1]);
						gameGroup.israndompostiony = true;
					}
				}
				if (hashtable15.ContainsKey("GroupVisible"))
				{
					ArrayList arrayList48 = hashtable15["GroupVisible"] as ArrayList;
					for (int num22 = 0; num22 < arrayList48.Count; num22++)
					{
						gameGroup.GroupInitialTimeList.Add((int)((float)arrayList48[num22]));
					}
				}
				// Read into GroupStartAction; startgroup broadcasts these after all members have
				// been spawned.
				if (hashtable15.ContainsKey("SetStaticProp"))
				{
					ArrayList arrayList49 = hashtable15["SetStaticProp"] as ArrayList;
					for (int num23 = 0; num23 < arrayList49.Count; num23++)
					{
						Hashtable ht2 = arrayList49[num23] as Hashtable;
						this.readaction(ht2, ref gameGroup.GroupStartAction, 0, "SetStatic");
					}
				}
				if (hashtable15.ContainsKey("Condition"))
				{
					this.readcondition(hashtable15["Condition"] as ArrayList, ref gameGroup.condition);
				}
				for (int i = 0; i < this.publicproperty.Length; i++)
				{
					if (hashtable15.ContainsKey(this.publicproperty[i]))
					{
						this.readaction(hashtable15[this.publicproperty[i]], ref gameGroup.GroupStartAction, this.publicproperty[i]);
					}
				}
				// This key is required on every group. ResetGroup is a list of id lists, and one
				// list is picked at random when the group ends.
				Hashtable hashtable19 = hashtable14["GroupPositiveEndingAction"] as Hashtable;
				if (hashtable19.ContainsKey("ResetGroup"))
				{
					ArrayList arrayList50 = hashtable19["ResetGroup"] as ArrayList;
					for (int num24 = 0; num24 < arrayList50.Count; num24++)
					{
						ArrayList arrayList51 = arrayList50[num24] as ArrayList;
						List<int> list8 = new List<int>();
						for (int num25 = 0; num25 < arrayList51.Count; num25++)
						{
							list8.Add((int)((float)arrayList51[num25]));
						}
						gameGroup.GroupPositiveAction.ResetGroupIDs.Add(list8);
					}
				}
				if (hashtable19.ContainsKey("SetGroupActive"))
				{
					Hashtable hashtable20 = hashtable19["SetGroupActive"] as Hashtable;
					gameGroup.GroupPositiveAction.Active = (bool)hashtable20["Value"];
				}
				if (hashtable19.ContainsKey("SetStaticProp"))
				{
					ArrayList arrayList52 = hashtable19["SetStaticProp"] as ArrayList;
					for (int num26 = 0; num26 < arrayList52.Count; num26++)
					{
						Hashtable ht3 = arrayList52[num26] as Hashtable;
						this.readaction(ht3, ref gameGroup.GroupPositiveAction.endingAction, 0, "SetStatic");
					}
				}
				if (hashtable19.ContainsKey("Condition"))
				{
					this.readcondition(hashtable19["Condition"] as ArrayList, ref gameGroup.GroupPositiveAction.condition);
				}
				for (int i = 0; i < this.publicproperty.Length; i++)
				{
					if (hashtable19.ContainsKey(this.publicproperty[i]))
					{
						this.readaction(hashtable19[this.publicproperty[i]], ref gameGroup.GroupPositiveAction.endingAction, this.publicproperty[i]);
					}
				}
				Hashtable hashtable21 = hashtable14["GroupNegtiveEndingAction"] as Hashtable;
				if (hashtable21.ContainsKey("ResetGroup"))
				{
					ArrayList arrayList53 = hashtable21["ResetGroup"] as ArrayList;
					for (int num27 = 0; num27 < arrayList53.Count; num27++)
					{
						ArrayList arrayList54 = arrayList53[num27] as ArrayList;
						List<int> list9 = new List<int>();
						for (int num28 = 0; num28 < arrayList54.Count; num28++)
						{
							list9.Add((int)((float)arrayList54[num28]));
						}
						gameGroup.GroupNegtiveAction.ResetGroupIDs.Add(list9);
					}
				}
				if (hashtable21.ContainsKey("SetGroupActive"))
				{
					Hashtable hashtable22 = hashtable21["SetGroupActive"] as Hashtable;
					gameGroup.GroupNegtiveAction.Active = (bool)hashtable22["Value"];
				}
				if (hashtable21.ContainsKey("SetStaticProp"))
				{
					ArrayList arrayList55 = hashtable21["SetStaticProp"] as ArrayList;
					for (int num29 = 0; num29 < arrayList55.Count; num29++)
					{
						Hashtable ht4 = arrayList55[num29] as Hashtable;
						this.readaction(ht4, ref gameGroup.GroupNegtiveAction.endingAction, 0, "SetStatic");
					}
				}
				if (hashtable21.ContainsKey("Condition"))
				{
					this.readcondition(hashtable21["Condition"] as ArrayList, ref gameGroup.GroupNegtiveAction.condition);
				}
				for (int i = 0; i < this.publicproperty.Length; i++)
				{
					if (hashtable21.ContainsKey(this.publicproperty[i]))
					{
						this.readaction(hashtable21[this.publicproperty[i]], ref gameGroup.GroupNegtiveAction.endingAction, this.publicproperty[i]);
					}
				}
				ArrayList arrayList56 = hashtable14["GroupConfiguration"] as ArrayList;
				// Running index over bonus members only. For Orderly groups it fixes the order in
				// which members must be hit; for Simultaneously groups it is the slot in
				// shakingmembers.
				int num30 = 0;
				foreach (Hashtable hashtable23 in arrayList56)
				{
					Prop prop3 = new Prop ();
					Hashtable hashtable24 = hashtable23["PropDefination"] as Hashtable;
					prop3.ResourceName = (string)hashtable24["PropResourceName"];
					prop3.id = (int)((float)hashtable24["PropID"]);
					prop3.role = (bool)hashtable24["PropType"];
					if (prop3.role)
					{
						prop3.count = num30;
						num30++;
						gameGroup.GroupBonusMemberCount++;
					}
					gameGroup.GroupTotelMemberCount++;
					// Bonus members of a Simultaneously group are marked nocd, as the code does
					// for every such member.
					if (gameGroup.grouptype == GameGroup.GroupType.SimultaneouslyGroup && prop3.role)
					{
						prop3.nocd = true;
					}
					Hashtable hashtable25 = hashtable24["PropPosition"] as Hashtable;
					if (hashtable25.ContainsKey("X"))
					{
						Hashtable hashtable26 = hashtable25["X"] as Hashtable;
						if (hashtable26.ContainsKey("Set"))
						{
							ArrayList arrayList57 = hashtable26["Set"] as ArrayList;
							for (int num31 = 0; num31 < arrayList57.Count; num31++)
							{
								prop3.initialpositionxList.Add((int)((float)arrayList57[num31]));
							}
							prop3.initialtypex = Prop.Initialtype.Set;
						}
						else
						{
							if (hashtable26.ContainsKey("Random"))
							{
								ArrayList arrayList58 = hashtable26["Random"] as ArrayList;
								prop3.initialposition0.x = (int)((float)arrayList58[0]);
								prop3.initialposition1.x = (int)((float)arrayList58[1]);
								prop3.initialtypex = Prop.Initialtype.Random;
							}
							else
							{
								// "Shift" values are offsets added to the group's drawn position
								// when the prop is spawned.
								if (hashtable26.ContainsKey("Shift"))
								{
									ArrayList arrayList59 = hashtable26["Shift"] as ArrayList;
									for (int num32 = 0; num32 < arrayList59.Count; num32++)
									{
										prop3.initialpositionxList.Add((int)((float)arrayList59[num32]));
									}
									prop3.initialtypex = Prop.Initialtype.Shift;
								}
							}
						}
					}
					if (hashtable25.ContainsKey("Y"))
					{
						Hashtable hashtable27 = hashtable25["Y"] as Hashtable;
						if (hashtable27.ContainsKey("Set"))
						{
							ArrayList arrayList60 = hashtable27["Set"] as ArrayList;
							for (int num33 = 0; num33 < arrayList60.Count; num33++)
							{
								prop3.initialpositionyList.Add((int)((float)arrayList60[num33]));
							}
							prop3.initialtypey = Prop.Initialtype.Set;
						}
						else
						{
							if (hashtable27.ContainsKey("Random"))
							{
								ArrayList arrayList61 = hashtable27["Random"] as ArrayList;
								prop3.initialposition0.y = (int)((float)arrayList61[0]);
								prop3.initialposition1.y = (int)((float)arrayList61[1]);
								prop3.initialtypey = Prop.Initialtype.Random;
							}
							else
							{
								if (hashtable27.ContainsKey("Shift"))
								{
									ArrayList arrayList62 = hashtable27["Shift"] as ArrayList;
									for (int num34 = 0; num34 < arrayList62.Count; num34++)
									{
										prop3.initialpositionyList.Add((int)((float)arrayList62[num34]));
									}
									prop3.initialtypey = Prop.Initialtype.Shift;
								}
							}
						}
					}
					if (hashtable25.ContainsKey("Joint"))
					{
						// The joint is only attached when StaticPropID is non-zero. getjoint later
						// finds the static prop by this id.
						if ((int)((float)hashtable25["StaticPropID"]) != 0)
						{
							prop3.Jointname = (string)hashtable25["Joint"];
							prop3.Jointid = (int)((float)hashtable25["StaticPropID"]);
						}
					}
					if (hashtable24.ContainsKey("PropPositionTransformation"))
					{
						ArrayList arrayList63 = hashtable24["PropPositionTransformation"] as ArrayList;
						for (int num35 = 0; num35 < arrayList63.Count; num35++)
						{
							ArrayList arrayList64 = arrayList63[num35] as ArrayList;
							List<Vector2> list10 = new List<Vector2>();
							for (int num36 = 0; num36 < arrayList64.Count; num36++)
							{
								ArrayList arrayList65 = arrayList64[num36] as ArrayList;
								Vector2 item9 = new Vector2((float)((int)((float)arrayList65[0])), (float)((int)((float)arrayList65[1])));
								list10.Add(item9);
							}
							prop3.PositionTransformationList.Add(list10);
						}
					}
					if (hashtable24.ContainsKey("PropRotationTransformation"))
					{
						ArrayList arrayList66 = hashtable24["PropRotationTransformation"] as ArrayList;
						for (int num37 = 0; num37 < arrayList66.Count; num37++)
						{
							ArrayList arrayList67 = arrayList66[num37] as ArrayList;
							List<Vector3> list11 = new List<Vector3>();
							for (int num38 = 0; num38 < arrayList67.Count; num38++)
							{
								ArrayList arrayList68 = arrayList67[num38] as ArrayList;
								Vector3 item10 = new Vector3((float)((int)((float)arrayList68[0])), (float)((int)((float)arrayList68[1])), (float)((int)((float)arrayList68[2])));
								list11.Add(item10);
							}
							prop3.RotationTransformationList.Add(list11);
						}
					}
					if (hashtable24.ContainsKey("PropSizeTransformation"))
					{
						ArrayList arrayList69 = hashtable24["PropSizeTransformation"] as ArrayList;
						for (int num39 = 0; num39 < arrayList69.Count; num39++)
						{
							ArrayList arrayList70 = arrayList69[num39] as ArrayList;
							List<float> list12 = new List<float>();
							for (int num40 = 0; num40 < arrayList70.Count; num40++)
							{
								float item11 = (float)arrayList70[num40];
								list12.Add(item11);
							}
							prop3.SizeTransformationList.Add(list12);
						}
					}
					if (hashtable24.ContainsKey("PropSize"))
					{
						ArrayList arrayList71 = hashtable24["PropSize"] as ArrayList;
						for (int num41 = 0; num41 < arrayList71.Count; num41++)
						{
							prop3.InitialSizeList.Add((float)arrayList71[num41]);
						}
					}
					if (hashtable24.ContainsKey("PropRotation"))
					{
						ArrayList arrayList72 = hashtable24["PropRotation"] as ArrayList;
						for (int num42 = 0; num42 < arrayList72.Count; num42++)
						{
							ArrayList arrayList73 = arrayList72[num42] as ArrayList;
							Vector3 item12 = new Vector3((float)((int)((float)arrayList73[0])), (float)((int)((float)arrayList73[1])), (float)((int)((float)arrayList73[2])));
							prop3.InitialRotationList.Add(item12);
						}
					}
					prop3.PropActive = (bool)hashtable24["PropActive"];
					if (hashtable24.ContainsKey("PropVisible"))
					{
						ArrayList arrayList74 = hashtable24["PropVisible"] as ArrayList;
						for (int num43 = 0; num43 < arrayList74.Count; num43++)
						{
							prop3.InitialTimeList.Add((int)((float)arrayList74[num43]));
						}
					}
					if (hashtable24.ContainsKey("PropLifeTime"))
					{
						ArrayList arrayList75 = hashtable24["PropLifeTime"] as ArrayList;
						for (int num44 = 0; num44 < arrayList75.Count; num44++)
						{
							prop3.LifeTimeList.Add((int)((float)arrayList75[num44]));
						}
					}
					if (hashtable24.ContainsKey("PropCycleTime"))
					{
						ArrayList arrayList76 = hashtable24["PropCycleTime"] as ArrayList;
						for (int num45 = 0; num45 < arrayList76.Count; num45++)
						{
							prop3.CycleTimeList.Add((int)((float)arrayList76[num45]));
						}
					}
					if (hashtable24.ContainsKey("PropHitable"))
					{
						ArrayList arrayList77 = hashtable24["PropHitable"] as ArrayList;
						for (int num46 = 0; num46 < arrayList77.Count; num46++)
						{
							prop3.InitialHitableTimeList.Add((int)((float)arrayList77[num46]));
						}
					}
					// PropEffectBuffer, PropShake, PropHitCount and PropActive are required keys.
					// Only the first entry of PropHitCount is used.
					ArrayList arrayList78 = hashtable24["PropEffectBuffer"] as ArrayList;
					foreach (Hashtable hashtable28 in arrayList78)
					{
						Propeffectdef propeffectdef3 = new Propeffectdef();
						propeffectdef3.effectname = (string)hashtable28["EffectName"];
						propeffectdef3.times = (int)((float)hashtable28["Times"]);
						prop3.PropEffectBuffer.Add(propeffectdef3);
					}
					prop3.Shake = (int)((float)hashtable24["PropShake"]);
					ArrayList arrayList79 = hashtable24["PropHitCount"] as ArrayList;
					prop3.HitCount = (int)((float)arrayList79[0]);
					if (hashtable23.ContainsKey("PropPositiveHitingAction"))
					{
						ArrayList arrayList80 = hashtable23["PropPositiveHitingAction"] as ArrayList;
						foreach (Hashtable hashtable29 in arrayList80)
						{
							PropAction propAction = new PropAction();
							if (hashtable29.ContainsKey("SetProp"))
							{
								ArrayList arrayList81 = hashtable29["SetProp"] as ArrayList;
								for (int num47 = 0; num47 < arrayList81.Count; num47++)
								{
									Hashtable ht5 = arrayList81[num47] as Hashtable;
									// "Set" actions default to this prop's own id unless the entry
									// gives a non-zero "ID".
									this.readaction(ht5, ref propAction.ap, prop3.id, "Set");
								}
							}
							if (hashtable29.ContainsKey("SetStaticProp"))
							{
								ArrayList arrayList82 = hashtable29["SetStaticProp"] as ArrayList;
								for (int num48 = 0; num48 < arrayList82.Count; num48++)
								{
									Hashtable ht6 = arrayList82[num48] as Hashtable;
									this.readaction(ht6, ref propAction.ap, prop3.id, "SetStatic");
								}
							}
							if (hashtable29.ContainsKey("Condition"))
							{
								this.readcondition(hashtable29["Condition"] as ArrayList, ref propAction.condition);
							}
							if (hashtable29.ContainsKey("Score"))
							{
								ActionProperty actionProperty = new ActionProperty();
								actionProperty.id = prop3.id;
								actionProperty.property = "Score";
								actionProperty.value = hashtable29["Score"];
								propAction.ap.Add(actionProperty);
							}
							if (hashtable29.ContainsKey("NarratorSound"))
							{
								ActionProperty actionProperty2 = new ActionProperty();
								actionProperty2.id = prop3.id;
								actionProperty2.property = "NarratorSound";
								actionProperty2.value = hashtable29["NarratorSound"];
								propAction.ap.Add(actionProperty2);
							}
							prop3.positiveHitingAction.Add(propAction);
						}
					}
					if (hashtable23.ContainsKey("PropNegtiveHitingAction"))
					{
						ArrayList arrayList83 = hashtable23["PropNegtiveHitingAction"] as ArrayList;
						foreach (Hashtable hashtable30 in arrayList83)
						{
							PropAction propAction2 = new PropAction();
							if (hashtable30.ContainsKey("SetProp"))
							{
								ArrayList arrayList84 = hashtable30["SetProp"] as ArrayList;
								for (int num49 = 0; num49 < arrayList84.Count; num49++)
								{
									Hashtable ht7 = arrayList84[num49] as Hashtable;
									this.readaction(ht7, ref propAction2.ap, prop3.id, "Set");
								}
							}
							if (hashtable30.ContainsKey("SetStaticProp"))
							{
								ArrayList arrayList85 = hashtable30["SetStaticProp"] as ArrayList;
								for (int num50 = 0; num50 < arrayList85.Count; num50++)
								{
									Hashtable ht8 = arrayList85[num50] as Hashtable;
									this.readaction(ht8, ref propAction2.ap, prop3.id, "SetStatic");
								}
							}
							if (hashtable30.ContainsKey("Condition"))
							{
								this.readcondition(hashtable30["Condition"] as ArrayList, ref propAction2.condition);
							}
							if (hashtable30.ContainsKey("Score"))
							{
								ActionProperty actionProperty3 = new ActionProperty();
								actionProperty3.id = prop3.id;
								actionProperty3.property = "Score";
								actionProperty3.value = hashtable30["Score"];
								propAction2.ap.Add(actionProperty3);
							}
							if (hashtable30.ContainsKey("NarratorSound"))
							{
								ActionProperty actionProperty4 = new ActionProperty();
								actionProperty4.id = prop3.id;
								actionProperty4.property = "NarratorSound";
								actionProperty4.value = hashtable30["NarratorSound"];
								propAction2.ap.Add(actionProperty4);
							}
							prop3.negtiveHitingAction.Add(propAction2);
						}
					}
					if (hashtable23.ContainsKey("PropEndingAction"))
					{
						Hashtable hashtable31 = hashtable23["PropEndingAction"] as Hashtable;
						if (hashtable31.ContainsKey("SetProp"))
						{
							ArrayList arrayList86 = hashtable31["SetProp"] as ArrayList;
							for (int num51 = 0; num51 < arrayList86.Count; num51++)
							{
								Hashtable ht9 = arrayList86[num51] as Hashtable;
								this.readaction(ht9, ref prop3.endingAction.ap, prop3.id, "Set");
							}
						}
						if (hashtable31.ContainsKey("SetStaticProp"))
						{
							ArrayList arrayList87 = hashtable31["SetStaticProp"] as ArrayList;
							for (int num52 = 0; num52 < arrayList87.Count; num52++)
							{
								Hashtable ht10 = arrayList87[num52] as Hashtable;
								this.readaction(ht10, ref prop3.endingAction.ap, prop3.id, "SetStatic");
							}
						}
						if (hashtable31.ContainsKey("Condition"))
						{
							this.readcondition(hashtable31["Condition"] as ArrayList, ref prop3.endingAction.condition);
						}
						if (hashtable31.ContainsKey("Score"))
						{
							ActionProperty actionProperty5 = new ActionProperty();
							actionProperty5.id = prop3.id;
							actionProperty5.property = "Score";
							actionProperty5.value = hashtable31["Score"];
							prop3.endingAction.ap.Add(actionProperty5);
						}
						if (hashtable31.ContainsKey("NarratorSound"))
						{
							ActionProperty actionProperty6 = new ActionProperty();
							actionProperty6.id = prop3.id;
							actionProperty6.property = "NarratorSound";
							actionProperty6.value = hashtable31["NarratorSound"];
							prop3.endingAction.ap.Add(actionProperty6);
						}
					}
					// Prop objects are shared across every start of this group, and startgroup
					// overwrites their drawn positions and times in place.
					gameGroup.members.Add(prop3);
				}
				gameLevel.gamegroups.Add(gameGroup);
			}
			this.gamerounds.Add(gameLevel);
		}
		// Game-level music starts first. The first level's own bgm, if any, replaces it when
		// startlevel runs after the 2 second delay.
		this.playbgm(this.bgm);
		this.creategamestaticmembers();
		this.uicontrol.call_level_point();
		base.Invoke("startlevel", 2f);
	}
	/// <summary>
	/// Turns a "Condition" array into Condition objects and appends them. Then and Else only carry
	/// SetStaticProp and the publicproperty keys.
	/// </summary>
	private void readcondition(ArrayList Conditions, ref List<mainctrl.Condition> conditionlist)
	{
		for (int i = 0; i < Conditions.Count; i++)
		{
			Hashtable hashtable = Conditions[i] as Hashtable;
			mainctrl.Condition condition = new mainctrl.Condition ();
			if (hashtable.ContainsKey("GameScore"))
			{
				Hashtable hashtable2 = hashtable["GameScore"] as Hashtable;
				condition.scoreoperation = (string)hashtable2["Operation"];
				condition.scorevalue = (int)((float)hashtable2["Value"]);
			}
			if (hashtable.ContainsKey("GameTime"))
			{
				Hashtable hashtable3 = hashtable["GameTime"] as Hashtable;
				condition.timeoperation = (string)hashtable3["Operation"];
				condition.timevalue = (int)((float)hashtable3["Value"]);
			}
			if (hashtable.ContainsKey("Then"))
			{
				Hashtable hashtable4 = hashtable["Then"] as Hashtable;
				if (hashtable4.ContainsKey("SetStaticProp"))
				{
					ArrayList arrayList = hashtable4["SetStaticProp"] as ArrayList;
					for (int j = 0; j < arrayList.Count; j++)
					{
						Hashtable ht = arrayList[j] as Hashtable;
						this.readaction(ht, ref condition.thenvalue, 0, "SetStatic");
					}
				}
				for (int k = 0; k < this.publicproperty.Length; k++)
				{
					if (hashtable4.ContainsKey(this.publicproperty[k]))
					{
						this.readaction(hashtable4[this.publicproperty[k]], ref condition.thenvalue, this.publicproperty[k]);
					}
				}
			}
			if (hashtable.ContainsKey("Else"))
			{
				Hashtable hashtable5 = hashtable["Else"] as Hashtable;
				if (hashtable5.ContainsKey("SetStaticProp"))
				{
					ArrayList arrayList2 = hashtable5["SetStaticProp"] as ArrayList;
					for (int l = 0; l < arrayList2.Count; l++)
					{
						Hashtable ht2 = arrayList2[l] as Hashtable;
						this.readaction(ht2, ref condition.elsevalue, 0, "SetStatic");
					}
				}
				for (int m = 0; m < this.publicproperty.Length; m++)
				{
					if (hashtable5.ContainsKey(this.publicproperty[m]))
					{
						this.readaction(hashtable5[this.publicproperty[m]], ref condition.elsevalue, this.publicproperty[m]);
					}
				}
			}
			conditionlist.Add(condition);
		}
	}
	/// <summary>
	/// Evaluates each condition on its own and runs its Then or Else actions with no group, so only
	/// score, narration and static-prop actions have effect.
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
					// The time tests compare gameTime minus currTime against the value. Example:
					// with gameTime 60 and currTime 45, "<" 20 passes because 15 is less than 20.
					if (FitnessGaming.instance.gameTime - FitnessGaming.instance.currTime >= condition[i].timevalue)
					{
						flag = false;
					}
				}
				else
				{
					if (condition[i].timeoperation.Equals("="))
					{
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
					this.broadcastaction(-1, current);
				}
			}
			else
			{
				foreach (ActionProperty current2 in condition[i].elsevalue)
				{
					Debug.Log("conditionelse:" + current2.id + current2.property);
					this.broadcastaction(-1, current2);
				}
			}
		}
	}
	/// <summary>
	/// Expands one SetProp/SetStaticProp object into one "Set&lt;key&gt;" action per key other than
	/// ID, and then appends an "&lt;s&gt;Propplayanime" action. All of them target the same id.
	/// Example: {"ID":3,"Visible":true} with s "SetStatic" gives SetVisible(3) followed by
	/// SetStaticPropplayanime(3).
	/// </summary>
	private void readaction(Hashtable ht, ref List<ActionProperty> settings, int id, string s)
	{
		int id2 = id;
		// A zero or missing "ID" keeps the caller's default id.
		if (ht.ContainsKey("ID") && (int)((float)ht["ID"]) != 0)
		{
			id2 = (int)((float)ht["ID"]);
		}
		foreach (string str in ((IEnumerable)ht.Keys))
		{
			if (!str.Equals("ID"))
			{
				ActionProperty actionProperty = new ActionProperty();
				actionProperty.property = "Set" + str;
				actionProperty.id = id2;
				actionProperty.value = ht[str];
				settings.Add(actionProperty);
			}
		}
		ActionProperty actionProperty2 = new ActionProperty();
		actionProperty2.property = s + "Propplayanime";
		actionProperty2.id = id2;
		settings.Add(actionProperty2);
	}
	/// <summary>
	/// Builds one action from a publicproperty key. Score and NarratorSound keep their raw value,
	/// an ArrayList, which broadcastaction picks from at random.
	/// </summary>
	private void readaction(object value, ref List<ActionProperty> settings, string key)
	{
		ActionProperty actionProperty = new ActionProperty();
		actionProperty.property = key;
		if (key.StartsWith("Set"))
		{
			Hashtable hashtable = value as Hashtable;
			if (hashtable.ContainsKey("ID") && (int)((float)hashtable["ID"]) != 0)
			{
				actionProperty.id = (int)((float)hashtable["ID"]);
			}
			else
			{
				actionProperty.id = 0;
			}
			if (hashtable.ContainsKey("Value"))
			{
				actionProperty.value = hashtable["Value"];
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
	/// Applies one action. groupnum -1 skips group members, so SetProp actions only reach props
	/// when a real group index is passed. SetStaticProp actions go to every static child.
	/// </summary>
	public void broadcastaction(int groupnum, ActionProperty ap)
	{
		if (ap.property.Equals("Score"))
		{
			ArrayList arrayList = ap.value as ArrayList;
			if (arrayList.Count > 0)
			{
				// One score is drawn at random from the listed values. Example: [5,10] adds either
				// 5 or 10.
				int score = (int)((float)arrayList[UnityEngine.Random.Range(0, arrayList.Count)]);
				this.changescore(score);
			}
		}
		else
		{
			if (ap.property.Equals("NarratorSound"))
			{
				List<string> list = new List<string>();
				ArrayList arrayList2 = ap.value as ArrayList;
				foreach (string current in arrayList2)
				{
					list.Add(current);
				}
				this.playsound(list);
			}
		}
		for (int i = 0; i < base.transform.childCount; i++)
		{
			// Static props are recognised only by the child names given when they were created.
			// Renaming them breaks action delivery.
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
	/// Returns the named joint transform of the static prop with this id, or null if no such prop
	/// exists.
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
	/// Decides whether a hit on bonus member `count` counts as positive. A Disorderly group accepts
	/// any order.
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
				// Orderly check. currhitcount goes down by one on each hit, so the hits must
				// follow count order. Example with 3 bonus members: hit count 0 when currhitcount
				// is 3 (3+0=3), then count 1 at 2, then count 2 at 1. Any other order fails, and
				// so does any later hit once isbonus has become false.
				if (gameGroup.currhitcount + count == gameGroup.GroupBonusMemberCount && gameGroup.isbonus)
				{
					result = true;
				}
			}
			else
			{
				if (gameGroup.grouptype == GameGroup.GroupType.SimultaneouslyGroup)
				{
					// Slots stay at 0 until hit, so the 2 second spread test below only passes
					// once every bonus member has been hit within 2 seconds of the others. This
					// method still returns false for this group type; its positive actions run
					// through doSimultaneouslyGroupPositiveHitingAction instead.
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
	/// Called after each member hit. A single failed hit sets isbonus to false, and that choice
	/// carries over to the group's end.
	/// </summary>
	public void memberhitevent(int groupnum, int count, bool isbonus)
	{
		mainctrl.GameGroup gameGroup = this.gamerounds[this.currentlevel].gamegroups[groupnum];
		gameGroup.isbonus = isbonus;
		gameGroup.currhitcount--;
	}
	/// <summary>
	/// A non-bonus ending ends the group negatively at once. Bonus endings end it only when the
	/// last one arrives. isending stops a second group-end event.
	/// </summary>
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
				// This assumes every child has a PropControl.
				base.transform.GetChild(j).GetComponent<PropControl>().destroy();
			}
		}
		else
		{
			if (!this.gamerounds[this.currentlevel].gamegroups[groupnum].isending)
			{
				if (!isbonus)
				{
					this.gamerounds[this.currentlevel].gamegroups[groupnum].isending = true;
					this.groupendevent(groupnum, this.gamerounds[this.currentlevel].gamegroups[groupnum].GroupNegtiveAction);
				}
				else
				{
					mainctrl.GameGroup gameGroup = this.gamerounds[this.currentlevel].gamegroups[groupnum];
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
	/// Score changes of zero do not touch the UI. Negative changes are first clamped by checkminus
	/// so the score never falls below the current level's start.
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
	/// Plays one clip picked at random. An empty list leaves the current music playing, but a name
	/// that fails to load stops it.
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
	/// An empty name returns null without asking the bundle.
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
	/// Runs a group's ending. If Active is false, the group's spawned children are destroyed first.
	/// Then the ending actions and conditions run. After that, either the level advances or the
	/// groups from one randomly chosen ResetGroup list are scheduled.
	/// </summary>
	private void groupendevent(int groupnum, Actionbase action)
	{
		if (!action.Active)
		{
			for (int i = 0; i < base.transform.childCount; i++)
			{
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
				action.ResetGroupID = action.ResetGroupIDs[UnityEngine.Random.Range(0, action.ResetGroupIDs.Count)];
				for (int l = 0; l < action.ResetGroupID.Count; l++)
				{
					mainctrl.waitinggroup waitinggroup = new mainctrl.waitinggroup ();
					// findgroup returns index 0 for an unknown id, so a bad id schedules the first
					// group.
					waitinggroup.groupno = this.findgroup(action.ResetGroupID[l]);
					// Each reset group draws a new delay from its own GroupVisible list. The list
					// must be non-empty, or the index is out of range.
					int index = UnityEngine.Random.Range(0, this.gamerounds[this.currentlevel].gamegroups[waitinggroup.groupno].GroupInitialTimeList.Count);
					waitinggroup.inittime = this.gamerounds[this.currentlevel].gamegroups[waitinggroup.groupno].GroupInitialTimeList[index];
					waitinggroup.time = 0f;
					this.waitinggroups.Add(waitinggroup);
				}
			}
		}
	}
	/// <summary>
	/// Sets up the current level: frees every shake area, rebuilds the level static props, and
	/// schedules each active group with a random delay. Level actions and conditions run last,
	/// after the level's own music has started.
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
		// Also cleared in checkleverup. Clearing it again here drops anything scheduled in the
		// delay before this level starts.
		this.waitinggroups.Clear();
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
		foreach (ActionProperty current in this.gamerounds[this.currentlevel].LevelStartAction)
		{
			this.broadcastaction(-1, current);
		}
		this.checkcondition(this.gamerounds[this.currentlevel].condition);
	}
	/// <summary>
	/// Maps a GroupID from the file to an index in the current level. It returns 0 if no group has
	/// that id.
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
	/// Destroys this group's previous instances and spawns a new one. It draws positions, hitable
	/// time and lifetime per member, then runs the group start actions and conditions.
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
		// Both counters start from the number of bonus members. They are consumed by
		// memberhitevent and memberendevent.
		group.currhitcount = group.GroupBonusMemberCount;
		group.currendcount = group.GroupBonusMemberCount;
		int groupTotelMemberCount = group.GroupTotelMemberCount;
		if (group.grouptype == GameGroup.GroupType.SimultaneouslyGroup)
		{
			group.shakingmembers = new float[group.GroupBonusMemberCount];
		}
		if (group.israndompostionx)
		{
			// This is the float Random.Range, so both bounds are inclusive.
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
			// Each member takes the lowest free shake area. All areas are freed again when a level
			// starts.
			prop.shakeareacount = this.getfreeshakearea();
			// InitialHitableTimeList and LifeTimeList must each have at least one entry, or the
			// index is out of range.
			prop.InitialHitableTime = prop.InitialHitableTimeList[UnityEngine.Random.Range(0, prop.InitialHitableTimeList.Count)];
			prop.LifeTime = prop.LifeTimeList[UnityEngine.Random.Range(0, prop.LifeTimeList.Count)];
			if (prop.initialtypex == Prop.Initialtype.Set)
			{
				prop.initialposition.x = prop.initialpositionxList[UnityEngine.Random.Range(0, prop.initialpositionxList.Count)];
			}
			else
			{
				if (prop.initialtypex == Prop.Initialtype.Random)
				{
					// Random and Shift positions are relative to the group's drawn position; Set
					// positions are absolute.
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
			// Maps screen coordinates to world coordinates. x from 0 to 640 maps to -6.6 to 6.6,
			// and y is divided by 48 and subtracted from 25. Example: (320, 240) becomes (0, 20,
			// 3).
			prop.InitialPosition = new Vector3(-6.60f + prop.initialposition.x * 13.20f / 640.0f, 25.0f - prop.initialposition.y / 48.0f, 3f);
			GameObject gameObject = this.getprefab(prop.ResourceName);
			// The group index is stored as the object name. This keeps members apart from static
			// props, which broadcastaction and getjoint find by name.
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
	/// Spawns the game-wide static props once. Unlike group props, their Random positions are
	/// absolute and they have no Shift option.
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
	/// Spawns the current level's static props. startlevel calls this for each level, including the
	/// first.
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
	private GameObject getprefab(string s)
	{
		GameObject result = UnityEngine.Object.Instantiate (this.ab.LoadAsset (s)) as GameObject;

		return result;
	}
	/// <summary>
	/// Progress through the current level as a value from 0 to 1, measured from the previous
	/// level's threshold. Example: previous threshold 100, current threshold 300, score 200 gives
	/// (200-100)/(300-100) = 0.5.
	/// </summary>
	private float currlevelscorepercent()
	{
		float num = 0f;
		if (this.currentlevel == 0)
		{
			num = (float)this.totalscore * 1f / (float)this.gamerounds[this.currentlevel].LevelOverScore;
		}
		else
		{
			num = ((float)this.totalscore - (float)this.gamerounds[this.currentlevel - 1].LevelOverScore) * 1f / ((float)this.gamerounds[this.currentlevel].LevelOverScore - (float)this.gamerounds[this.currentlevel - 1].LevelOverScore);
		}
		if (num <= 0f)
		{
			num = 0f;
		}
		if (num >= 1f)
		{
			num = 1f;
		}
		return num;
	}
	/// <summary>
	/// Keeps the score from falling below the threshold already reached. Level 0 is floored at 0;
	/// later levels are floored at the previous LevelOverScore.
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
	/// Calling this has side effects when the threshold is reached. It clears the waiting groups
	/// and advances currentlevel, then either shows the result after the last level or starts the
	/// next level after 0.1 s. It returns true in both cases.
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
	/// Returns the lowest free area index and grows the camera's shakeAreas list so the index is
	/// valid. When all 10 areas are in use it returns 0 without marking anything.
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
	private bool checkSimultaneously(int groupnum)
	{
		mainctrl.GameGroup gameGroup = this.gamerounds[this.currentlevel].gamegroups[groupnum];
		// True when the earliest and latest member hit times are less than 2 seconds apart.
		return Mathf.Abs(Mathf.Max(gameGroup.shakingmembers) - Mathf.Min(gameGroup.shakingmembers)) < 2f;
	}
	public void setshakeareafree(int i)
	{
		this.freeshakearea[i] = true;
	}
	private void OnDestroy()
	{
		// false keeps objects already loaded from the bundle alive while the bundle itself is
		// released.
		this.ab.Unload(false);
	}
}
