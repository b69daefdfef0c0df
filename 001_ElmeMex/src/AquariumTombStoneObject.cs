/*
 * Holds a tombstone's animation and level and tests whether a touch lands on it. A touch counts
 * only when BF2Math.InRange accepts the level for the range 0 to 5, so the default -1 never
 * matches, and only when the animation reports a boundary rectangle containing the point.
 * CalculateMoney returns true when the coin balance minus the cost is not negative.
 */
using UnityEngine;

public class AquariumTombStoneObject : MonoBehaviour
{
    private AnimationPlay objTombStoneAniPlay;
    private int levelTombStone = -1;

    public AnimationPlay ObjTombStoneAniPlay
    {
        get { return objTombStoneAniPlay; }
        set { objTombStoneAniPlay = value; }
    }

    public int LevelTombStone
    {
        get { return levelTombStone; }
        set { levelTombStone = value; }
    }

    public bool IsTouchTombStone(Vector2 touchPos)
    {
        if (BF2Math.InRange(LevelTombStone, 0, 5))
        {
            SERect rt;
            if (objTombStoneAniPlay.GetBoundaryRect(out rt) == false) return false;

            return rt.PtInRect(touchPos);
        }

        return false;
    }

    public bool CalculateMoney(int UseCoin)
    {
        //코인 비용 계산
        if ((UserProfileInfo.shared.GetCoin() - UseCoin) >= 0)
            return true;
        else
            return false;
    }
}
