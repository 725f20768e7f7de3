/*
 * Two plain data holders: Actionbase pairs an active flag, reset group ID lists and ending
 * ActionProperty entries with conditions; PropAction pairs ActionProperty entries with conditions.
 */
using System.Collections.Generic;


public class Actionbase
{
    public bool Active;
    public List<int> ResetGroupID = new List<int>();
	public List<List<int>> ResetGroupIDs = new List<List<int>>();
	public List<ActionProperty> endingAction = new List<ActionProperty>();
	public List<mainctrl.Condition> condition = new List<mainctrl.Condition>();
}

public class PropAction
{
	public List<ActionProperty> ap = new List<ActionProperty>();
	public List<mainctrl.Condition> condition = new List<mainctrl.Condition>();
}
