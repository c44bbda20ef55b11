/*
 * Four facing directions with fixed integer values, from South 0 to East 3.
 */
using UnityEngine;

public enum FacingDirection
{
   South = 0, 
   West = 1,
   North = 2,
   East = 3
}
