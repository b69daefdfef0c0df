/*
 * Creates a fish on demand through public fields polled every FixedUpdate. When fishLevel is a
 * grade from 0 to 4, fishID is nonzero and the fish table has that id, it builds a fish with a
 * random serial number, the maximum weight and length for that grade and the given lifetime. It
 * adds the fish to the current aquarium and starts it on standby if the add returns it. The fields
 * are then reset, so each request runs once. shared holds the instance, set in Awake and cleared
 * in OnDestroy except during application quit.
 */
using UnityEngine;

public class SmartFishCreate : MonoBehaviour
{
    /// <summary>
    /// The MAX default is outside 0 to 4, so nothing is created until a grade is set.
    /// </summary>
    public enFISH_GRADE fishLevel = enFISH_GRADE.MAX;
    public int fishID = 0;

    public int fishLifeTime = 0;

    //-------------------------------------------------------------------------
    public static SmartFishCreate shared = null;

    //-------------------------------------------------------------------------
    void Clear_FishOption()
    {
        fishLevel = enFISH_GRADE.MAX;
        fishID = 0;
        fishLifeTime = 0;
    }

    //-------------------------------------------------------------------------
    void Awake()
    {
        shared = this;
    }

    //-------------------------------------------------------------------------
    void OnDestroy()
    {
        if (BF2Global.bOnApplicationQuit == true)
            return;

        shared = null;
    }

    //-------------------------------------------------------------------------
    void FixedUpdate()
    {
        // Grades 0 to 4 are accepted, and a fishID of 0 means no request.
        if((int)fishLevel >= 0 && (int)fishLevel <= 4 && fishID != 0)
        {
            BF2TableElementFish tableFish = BF2Table.shared.GetElement_FISH((uint)fishID);

            // An unknown id leaves the fields set, so the lookup is retried on every FixedUpdate.
            if(tableFish != null)
            {
                CatchedFishInfo newFish						= new CatchedFishInfo();
                // Random.Range excludes int.MaxValue. Negative ints sign-extend to large ulong
                // values.
                newFish.sn									= (ulong)UnityEngine.Random.Range(int.MinValue, int.MaxValue);
                newFish.userFishInfo.fishID					= (uint)fishID;

                newFish.userFishInfo.grade					= fishLevel;

                newFish.userFishInfo.fWeight				= tableFish.GetWeight((int)fishLevel).max;
                newFish.userFishInfo.fLength				= tableFish.GetLength((int)fishLevel).max;
                newFish.lifeTime							= fishLifeTime;

                CatchedFishInfo fishInfo = UserAquariumInfo.Shared().GetAquariumData().SmartAddCatchedFishAquarium(AquariumPlay.shared.CurrAquariumIndex, newFish);
                // The fish is made active only when the aquarium returns an added entry.
                if(fishInfo != null)
                {
                    AquariumFishObjectManager.shared.StandbyFishActiveStart(fishInfo);
                }
                // The fields are cleared whether or not the add succeeded.
                Clear_FishOption();
            }
        }
    }
}
