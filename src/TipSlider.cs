/*
 * Flow step that shows a paged tip slider, scaled to the screen aspect, on first run or whenever
 * forceShow is set; otherwise it skips straight to the next step. Leaving the step clears the
 * first-run flag, and the page buttons move the centred page by one.
 */
using UnityEngine;

public class TipSlider : LogicalFlowAction {

    public GameObject scaleRoot;
    public UICenterOnChild center;
    public bool forceShow = true;
	public override void OnEnter() {
		base.OnEnter();

        if (forceShow || GameConfig.firstRun) {
            // The scale is the aspect relative to 16:9; for example, an aspect of 4/3 gives 0.75.
            float sx = BrarezaSetting.Aspect / (16f / 9f);
            scaleRoot.transform.localScale = Vector3.one * sx;
        } else {
            GoNext();
        }
	}
    
    public override void OnExit() {
        GameConfig.firstRun = false;
        base.OnExit();
    }

    /// <summary>
    /// The page s steps away; paging past the first or last page stays on it.
    /// </summary>
    Transform getSibling(Transform c, int s) {
        return c.parent.GetChild(Mathf.Clamp(c.GetSiblingIndex() + s, 0, c.parent.childCount - 1));
    }

    public void PrevPage() {
        Transform t = getSibling(center.centeredObject.transform, -1);
        center.CenterOn(t);
    }

    public void NextPage() {
        Transform t = getSibling(center.centeredObject.transform, 1);
        center.CenterOn(t);
    }
}
