/*
 * Declares a MonoBehaviour with no members; it imports the Facebook SDK namespace.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

using Facebook.Unity;


public class ShareFB : MonoBehaviour
{
}
