using UnityEngine;

/// <summary>
/// On a ball's bottom-left or bottom-right slot trigger: isTouchBall is true while a ball sits in
/// that slot. C_Scan and CloneBall set and clear it.
/// </summary>
public class C_AvoidBottomLR : MonoBehaviour
{
    public bool isTouchBall;
}
