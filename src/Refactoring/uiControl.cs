/*
 * Acts as a facade that games call to drive the fitness UI. It forwards timing, score, fill and
 * colour requests to FitnessGameLogical, loading and end-of-game calls to FitnessGaming, and pause
 * queries to FitnessPause. Its object hides itself in Awake and becomes visible only through
 * ChangeUIState, which also advances the logic FSM with "Next". MyUI_init must be called before
 * play, because it sets the add mode and the game time before InitGame.
 */
using UnityEngine;

namespace Refactoring
{
	public class uiControl : MonoBehaviour
	{
		
		public static uiControl instance;	
		// Modes handed to MyUI_init, SetGameTime and ChangeUIState by the games and the loader.
		public enum UIState { adjustleft };
		public enum ScoreType { score };
		public enum LevelType { unable };
		public enum LevelMode { normal };
		public enum TimingType { countdown };
		public enum AddMode { smooth };
		public int gameLevel = 1;//玩家游戏难度
		
		/// <summary>
		/// The instance is assigned in the constructor, so callers can reach it even while its
		/// object is inactive.
		/// </summary>
		uiControl(){
			instance = this;
		}
		
		/// <summary>
		/// Hiding the object here keeps the UI invisible until ChangeUIState is called.
		/// </summary>
		void Awake(){
			gameObject.SetActive(false);
		}
	
		public void MyUI_init(
			                  float limitTime,
			                  ScoreType scoreType,
			                  LevelType levelType,
							  LevelMode levelMode,
							  TimingType timingType,
			                  AddMode addMode,
			                  int[] scoreLevel)
		{
			// The add mode and the time limit are set before InitGame, so InitGame sees the values
			// for this game.
			FitnessGameLogical.instance.addMode = addMode;
			FitnessGameLogical.instance.SetGameTime(limitTime, timingType);
			
			FitnessGameLogical.instance.InitGame();
		}

		public void ChangeUIState(UIState state){
			gameObject.SetActive(true);
			FitnessGameLogical.instance.SendFSMEvent("Next");
		}
		//计时
		public void timingStart(){
			FitnessGameLogical.instance.TimeStart();
		}
		public void timingPause(){
		}
		
		public void timingContinue(){
		}
		
		//释放关数增加消息
		public void call_level_point(){
			FitnessGameLogical.instance.ShowLevelUp();
		}
		
		/// <summary>
		/// This forwards both the target amount and the speed, unlike the single-argument
		/// changeFillAmount.
		/// </summary>
		public void changeFillAmountWithSpeed(float amount, float speed) {
			FitnessGameLogical.instance.changeFillAmount(amount, speed);
		}

		public void changeFillAmount(float ff){
			FitnessGameLogical.instance.changeFillAmount(ff);
		}

		public void ClearFillAmount() {
			FitnessGameLogical.instance.ClearFillAmount();
		}

		public void changeColor(){
			FitnessGameLogical.instance.changeColor();
		}

		public void changeColorAndScore(int score){
			FitnessGameLogical.instance.changeColorAndScore(score);
		}

		/// <summary>
		/// The three times have the same meaning as ProgressBarUI.SetTweenTime: to red, hold, back
		/// to blue.
		/// </summary>
		public void changeColorAndScore(float toRedTime, float redWaitBlueTime, float toBlueTime, int score) {
			FitnessGameLogical.instance.changeColorAndScore(toRedTime, redWaitBlueTime, toBlueTime, score);
		}

		public void changeColor(float toRedTime, float redWaitBlueTime, float toBlueTime) {
			FitnessGameLogical.instance.changeColor(toRedTime, redWaitBlueTime, toBlueTime);
		}
		
		//更新分
		public void changeScore(int score){
			FitnessGameLogical.instance.SetScore(score);
		}

		public void ClearLoading() {
			// A zero duration makes this reset take effect at once, with no animation.
			FitnessGaming.instance.TweenProgressBar(0, 0.001f);
		}

		public bool callPause() {
			return FitnessPause.instance.IsPause();
		}

		public void call_result(){
			FitnessGaming.instance.GameEnd();
		}
		
		public void addPhoto()
		{
			FitnessGameLogical.instance.ScreenShot();
		}
	}
}
