/*
 * Registers each instance with SEUIManager.shared under its type in Awake, so type must be set
 * beforehand.
 */
using UnityEngine;

public class SEUIBase : MonoBehaviour
{	
	protected SEUIType	type;
	
	public	virtual		void		RemoveAllControlObject ()
	{
	}
	
	protected	virtual		void		Awake ()
	{
		SEUIManager.shared.AddUI (type, this);
	}
	
	protected	virtual		void		OnDestroy ()
	{
		if (BF2Global.bOnApplicationQuit == true)
			return;
	}
}
