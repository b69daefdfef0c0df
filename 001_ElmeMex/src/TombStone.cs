/*
 * Keeps a list of caught fish for one tombstone, with its animation and a text mesh that shows the
 * list's count. Removing a fish refreshes the count and clears the whole tombstone once the list
 * is empty. The text is created lazily and only while an animation is set. It sits below the
 * animation's position.
 */
using System;
using System.Collections.Generic;


public class TombStone
{
    AnimationPlay tombStoneAniPlay;

    List<CatchedFishInfo> listFishInfo = new List<CatchedFishInfo>();
    public bool ContainFishBySN( UInt64 sn )
    {
        foreach ( CatchedFishInfo var in listFishInfo )
        {
            if ( var.sn == sn )
                return true;
        }
        return false;
    }


    public AnimationPlay TombStoneAniPlay
    {
        get { return tombStoneAniPlay; }
        set { tombStoneAniPlay = value; }
    }

    public List<CatchedFishInfo> ListFishInfo
    {
        get { return listFishInfo; }
        set { listFishInfo = value; }
    }

    SETextMesh_Play textFishCount;

    public CatchedFishInfo GetLastFishInfo()
    {
        // Throws on an empty list.
        return listFishInfo[listFishInfo.Count - 1];
    }

    public void Clear()
    {
        // Both objects are destroyed and set to null. Until a new animation is assigned,
        // SetTextCount returns early.
        if ( textFishCount != null )
        {
            textFishCount.Destroy();
            textFishCount = null;
        }
        if ( tombStoneAniPlay != null )
        {
            tombStoneAniPlay.Destroy();
            tombStoneAniPlay = null;
        }
        listFishInfo.Clear();
    }

    public void DelTombStoneFishBySN( UInt64 sn )
    {
        // Only the first matching entry is removed. The break is needed because changing the list
        // inside a foreach would throw on the next iteration.
        foreach ( CatchedFishInfo var in listFishInfo )
        {
            if ( var.sn == sn )
            {
                listFishInfo.Remove( var );
                break;
            }
        }

        // Runs before the empty check, so the last removal briefly sets the text to "0" before
        // Clear destroys it.
        SetTextCount();

        if ( listFishInfo.Count == 0 )
            Clear();
    }

    public void SetTextCount()
    {
        if ( tombStoneAniPlay == null )
            return;

        if ( textFishCount == null )
            textFishCount = SETextMesh_Play.CreateTextMeshPlay( AquariumLayer.shared.GetPlayObjectManagerByLayer( BF2STAGE_LAYER.F1_5 ).playObjectOwner, GUIText.GUITEXT404050010 );

        textFishCount.textMesh.SetText( listFishInfo.Count.ToString() );
        AdjustTextPosition();
    }

    public void AdjustTextPosition()
    {
        if ( tombStoneAniPlay != null && textFishCount != null )
        {
            SERect boundaryRect;

            UnityEngine.Vector2 pos = tombStoneAniPlay.GetPosition();
            tombStoneAniPlay.GetBoundaryRect( out boundaryRect );

            // The y value is the position minus the boundary height. A position of (100, 200) with
            // height 40 places the text at (100, 160).
            textFishCount.SetPosition( new UnityEngine.Vector2( pos.x, pos.y - boundaryRect.height ) );
        }
    }
}
