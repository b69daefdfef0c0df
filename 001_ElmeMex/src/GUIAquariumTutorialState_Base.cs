/*
 * Gives default, empty hooks for the aquarium tutorial steps. Each subclass's StateOn writes its
 * step into the static enStateType, so that field shows the step entered most recently, and steps
 * move on by handing a new instance to AquariumTutorial.shared.SetActionState.
 */
using UnityEngine;

public class GUIAquariumTutorialState_Base
{
    public static TUTORIAL_STATE_TYPE enStateType = TUTORIAL_STATE_TYPE.INIT;

    //-------------------------------------------------------------------------
    public virtual void	FixedUpdate()
    {
    
    }

    //-------------------------------------------------------------------------
    public virtual void StateOn()
    {
    
    }

    //-------------------------------------------------------------------------
    public virtual void StateOff()
    {
    
    }

    //-------------------------------------------------------------------------
    public virtual bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        return false;
    }
}
