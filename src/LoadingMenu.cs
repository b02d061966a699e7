/*
 * Empty component with no behavior of its own.
 */
using UnityEngine;

public class LoadingMenu : MonoBehaviour
{
}
