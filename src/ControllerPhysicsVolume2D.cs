/*
 * Component that only holds a ControllerParameters2D set, editable in the Inspector.
 */
using UnityEngine;

public class ControllerPhysicsVolume2D : MonoBehaviour
{
	public ControllerParameters2D Parameters;
}
