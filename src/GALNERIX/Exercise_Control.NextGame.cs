using System.Collections;
using UnityEngine;

namespace GALNERIX
{
	public partial class Exercise_Control : MonoBehaviour
	{
		/// <summary>
		/// Started by name from kaishidingwei.GoNextGame, the "GoNextGame" message the report state
		/// leaves for the committed result: the next game waiting in GameQueue is taken off and
		/// loaded; with none left the player goes back to the lobby.
		/// </summary>
		IEnumerator Change_To_Next_Game()
		{
			// The message comes from inside the result step; the load waits one frame so that step
			// finishes first.
			yield return null;
			GameQueue.GameSetting next = GameQueue.GetGame();
			if (next == null) {
				Loading.LoadLevel("Main");
				yield break;
			}
			GameQueue.PopGame();
			Loading.mGametime = next.time;
			Loading.LoadLevel(next.name);
		}
	}
}
