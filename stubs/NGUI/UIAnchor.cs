// Stand-in for NGUI's UIAnchor. The game only holds one in a field (AnchorSizeChangerByDevice)
// and reads nothing of it.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
