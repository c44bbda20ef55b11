/*
 * Shared base for the puzzle masters: holds the solved flag and keeps the linked indicator light's
 * state and colour in step with it.
 */
using UnityEngine;

public abstract class PuzzleBase : MonoBehaviour
{
    public bool solved = false;
    public IndicatorLight indicatorLight;

    public void SetSolvedState(bool? newState = null)
    {
        if (newState != null)
        {
            this.solved = (bool)newState;
        }
        else
        {
            solved = !solved;
        }
        
        indicatorLight.state = solved;
        indicatorLight.SetColour();
    }
}
