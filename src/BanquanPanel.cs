using UnityEngine;

/// <summary>
/// The copyright lines of the login scene.
/// </summary>
public class BanquanPanel : MonoBehaviour
{
}
