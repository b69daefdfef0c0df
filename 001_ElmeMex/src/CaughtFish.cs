/*
 * Holds one caught fish's details together with its new-record, for-selling and treasure-box
 * flags, and converts them into the server's CaughtFishInMap message.
 */
using UnityEngine;

public class CaughtFish
{
    public int count = 1;
    public stUserFishInfo userFishInfo;
    
    public bool bNewRecord;
    public bool bIsForSelling;
    
    public enTREASURE_BOX_TYPE treasureBoxType;
    public bool bIsSyncComplete;

    public CaughtFish()
    {

    }
    public CaughtFish(stUserFishInfo userFishInfo_, bool bNewRecord_, bool bIsForSelling_, enTREASURE_BOX_TYPE treasureBoxType_)
    {
        this.userFishInfo = userFishInfo_;
        this.bNewRecord = bNewRecord_;
        this.bIsForSelling = bIsForSelling_;
        this.treasureBoxType = treasureBoxType_;
    }
    
    /// <summary>
    /// The grade is stored zero-based and sent one-based. Weight and length are multiplied by 100
    /// and truncated, so a weight of 1.234 is sent as 123.
    /// </summary>
    public ElmeMex.Game.BigFish2.CaughtFishInMap GetServerDATA()
    {
        return new ElmeMex.Game.BigFish2.CaughtFishInMap()
        {
            IsForSelling = this.bIsForSelling,
            FishCode = this.userFishInfo.fishID,
            FishGrade = (byte)(userFishInfo.grade + 1),
            Weight = (uint)(userFishInfo.fWeight * 100f),
            Length = (uint)(userFishInfo.fLength * 100f)
        };
    }

}
