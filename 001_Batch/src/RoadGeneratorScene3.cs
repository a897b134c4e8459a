using UnityEngine;

/// <summary>
/// This component has no fields or behaviour; attaching it does nothing.
/// </summary>
public class RoadGeneratorScene3 : MonoBehaviour {
		
}
