/*
 * Shows the sprite for a selected id and enables the collider, or clears the sprite for a negative
 * id.
 */
using UnityEngine;

public class SelectedTexture : MonoBehaviour
{
	public SpriteRenderer renderer;
	public Sprite[] sprites;

	void Start ()
	{
		// Starts with no sprite and a disabled collider until SetSelectedTexture receives a valid
		// id.
		collider.enabled = false;
		renderer.sprite = null;

	}

	public void SetSelectedTexture (int id)
	{
		// A negative id clears the sprite but leaves the collider enabled if an earlier call
		// enabled it; a non-negative id must be within sprites.
		if (id >= 0) {
			renderer.sprite = sprites[id];
			collider.enabled = true;
		} else {
			renderer.sprite = null;
		}
	}
}
