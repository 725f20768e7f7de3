/*
 * Fills a list row's three labels. The time label shows the number followed by timePerfix, so 30
 * and "min" give "30min".
 */
using UnityEngine;

public class TodayMissionListItem : MonoBehaviour 
{
    public UILabel gameName;
    public UILabel gameLevel;
    public UILabel gameTime;
    public string timePerfix;
    public GameLevel level;

    public void SetItem(string name, string level, int time)
    {
        gameName.text = name;
        gameLevel.text = level;
        gameTime.text = time + timePerfix;
    }
   
}
