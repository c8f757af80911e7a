/*
 * Shows a wind warning for a signed wind force: it lights one of three strength meshes by
 * magnitude, turns the symbol by sign and plays the warning animation, while zero force only hides
 * the direction mesh.
 */
using UnityEngine;
public class WindWarnign : MonoBehaviour {

	public Animator windWarnign;
	public GameObject symbol;
	public MeshRenderer windDirection;
	public MeshRenderer power1;
	public MeshRenderer power2;
	public MeshRenderer power3;
	public int forceTotal;

	public void ShowWarnign (int windforceAmount) {
		
		// reset
		power1.enabled = false;
		power2.enabled = false;
		power3.enabled = false;
		forceTotal = Mathf.Abs (-windforceAmount);

		// wind blows
		if (windforceAmount != 0) {

			// light up the number of arrows
			if (forceTotal < 3) { 
				// Magnitude 1 or 2 lights power1, 3 to 5 power2, 6 or more power3; force -4 lights
				// power2.
				power1.enabled = true;
				} else if (forceTotal >= 3 && forceTotal < 6) {
					power2.enabled = true;
				} else if (forceTotal >= 6) {
					power3.enabled = true;
				}
			
			// wind direction
			if (windforceAmount>0) {
				symbol.transform.localRotation = Quaternion.Euler (-180f, -90f, 0f);
			} else {
				symbol.transform.localRotation = Quaternion.Euler (0f, -90f, 0f);
			}
			
			// animation
			windWarnign.Play("WindWarnign");
			windDirection.enabled = true;
		} else {
			windDirection.enabled = false;
		}
	}
}
