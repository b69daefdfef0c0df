/// <summary>
/// Called when the reward popup closes.
/// </summary>
public delegate bool DelegateMethod_Reward_End();
