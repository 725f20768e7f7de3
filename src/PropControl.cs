/*
 * Drives one spawned prop on a millisecond clock. Create resolves random picks from the Prop
 * lists. Update waits until the clock passes InitialTime, then calls init to place the object and
 * start the effect buffer. After that, each frame checks lifetime, visibility and the hit
 * cooldown, tests the webcam shake area for a hit, and interpolates position, rotation and size.
 * Hits and the ending run PropAction lists whose entries change this prop or are broadcast through
 * mainctrl. The buffer drains one effect at a time, with the PropEffect calling checkanime back
 * after each one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PropControl : MonoBehaviour
{
	/// <summary>
	/// False while hidden; Update counts visiblecd down and sets this back to true.
	/// </summary>
	private bool isvisible = true;
	private bool isactive = true;
	private GameObject mainctrl;
	private float time;
	/// <summary>
	/// Milliseconds left before hits are tested again, set by SetPropHitable.
	/// </summary>
	private float hitcd;
	private float visiblecd;
	/// <summary>
	/// inited turns true once time passes InitialTime; created is set by Create and cleared when
	/// the lifetime expires.
	/// </summary>
	private bool inited = false;
	private bool created = false;
	/// <summary>
	/// True once mainctrl accepts a bonus hit; reported in end events and it stops the nocd reset
	/// of currhitcount.
	/// </summary>
	private bool isbonus = false;
	private Vector3 scale;
	/// <summary>
	/// Set by SetPropAddForce; while true, Update tracks the moving object and ends it below local
	/// y 15.
	/// </summary>
	private bool checkpos = false;
	public Prop prop;
	/// <summary>
	/// Per-instance copy of the effects still to play, so removing entries leaves
	/// prop.PropEffectBuffer intact.
	/// </summary>
	List<Propeffectdef> PropEffectBuffer = new List<Propeffectdef> ();
	/// <summary>
	/// Per-instance position keyframes in the shake-area pixel space that move maps to world units.
	/// </summary>
	private List<Vector2> PositionTransformation = new List<Vector2> ();

	void Start ()
	{
	}
	void Update ()
	{

		if (created && isactive) {
			// The clock only advances while the prop is created and active.
			time += Time.deltaTime * 1000;
			if (inited) {

				// Static props only move; they skip lifetime expiry and hit tests.
				if (prop.isstatic) {
					move ();
				} else if (time > prop.LifeTime && prop.currhitcount < prop.HitCount) {
					// Clearing created stops all later Update work, so the ending action runs
					// once.
					created = false;
					isbonus = false;
					doAction (prop.endingAction);
				} else { 
					// Only one of hidden countdown, hit cooldown or hit test is handled per frame,
					// and motion continues in every case.
					if (!isvisible) {
						visiblecd -= Time.deltaTime * 1000;
						if (visiblecd < 0) {	
							isvisible = true;
							// On reappearing the prop returns to its initial position, which move
							// overwrites when there are two or more position keys.
							this.transform.localPosition = prop.InitialPosition;
						}
					} else if (hitcd > 0) {
						hitcd -= Time.deltaTime * 1000;
					} else if (prop.currhitcount < prop.HitCount
					           && time > prop.InitialHitableTime
					           && (TortaLinManager.instance.webCamera.shakeAreas [prop.shakeareacount].shake > prop.Shake)) {
						// A hit needs hits remaining, time past InitialHitableTime, and the shake
						// value of this prop's shake area above prop.Shake.
						HitEvent ();
					}
					move ();
				} 
			} else if (time > prop.InitialTime) {
				inited = true;
				isvisible = true;
				// Runs once, on the first frame the clock passes InitialTime.
				init ();
			}

			if (checkpos) {
				freshshakearea ();
				// Ending after a fall reports no bonus, frees the shake area and destroys the
				// object; the object name must parse as an int.
				if (this.transform.localPosition.y < 15) {
					checkpos = false;
					print ("fallend");
					mainctrl.GetComponent<mainctrl> ().memberendevent (int.Parse (this.name), prop.count, false);
					mainctrl.GetComponent<mainctrl> ().setshakeareafree (prop.shakeareacount);
					Destroy (this.gameObject);
				}
			}
		}

	}

	/// <summary>
	/// Must run before Update does any work, since created starts false. Parks the object at
	/// (99,99,0) until init places it and keeps the base scale that later size changes multiply.
	/// Each non-empty candidate list is resolved to one random entry, and the picks are written
	/// into the passed Prop itself.
	/// </summary>
	public void Create (Prop p, GameObject g)
	{
		prop = p;
		this.mainctrl = g;
		this.transform.position = new Vector3 (99, 99, 0);
		scale = this.transform.localScale;
		time = 0;

		hitcd = 0;
		visiblecd = 0;
		prop.currhitcount = 0;
		if (prop.InitialTimeList.Count > 0) {
			// The int overload of Random.Range excludes its maximum, so the index always stays
			// inside the list.
			prop.InitialTime = prop.InitialTimeList [UnityEngine.Random.Range (0, prop.InitialTimeList.Count)];
		}
		if (prop.InitialSizeList.Count > 0) {
			prop.InitialSize = prop.InitialSizeList [UnityEngine.Random.Range (0, prop.InitialSizeList.Count)];
			this.transform.localScale = scale * prop.InitialSize;
		}
		if (prop.InitialRotationList.Count > 0) {
			prop.InitialRotation = prop.InitialRotationList [UnityEngine.Random.Range (0, prop.InitialRotationList.Count)];
			this.transform.localEulerAngles = prop.InitialRotation;
		}
		if (prop.CycleTimeList.Count > 0) {
			prop.CycleTime = prop.CycleTimeList [UnityEngine.Random.Range (0, prop.CycleTimeList.Count)];
		}else{
			// With no CycleTimeList, one motion cycle lasts the whole LifeTime.
			prop.CycleTime =  prop.LifeTime;
		}
		if (prop.RotationTransformationList.Count > 0) {
			prop.RotationTransformation = prop.RotationTransformationList [UnityEngine.Random.Range (0, prop.RotationTransformationList.Count)];
		}
		if (prop.PositionTransformationList.Count > 0) {
			prop.PositionTransformation = prop.PositionTransformationList [UnityEngine.Random.Range (0, prop.PositionTransformationList.Count)];
		}
		if (prop.SizeTransformationList.Count > 0) {
			prop.SizeTransformation = prop.SizeTransformationList [UnityEngine.Random.Range (0, prop.SizeTransformationList.Count)];
		}
		// With PropActive false, Update skips this prop entirely.
		isactive = prop.PropActive;
		created = true;
	}

	public void init ()
	{
		// A Jointid above 0 parents the prop to a joint from mainctrl. Its world position is then
		// mapped into shake-area pixels: x from -6.6 to 6.6 becomes 0 to 640, and y counts 48 per
		// unit down from 5, so world (0,0) gives (320,240).
		if (prop.Jointid > 0) {
			this.transform.parent = mainctrl.GetComponent<mainctrl> ().getjoint (prop.Jointid,prop.Jointname);
			this.transform.localPosition = Vector3.zero;
			if (!prop.isstatic) {
				int x = Mathf.FloorToInt ((this.transform.position.x + 6.6f) * 640 / 13.2f);
				int y = Mathf.FloorToInt ((5f - this.transform.position.y) * 48f);
				// The shake area is a 20 by 20 square centred on the prop.
				TortaLinManager.instance.webCamera.shakeAreas [prop.shakeareacount].position = new Rect (x - 10, y - 10, 20, 20);
			}
		} else {
			this.transform.localPosition = prop.InitialPosition;
			if (!prop.isstatic) {
				// Without a joint, prop.initialposition is used directly as shake-area
				// coordinates.
				TortaLinManager.instance.webCamera.shakeAreas [prop.shakeareacount].position = new Rect (prop.initialposition.x - 10, prop.initialposition.y - 10, 20, 20);
			}
		}

		// Fresh copies on every init, so this instance can consume or replace them without
		// touching prop.
		PropEffectBuffer.Clear ();
		prop.PropEffectBuffer.ForEach (delegate(Propeffectdef i) {
			PropEffectBuffer.Add (i);
		});

		PositionTransformation.Clear ();
		prop.PositionTransformation.ForEach (delegate(Vector2 i) {
			PositionTransformation.Add (i);
		});

		// Starts the first buffered effect; an empty buffer goes straight to checkanime.
		playanime ();
	
	}

	/// <summary>
	/// Piecewise-linear interpolation over keys spread evenly between InitialTime and CycleTime,
	/// repeating each span. Example: 3 keys, InitialTime 0, CycleTime 1000 gives dpos 500. At time
	/// 1250, i is 2 and t is 250, then i mod 2 is 0, so the prop sits halfway from key 0 to key 1.
	/// </summary>
	public void move ()
	{
		if (PositionTransformation.Count > 1) {
			float dpos = (prop.CycleTime - prop.InitialTime) * 1f / (PositionTransformation.Count - 1);
			int i = Mathf.FloorToInt ((time - prop.InitialTime) * (PositionTransformation.Count - 1) / (prop.CycleTime - prop.InitialTime));
			float t = time - dpos * i - prop.InitialTime;
			i = i % (PositionTransformation.Count - 1);
			// Keys are offset by groupinitialposition and floored to whole pixels.
			int x = Mathf.FloorToInt (PositionTransformation [i].x + prop.groupinitialposition.x + (PositionTransformation [i + 1].x - PositionTransformation [i].x) * t / dpos);
			int y = Mathf.FloorToInt (PositionTransformation [i].y + prop.groupinitialposition.y + (PositionTransformation [i + 1].y - PositionTransformation [i].y) * t / dpos);
		
			// Maps pixel x 0 to 640 onto -6.6 to 6.6 and y at 48 per unit down from 25, with z
			// fixed at 3.
			this.transform.localPosition = new Vector3 (-6.6f + x * 13.2f / 640f, 25f - y / 48f, 3);

			if (!prop.isstatic) {
				TortaLinManager.instance.webCamera.shakeAreas [prop.shakeareacount].position = new Rect (x - 10, y - 10, 20, 20);
			}
		}
		// Rotation uses the same timing, with each angle floored to whole degrees.
		if (prop.RotationTransformation.Count > 1) {
			float drot = (prop.CycleTime - prop.InitialTime) * 1f / (prop.RotationTransformation.Count - 1);
			int i = Mathf.FloorToInt ((time - prop.InitialTime) * (prop.RotationTransformation.Count - 1) / (prop.CycleTime - prop.InitialTime));
			float t = time - drot * i - prop.InitialTime;
			i = i % (prop.RotationTransformation.Count - 1);
			int x = Mathf.FloorToInt (prop.RotationTransformation [i].x + (prop.RotationTransformation [i + 1].x - prop.RotationTransformation [i].x) * t / drot);
			int y = Mathf.FloorToInt (prop.RotationTransformation [i].y + (prop.RotationTransformation [i + 1].y - prop.RotationTransformation [i].y) * t / drot);
			int z = Mathf.FloorToInt (prop.RotationTransformation [i].z + (prop.RotationTransformation [i + 1].z - prop.RotationTransformation [i].z) * t / drot);
			this.transform.localEulerAngles = new Vector3 (x, y, z);
		}
		// Size is not floored; it multiplies the base scale recorded in Create.
		if (prop.SizeTransformation.Count > 1) {
			float dsize = (prop.CycleTime - prop.InitialTime) * 1f / (prop.SizeTransformation.Count - 1);
			int i = Mathf.FloorToInt ((time - prop.InitialTime) * (prop.SizeTransformation.Count - 1) / (prop.CycleTime - prop.InitialTime));
			float t = time - dsize * i - prop.InitialTime;
			i = i % (prop.SizeTransformation.Count - 1);
			float size = prop.SizeTransformation [i] + (prop.SizeTransformation [i + 1] - prop.SizeTransformation [i]) * t / dsize;
			this.transform.localScale = scale * size;
		}
	}

	/// <summary>
	/// Maps the local position back to shake-area pixels so hit tests follow a falling object;
	/// local (0,20) gives (320,240).
	/// </summary>
	public void freshshakearea ()
	{
		int x = Mathf.FloorToInt ((this.transform.localPosition.x + 6.6f) * 640 / 13.2f);
		int y = Mathf.FloorToInt ((25f - this.transform.localPosition.y) * 48f);
		TortaLinManager.instance.webCamera.shakeAreas [prop.shakeareacount].position = new Rect (x - 10, y - 10, 20, 20);
	}

	/// <summary>
	/// Callback from PropEffect after an effect ends. While active, a pending visiblecd parks the
	/// object off-screen and marks it hidden; otherwise the next buffered effect plays. When
	/// inactive, it reports the end with isbonus to mainctrl, frees the shake area and destroys the
	/// object.
	/// </summary>
	public void checkanime ()
	{
		if (isactive) {
			if (visiblecd > 0) {
				this.transform.localPosition = new Vector3 (99, 99, 0);
				isvisible = false;
			} else {
				if (PropEffectBuffer.Count > 0) {
					playanime ();
				}
			}
		} else {
			mainctrl.GetComponent<mainctrl> ().memberendevent (int.Parse (this.name), prop.count, isbonus);
			mainctrl.GetComponent<mainctrl> ().setshakeareafree (prop.shakeareacount);
			Destroy (this.gameObject);
		}
	}

	/// <summary>
	/// Plays and dequeues the first effect. When the buffer is empty, checkanime comes back here
	/// only if the buffer is non-empty, so there is no loop.
	/// </summary>
	void playanime ()
	{
		if (PropEffectBuffer.Count > 0) {
			this.GetComponent<PropEffect> ().playanime (PropEffectBuffer [0]);
			PropEffectBuffer.RemoveAt (0);
		} else {
			checkanime ();
		}
	}

	/// <summary>
	/// 删除o=i的道具，由mainctrl事件接口调用。
	/// </summary>
	public void destroy (int i)
	{
		// Matches by object name, which holds the numeric id as text.
		if (this.name.Equals (i.ToString ())) {
			destroy ();
		}
	}

	public void destroy ()
	{
		// The object named gamestaticprop is kept by this path.
		if (!this.name.Equals ("gamestaticprop")) {
			mainctrl.GetComponent<mainctrl> ().setshakeareafree (prop.shakeareacount);
			Destroy (this.gameObject);
		}
	}

	/// <summary>
	/// 道具被击中后，触发命中相应的事件
	/// </summary>
	void HitEvent ()
	{
		// When prop.role is true, mainctrl decides whether the hit is a bonus. A bonus runs the
		// positive action at the current hit index; otherwise the negative one runs if any exist.
		// When role is false, the negative action always runs.
		if (prop.role) {
			if (mainctrl.GetComponent<mainctrl> ().bonushitevent (int.Parse (this.name), prop.count)) {
				isbonus = true;
				doAction (prop.positiveHitingAction [prop.currhitcount]);
			} else if (prop.negtiveHitingAction.Count > 0) {
				doAction (prop.negtiveHitingAction [prop.currhitcount]);
			}
		} else {
			doAction (prop.negtiveHitingAction [prop.currhitcount]);
		}

		prop.currhitcount++;
		// Reads as (nocd and not isbonus) or HitCount 999999; either case resets the count to 0.
		if (prop.nocd && !isbonus || prop.HitCount == 999999) {
			prop.currhitcount = 0;
		}
	}

	public void doSimultaneouslyGroupPositiveHitingAction ()
	{
		// Runs the positive action without asking mainctrl, then sets currhitcount to HitCount so
		// no further hits are tested.
		if (prop.role) {
			isbonus = true;
			doAction (prop.positiveHitingAction [prop.currhitcount]);
			prop.currhitcount = prop.HitCount;
		} 
	}

	/// <summary>
	/// 根据道具的id与命中次数触发对应Action
	/// </summary>
	void doAction (PropAction pa)
	{
		// An entry with id 0 targets this prop: prop.id is written into the ActionProperty itself
		// and applied here. Any other entry is broadcast through mainctrl, and the action's
		// condition is checked afterwards.
		foreach (ActionProperty a in pa.ap) {
			if (a.id == 0) {
				a.id = prop.id;
				doAction (a);
			} else {
				mainctrl.GetComponent<mainctrl> ().broadcastaction (int.Parse (this.name), a);
			}
		}
		mainctrl.GetComponent<mainctrl> ().checkcondition (pa.condition);
	}

	public void doAction (ActionProperty ap)
	{
		print ("here:" + prop.id + ":" + ap.id + ap.property);
		// Ignored unless the id matches. Values arrive as ArrayList or Hashtable holding floats,
		// so ints are cast through float, and most lists supply one random pick.
		if (ap.id != prop.id) {
			return;
		}
			if (ap.property.Equals ("SetPropActive")) {
				// Only false deactivates. mainctrl hears of the hit at once, and checkanime
				// destroys the object when the current effect finishes.
				if (!(bool)ap.value) {
					isactive = false;
					mainctrl.GetComponent<mainctrl> ().memberhitevent (int.Parse (this.name), prop.count, isbonus);
				}
			} else if (ap.property.Equals ("SetPropVisible")) {
				ArrayList value = (ArrayList)ap.value;
				// Hidden duration in milliseconds; hiding starts when checkanime next runs.
				visiblecd = (float)value [UnityEngine.Random.Range (0, value.Count)];
			} else if (ap.property.Equals ("SetPropPosition")) {
			} else if (ap.property.Equals ("SetPropSize")) {
				ArrayList value = (ArrayList)ap.value;
				float v = UnityEngine.Random.Range (0, value.Count);
				float size = (float)value [(int)v];
				this.transform.localScale = size * scale;
			} else if (ap.property.Equals ("SetPropLifeTime")) {
				ArrayList value = (ArrayList)ap.value;
				prop.LifeTime = (int)(float)value [UnityEngine.Random.Range (0, value.Count)];
			} else if (ap.property.Equals ("SetPropCycleTime")) {
				ArrayList value = (ArrayList)ap.value;
				prop.CycleTime = (int)(float)value [UnityEngine.Random.Range (0, value.Count)];
			} else if (ap.property.Equals ("SetPropHitable")) {
				ArrayList value = (ArrayList)ap.value;
				hitcd = (float)value [UnityEngine.Random.Range (0, value.Count)];
			} else if (ap.property.Equals ("SetPropAddForce")) {
				// Picks one velocity triple, truncates it to whole numbers, adds a Rigidbody if
				// there is none, and sets checkpos so Update watches the fall.
				ArrayList value = (ArrayList)ap.value;
				int k = UnityEngine.Random.Range (0, value.Count);
				ArrayList v = (ArrayList)value [k];
				Vector3 add = new Vector3 ((int)(float)v [0], (int)(float)v [1], (int)(float)v [2]);
				if (this.GetComponent<Rigidbody> () == null) {
					this.gameObject.AddComponent<Rigidbody> ();
				}
				this.GetComponent<Rigidbody> ().velocity = add;
				checkpos = true;
			} else if (ap.property.Equals ("SetPropEffectBuffer")) {
				// Replaces the remaining queue without starting it; SetPropplayanime starts it.
				PropEffectBuffer.Clear ();
				ArrayList effectname = (ArrayList)ap.value;
				foreach (Hashtable i in effectname) {
					Propeffectdef pd = new Propeffectdef ();
					pd.effectname = (string)i ["EffectName"];
					pd.times = (int)(float)i ["Times"];
					PropEffectBuffer.Add (pd);
				}
			} else if (ap.property.Equals ("SetPropPositionTransformation")) {
				// Positions stay per instance, while the rotation and size branches below replace
				// the lists on prop.
				PositionTransformation.Clear ();
				ArrayList ar = ap.value as ArrayList;
				int k = UnityEngine.Random.Range (0, ar.Count);
				ArrayList PT = ar [k] as ArrayList;
				for (int i = 0; i < PT.Count; i++) {
					ArrayList ap2 = PT [i] as ArrayList;
					Vector2 v = new Vector2 ((int)(float)ap2 [0], (int)(float)ap2 [1]);
					PositionTransformation.Add (v);
				}
			} else if (ap.property.Equals ("SetPropRotationTransformation")) {
				prop.RotationTransformation = new List<Vector3> ();
				ArrayList ar = ap.value as ArrayList;
				int k = UnityEngine.Random.Range (0, ar.Count);
				ArrayList RT = ar [k] as ArrayList;
				for (int i = 0; i < RT.Count; i++) {
					ArrayList ap2 = RT [i] as ArrayList;
					Vector3 v = new Vector3 ((int)(float)ap2 [0], (int)(float)ap2 [1], (int)(float)ap2 [2]);
					prop.RotationTransformation.Add (v);
				}
			} else if (ap.property.Equals ("SetPropSizeTransformation")) {
				prop.SizeTransformation = new List<float> ();
				ArrayList ar = ap.value as ArrayList;
				int k = UnityEngine.Random.Range (0, ar.Count);
				ArrayList ST = ar [k] as ArrayList;
				for (int i = 0; i < ST.Count; i++) {
					float v = (float)(ST [i]);
					prop.SizeTransformation.Add (v);
				}
			} else if (ap.property.Equals ("SetStaticPropActive")) {
				// The static variants match the branches above, except this one does not notify
				// mainctrl.
				if (!(bool)ap.value) {
					isactive = false;
				}
			} else if (ap.property.Equals ("SetStaticPropVisible")) {
				ArrayList value = (ArrayList)ap.value;
				visiblecd = (float)value [UnityEngine.Random.Range (0, value.Count)];
			} else if (ap.property.Equals ("SetStaticPropPosition")) {
			} else if (ap.property.Equals ("SetStaticPropSize")) {
				ArrayList value = (ArrayList)ap.value;
				float v = UnityEngine.Random.Range (0, value.Count);
				float size = (float)value [(int)v];
				this.transform.localScale = size * scale;
			} else if (ap.property.Equals ("SetStaticPropCycleTime")) {
				ArrayList value = (ArrayList)ap.value;
				prop.CycleTime = (int)(float)value [UnityEngine.Random.Range (0, value.Count)];
			} else if (ap.property.Equals ("SetStaticPropEffectBuffer")) {
				PropEffectBuffer.Clear ();
				ArrayList effectname = (ArrayList)ap.value;
				foreach (Hashtable i in effectname) {
					Propeffectdef pd = new Propeffectdef ();
					pd.effectname = (string)i ["EffectName"];
					pd.times = (int)(float)i ["Times"];
					PropEffectBuffer.Add (pd);
				}
			} else if (ap.property.Equals ("SetStaticPropPositionTransformation")) {
				PositionTransformation.Clear ();
				ArrayList ar = ap.value as ArrayList;
				int k = UnityEngine.Random.Range (0, ar.Count);
				ArrayList PT = ar [k] as ArrayList;
				for (int i = 0; i < PT.Count; i++) {
					ArrayList ap2 = PT [i] as ArrayList;
					Vector2 v = new Vector2 ((int)(float)ap2 [0], (int)(float)ap2 [1]);
					PositionTransformation.Add (v);
				}
			} else if (ap.property.Equals ("SetStaticPropRotationTransformation")) {
				prop.RotationTransformation = new List<Vector3> ();
				ArrayList ar = ap.value as ArrayList;
				int k = UnityEngine.Random.Range (0, ar.Count);
				ArrayList RT = ar [k] as ArrayList;
				for (int i = 0; i < RT.Count; i++) {
					ArrayList ap2 = RT [i] as ArrayList;
					Vector3 v = new Vector3 ((int)(float)ap2 [0], (int)(float)ap2 [1], (int)(float)ap2 [2]);
					prop.RotationTransformation.Add (v);
				}
			} else if (ap.property.Equals ("SetStaticPropSizeTransformation")) {
				prop.SizeTransformation = new List<float> ();
				ArrayList ar = ap.value as ArrayList;
				int k = UnityEngine.Random.Range (0, ar.Count);
				ArrayList ST = ar [k] as ArrayList;
				for (int i = 0; i < ST.Count; i++) {
					float v = (float)(ST [i]);
					prop.SizeTransformation.Add (v);
				}
			} else if (ap.property.Equals ("SetPropplayanime")||ap.property.Equals ("SetStaticPropplayanime")) {
				// Plays the next buffered effect, or falls through to checkanime when the buffer
				// is empty.
				playanime ();
			} 
	}

	void OnDestroy ()
	{
	}
}
