/*
 * Picks the coin slot material, local position and scale once, in Awake, from the selected driver
 * index. Indices 0, 1 and 2 map to the 8, 10 and 12 sets, and 3 and 4 share the 14 set. Any other
 * value only logs an error and leaves the holder as it is.
 */
using UnityEngine;
public class CoinHolderSelectedDriverSizeChanger : MonoBehaviour {

    public Material coinSlots8;
    public Material coinSlots10;
    public Material coinSlots12;
    public Material coinSlots14;
    public Vector3 coinHolder8Position;
    public Vector3 coinHolder8Size;
    public Vector3 coinHolder10Position;
    public Vector3 coinHolder10Size;
    public Vector3 coinHolder12Position;
    public Vector3 coinHolder12Size;
    public Vector3 coinHolder14Position;
    public Vector3 coinHolder14Size;

    void Awake () {

        switch (GameManager.getSelectedDriver())
        {
            case 0:
				this.renderer.material = coinSlots8;
                this.transform.localPosition = coinHolder8Position;
                this.transform.localScale = coinHolder8Size;
                break;
            case 1:
				this.renderer.material = coinSlots10;
                this.transform.localPosition = coinHolder10Position;
                this.transform.localScale = coinHolder10Size;
                break;
            case 2:
				this.renderer.material = coinSlots12;
                this.transform.localPosition = coinHolder12Position;
                this.transform.localScale = coinHolder12Size;
                break;
            // Drivers 3 and 4 fall through to the same 14-slot layout.
            case 3:
            case 4:
				this.renderer.material = coinSlots14;
                this.transform.localPosition = coinHolder14Position;
                this.transform.localScale = coinHolder14Size;
                break;
            default:
			Debug.Log("Driver Error!");
                break;
        }	
	}
	
}
