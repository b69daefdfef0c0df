/*
 * On Awake the component registers itself as shared and builds five style arrays. Each array holds
 * one string-table element per achievement state, so a state's integer value indexes straight into
 * any of them.
 */
using UnityEngine;
using System;

/// <summary>
/// Text styles of the achievement entries, one per enACHIEVEMENT_STATE, taken from the string
/// table styles the achievement reward popup uses.
/// </summary>
public class GUIAchievementList : MonoBehaviour
{
	public static GUIAchievementList shared = null;

	public BF2TableElementString[] tableStyle_Title;
	public BF2TableElementString[] tableStyle_Explain;
	public BF2TableElementString[] tableStyle_CoinPoint;
	public BF2TableElementString[] tableStyle_RewardItem;
	public BF2TableElementString[] tableStyle_RewardItem_Count;

	void Awake()
	{
		shared = this;

		// The size is the largest state value plus one, not the number of states, so gaps in the
		// enum still fit: states 0, 1 and 2 give a size of 3. If no state is non-negative, the
		// arrays stay empty.
		int stateCount = 0;
		foreach(int state in Enum.GetValues(typeof(enACHIEVEMENT_STATE)))
		{
			stateCount = Math.Max(stateCount, state + 1);
		}
		tableStyle_Title			= CreateStyles(stateCount, 410050080u);
		tableStyle_Explain			= CreateStyles(stateCount, 410050090u);
		tableStyle_CoinPoint		= CreateStyles(stateCount, 410040010u);
		tableStyle_RewardItem		= CreateStyles(stateCount, 410040045u);
		tableStyle_RewardItem_Count	= CreateStyles(stateCount, 410040040u);
	}

	static BF2TableElementString[] CreateStyles(int count, uint tableID)
	{
		BF2TableElementString[] styles = new BF2TableElementString[count];
		for(int i = 0; i < count; i++)
		{
			styles[i] = BF2Table.shared.GetElement_STRING(tableID);
		}
		return styles;
	}

	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
		{
			return;
		}
		shared = null;
	}
}
