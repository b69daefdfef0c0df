/*
 * Builds and moves the aquarium's total-point text. It is created right-aligned in the current GUI
 * at x = screen center minus 30 and y = -290, which is the shown position; the hidden position is
 * y = -360. Show and Hide slide between these positions with a transition of 0.5. The Immediate
 * variants cancel any running transition on the text before snapping, so an earlier slide can't
 * override them.
 */
using System.Collections.Generic;
using UnityEngine;

public class AquariumTotalPoint
{
    private SETextMesh_Play txtAquariumTotalPoint;

    public AquariumTotalPoint()
    {
        txtAquariumTotalPoint = SETextMesh_Play.CreateTextMeshPlay(BF2Global.shared.GetCurrentGUICustum(), 404040100);
        txtAquariumTotalPoint.SetRightCenterAlignment();
        txtAquariumTotalPoint.SetPosition(new Vector2((BF2Screen.center.x - 30.0f), -290.0f));
    }

    public void SetAquariumTotalPoint(ulong aquariumTotalPoint)
    {
        // The "n0" format gives group separators and no decimals for the current culture; in an
        // en-US culture, 1234567 becomes "1,234,567".
        txtAquariumTotalPoint.textMesh.SetText(BF2Table.shared.GetElement_STRING(404040100).AppendFormat(0, aquariumTotalPoint.ToString("n0")));
    }

    public void ShowAquariumTotalPoint()
    {
        PlayObjectTransitionPosition.CreateTransition(txtAquariumTotalPoint, new Vector2((BF2Screen.center.x - 30.0f), -290.0f), 0.5f);
    }

    public void HideAquariumTotalPoint()
    {
        PlayObjectTransitionPosition.CreateTransition(txtAquariumTotalPoint, new Vector2((BF2Screen.center.x - 30.0f), -360.0f), 0.5f);
    }

    public void ShowAquariumTotalPointImmediate()
    {
        if (PlayObjectTransitionManager.shared.IsContain(txtAquariumTotalPoint) == true)
            PlayObjectTransitionManager.shared.Remove(txtAquariumTotalPoint);

        txtAquariumTotalPoint.SetPosition(BF2Screen.center.x - 30.0f, -290.0f);
    }

    public void HideAquariumTotalPointImmediate()
    {
        if (PlayObjectTransitionManager.shared.IsContain(txtAquariumTotalPoint) == true)
            PlayObjectTransitionManager.shared.Remove(txtAquariumTotalPoint);

        txtAquariumTotalPoint.SetPosition(BF2Screen.center.x - 30.0f, -360.0f);
    }
}
