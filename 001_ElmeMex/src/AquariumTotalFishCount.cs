/*
 * Builds and moves the on-screen count of fish in the aquarium. The constructor creates a
 * right-aligned text in the current GUI at x = screen center minus 30 and y = 295, which is the
 * shown position; the hidden position is y = 360 at the same x. Show and Hide slide between the
 * two with a transition of 0.5. The Immediate variants first remove any transition still running
 * on the text, so it cannot move the text afterwards, then snap it into place.
 */
using System.Collections.Generic;
using UnityEngine;

public class AquariumTotalFishCount
{
    private SETextMesh_Play txtAquariumTotalFishCount;

    public AquariumTotalFishCount()
    {
        txtAquariumTotalFishCount = SETextMesh_Play.CreateTextMeshPlay(BF2Global.shared.GetCurrentGUICustum(), 404040110);
        txtAquariumTotalFishCount.SetRightCenterAlignment();
        txtAquariumTotalFishCount.SetPosition(new Vector2((BF2Screen.center.x - 30.0f), 295.0f));
    }

    public void SetAquariumTotalFishCount(int totalFishCount, int currentFishCount)
    {
        // String 404040110 receives the current count before the total, for example 12 then 30.
        txtAquariumTotalFishCount.textMesh.SetText(BF2Table.shared.GetElement_STRING(404040110).AppendFormat(0, currentFishCount, totalFishCount));
    }

    public void ShowAquariumTotalFishCount()
    {
        PlayObjectTransitionPosition.CreateTransition(txtAquariumTotalFishCount, new Vector2((BF2Screen.center.x - 30.0f), 295.0f), 0.5f);
    }

    public void HideAquariumTotalFishCount()
    {
        PlayObjectTransitionPosition.CreateTransition(txtAquariumTotalFishCount, new Vector2((BF2Screen.center.x - 30.0f), 360.0f), 0.5f);
    }

    public void ShowAquariumTotalFishCountImmediate()
    {
        // The running slide must be removed first, or it would keep moving the text away from the
        // snapped position.
        if (PlayObjectTransitionManager.shared.IsContain(txtAquariumTotalFishCount) == true)
            PlayObjectTransitionManager.shared.Remove(txtAquariumTotalFishCount);

        txtAquariumTotalFishCount.SetPosition(BF2Screen.center.x - 30.0f, 295.0f);
    }

    public void HideAquariumTotalFishCountImmediate()
    {
        if (PlayObjectTransitionManager.shared.IsContain(txtAquariumTotalFishCount) == true)
            PlayObjectTransitionManager.shared.Remove(txtAquariumTotalFishCount);

        txtAquariumTotalFishCount.SetPosition(BF2Screen.center.x - 30.0f, 360.0f);
    }
}
