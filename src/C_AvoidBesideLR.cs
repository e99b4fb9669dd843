using UnityEngine;

/// <summary>
/// On a ball's beside-left or beside-right slot trigger: isTouchBall is true while a ball sits in
/// that slot. C_Scan and CloneBall set and clear it.
/// </summary>
public class C_AvoidBesideLR : MonoBehaviour
{
    public bool isTouchBall;
}
