using UnityEngine;

public class FBPageLike : MonoBehaviour
{
	void OnClick()
	{
		Application.OpenURL("fb://profile/000000000000000");
	}
}
