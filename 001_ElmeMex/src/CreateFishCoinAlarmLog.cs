using UnityEngine;

/// <summary>
/// Log of the coin-creation alarms of the aquarium's fish, kept by AquariumPlay.
/// </summary>
public class CreateFishCoinAlarmLog : MonoBehaviour
{
}
