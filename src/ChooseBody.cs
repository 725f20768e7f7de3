/*
 * Lets the player pick a body area, a training goal for it and a duration, then continues the
 * logical flow. Start fills parallel lookup tables. The button handlers cycle indices through them
 * with wraparound and write the chosen code into the static FitnessGameLogical.exerciseMode, and
 * OnStartGame hides the panel and calls GoNext.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseBody : LogicalFlowAction 
{

    /// <summary>
    /// Indices into bodys, the current entry's function/code arrays, and timeStrings.
    /// </summary>
    int bodyCount = 0, functionCount = 0,timeCount=0;
    public Text bodyText, functionText, timeText;

    string nameCode;
    public int time = 2;

    public GameObject chooseUI;
    string[] timeStrings;
	struct Choices
	{
        public string bodyname;
        public string[] function;
        /// <summary>
        /// Parallel to function: the same index picks the label shown and the code stored.
        /// </summary>
        public string[] code;
	}
	Choices[] bodys;

    public override void OnEnter()
    {
        base.OnEnter();
        // With no exercise mode set, the step is skipped without showing the panel.
        if (FitnessGameLogical.exerciseMode == string.Empty)
        {
            GoNext();
            return;
        }
        chooseUI.gameObject.SetActive(true);
    }

    // Use this for initialization
    void Start ()
	{
        // Overrides any Inspector value; time stays 2 until a time button is pressed.
        time = 2;
        timeStrings = new string[] { "15", "30", "45", "60", "75" };
        bodys = new Choices[] {
            new Choices(){ bodyname= "全身",function= new [] { "燃烧" } ,code= new [] {"TB","TA"} },
            new Choices(){ bodyname= "手臂",function= new [] { "燃烧","力量" } ,code= new [] {"AB","AS"} },
            new Choices(){ bodyname= "肩部",function= new [] { "力量","塑形" } ,code= new [] {"SS","ST"} },
            new Choices(){ bodyname= "胸部",function= new [] { "燃脂","力量" } ,code= new [] {"CB","CS"} },
            new Choices(){ bodyname= "背部",function= new [] { "力量","塑形" } ,code= new [] {"BS","BT"} },
            new Choices(){ bodyname= "腹部",function= new [] { "燃烧","力量" } ,code= new [] {"TB","TS"} },
            new Choices(){ bodyname= "臀部",function= new [] { "燃烧","力量","塑形" } ,code= new [] {"GB","GS","GT"} },
            new Choices(){ bodyname= "腿部",function= new [] { "燃烧","力量","塑形" } ,code= new [] {"LB","LS","LT"} },
        };


        // Only the labels are set here; exerciseMode is not written until a body or function
        // button is pressed.
        bodyText.text = bodys[0].bodyname;
        functionText.text = bodys[0].function[0];

    }

    public void OnRightChangeBody()
    {
        // Wraps forward, e.g. index 7 of 8 entries becomes 0.
        bodyCount = (bodyCount + 1) % bodys.Length;
        bodyText.text = bodys[bodyCount].bodyname;
        functionText.text = bodys[bodyCount].function[0];
        // Reset because the new body may have fewer functions than the old index allows.
        functionCount = 0;
        nameCode = bodys[bodyCount].code[0];

        Debug.Log(nameCode);
        FitnessGameLogical.exerciseMode = nameCode;

    }

    public void OnLeftChangeBody()
    {
        // C# % keeps the sign, so 0 gives (0 - 1) % 8 = -1, which the next line turns into 7.
        bodyCount = (bodyCount - 1) % bodys.Length;
        if (bodyCount<0) { bodyCount = bodys.Length - 1; }
        bodyText.text = bodys[bodyCount].bodyname;
        functionText.text = bodys[bodyCount].function[0];

        functionCount = 0;
        nameCode = bodys[bodyCount].code[0];
        Debug.Log(nameCode);
        FitnessGameLogical.exerciseMode = nameCode;
    }


    public void OnRightChangeFunction()
    {
        // Wraps within the current body's options, e.g. 2 of 3 becomes 0.
        functionCount = (functionCount + 1) % bodys[bodyCount].function.Length;
        functionText.text = bodys[bodyCount].function[functionCount];
        nameCode = bodys[bodyCount].code[functionCount];
        Debug.Log(nameCode);
        FitnessGameLogical.exerciseMode = nameCode;
    }

    public void OnLeftChangeFunction()
    {
        functionCount = (functionCount - 1) % bodys[bodyCount].function.Length;
        if (functionCount < 0) { functionCount = bodys[bodyCount].function.Length - 1; }
        functionText.text = bodys[bodyCount].function[functionCount];
        nameCode = bodys[bodyCount].code[functionCount];
        Debug.Log(nameCode);
        FitnessGameLogical.exerciseMode = nameCode;
    }


    public void OnRightChangeTime()
    {
        timeCount = (timeCount + 1) % timeStrings.Length;
        timeText.text = timeStrings[timeCount];
        // The text comes from timeStrings, so it always parses, e.g. "45" gives 45.
        time = System.Int32.Parse(timeText.text);
        Debug.Log(time);
    }


    public void OnLeftChangeTime()
    {
        // From 0 this gives -1, which becomes 4, the last of the five durations.
        timeCount = (timeCount - 1) % timeStrings.Length;
        if (timeCount < 0) { timeCount = timeStrings.Length - 1; }
        timeText.text = timeStrings[timeCount];
        time = System.Int32.Parse(timeText.text);
        Debug.Log(time);
    }

    public void OnStartGame()
    {
        // The panel is hidden before the flow moves on.
        chooseUI.gameObject.SetActive(false);
        GoNext();
    }
}
