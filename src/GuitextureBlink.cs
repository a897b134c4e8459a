/*
 * After delay seconds, moves the TextMesh alpha back and forth between alphaMax and alphaMin each
 * frame until stopBlinking is called or the text is gone.
 */
using UnityEngine;
using System.Collections;

public class GuitextureBlink : MonoBehaviour {
	
	public float 		alphaMin;
	public float 		alphaMax;
	public float 		delay;
	public float 		periodInSecond;
	
	private bool 		isBlinking;
	
	public TextMesh 	texture;
	
	void Start () {
		Invoke("BlinkInvoker", delay);
	}
	
	void BlinkInvoker() {
		isBlinking = true;
		StartCoroutine(Blink());
	}
	
	IEnumerator Blink(){
		while(isBlinking){
			if(texture) {
				Color color = texture.color;
				// PingPong runs from 0 to periodInSecond and back, which maps to alphaMax and
				// alphaMin; with min 0.2, max 1 and period 2, at time 1 the alpha is 0.6.
				float alpha = alphaMax - (Mathf.PingPong(Time.time, periodInSecond)) * (alphaMax - alphaMin) / (periodInSecond);
				texture.color = new Color(color.r, color.g, color.b, alpha);
				yield return null;
			}
			else break;
		}
	}
	
	public void stopBlinking(){
		isBlinking = false;
	}
	
	public void startBlinking(){
		BlinkInvoker();
	}
	
}
