/*
 * Recolors coins by how far along z they are, using two materials that every coin shares through
 * static fields. The first coin's Awake builds the pair from its own material and a copy, tinted
 * with the first two palette colors. When a coin comes into view, its distance picks a band on a
 * logarithmic scale. The current band and the next one use the two materials, and reaching a
 * further band swaps them and retints one with a later palette color. The flag stops a coin from
 * rechecking until it has left view.
 */
using UnityEngine;

public class ChangeCoinColor : MonoBehaviour 
{
	bool materialChanged;
	public static int colorChangeDistance = 500;
	float goldenRatio = 1.618f;
	
	/// <summary>
	/// About 1/255, used to turn 0 to 255 byte channels into 0 to 1 shader values.
	/// </summary>
	float OneDivide255 = 0.0039f;
	
	static Material[] sharedCoinMaterials = null;
	static int baseIndex=0;
	
	public static Color32[] coinColors=new Color32[]
	{
		new Color32(250,0,0,255),
		new Color32(235,0,94,255),
		new Color32(237,0,189,255),
		new Color32(186,0,233,255),
		new Color32(96,0,239,255),
		new Color32(0,0,239,255),
		new Color32(0,101,253,255),
		new Color32(0,199,250,255),
		new Color32(0,252,202,255),
		new Color32(0,249,100,255),
		new Color32(0,252,0,255),
		new Color32(100,250,0,255),
		new Color32(203,255,0,255),
		new Color32(255,204,0,255),
		new Color32(255,102,0,255)
	};
	
	
	static Material createdMaterial;


	void Awake () 
	{
		if(sharedCoinMaterials == null)
		{
			sharedCoinMaterials = new Material[2];
			
			sharedCoinMaterials[0] = renderer.sharedMaterial;
			sharedCoinMaterials[1] = new Material( renderer.sharedMaterial);
			
			Vector4 newColor = Vector4.zero;
			newColor.x = coinColors[0].r*OneDivide255;
			newColor.y = coinColors[0].g*OneDivide255;
			newColor.z = coinColors[0].b*OneDivide255;
			newColor.w = coinColors[0].a*OneDivide255;
			
			sharedCoinMaterials[0].SetVector("_echoRGBA", newColor);
			
			newColor.x = coinColors[1].r*OneDivide255;
			newColor.y = coinColors[1].g*OneDivide255;
			newColor.z = coinColors[1].b*OneDivide255;
			newColor.w = coinColors[1].a*OneDivide255;
			
			sharedCoinMaterials[1].SetVector("_echoRGBA", newColor);

			
			// Kept so OnDestroy destroys the material built here rather than the asset's own.
			createdMaterial = sharedCoinMaterials[1];
		}
	}
	
	void Update () 
	{
		if (!materialChanged) 
		{	
			if(renderer.isVisible)
				ChangeColor ();
		} 
		else 
		{
			if(!renderer.isVisible)
				materialChanged=false;
		}
	}

	void ChangeColor () 
	{
		float z = transform.position.z;
		
		// Coins at or before this distance keep their material and stay unmarked, so they are
		// checked again every frame while visible.
		if(z>colorChangeDistance) 
		{
			// The band is floor(log base 1.618 of z/500). For z 1000, log(2) is about 1.44, so
			// band 1; for z 2000, log(4) is about 2.88, so band 2.
			z/=colorChangeDistance;			
			z = Mathf.Log(z,goldenRatio);			
			int q = Mathf.FloorToInt(z);

			
			if(q==baseIndex)
				renderer.sharedMaterial = sharedCoinMaterials[0];
			else if(q==(baseIndex+1))
				renderer.sharedMaterial = sharedCoinMaterials[1];
			else if(q>(baseIndex+1))
			{
				q %= coinColors.Length;
				
				baseIndex = (baseIndex+1)%coinColors.Length;
				
				// The old next material becomes the current one, and the old current one is reused
				// as the new next, tinted with the palette color for q wrapped to the palette
				// length.
				Material oldMat = sharedCoinMaterials[0];
				sharedCoinMaterials[0] = sharedCoinMaterials[1];
				sharedCoinMaterials[1] = oldMat;
				
				Vector4 newColor = Vector4.zero;
				newColor.x = coinColors[q].r*OneDivide255;
				newColor.y = coinColors[q].g*OneDivide255;
				newColor.z = coinColors[q].b*OneDivide255;
				newColor.w = coinColors[q].a*OneDivide255;
		
				sharedCoinMaterials[1].SetVector("_echoRGBA", newColor);

				
				renderer.sharedMaterial = sharedCoinMaterials[1];
			}
			
			materialChanged = true;	
		}
	}
	
	/// <summary>
	/// Clears the statics so that the next coin to wake rebuilds the pair from scratch.
	/// </summary>
	void OnDestroy()
	{
		Destroy(createdMaterial);
		sharedCoinMaterials = null;
		baseIndex=0;
	}

} //****END OF CLASS
