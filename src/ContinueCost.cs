/*
 * When enabled, writes the continue cost into its own GUIText. A cost of zero is shown as a free
 * label in Turkish or English, by the selected language.
 */
using UnityEngine;

public class ContinueCost : MonoBehaviour {   

    private void OnEnable()
    {
        if (GameManager.continueCost == 0)
        {
            if (GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish)
            {
				this.guiText.text = "Bedava";                
            }
            else
            {
                this.guiText.text = "Free";
            }
        }
        else
        {
			this.guiText.text = GameManager.continueCost.ToString();
        }
    }    
}
