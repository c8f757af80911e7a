/*
 * Once at start, moves this object 140 units left and 75 up locally when DeviceSettings.IsIphoneX
 * is set.
 */
using UnityEngine;

public class ShareButtonPositionX : MonoBehaviour 
{
	void Start () 
	{
		if (DeviceSettings.IsIphoneX)
		{
			transform.localPosition = new Vector3(transform.localPosition.x - 140, transform.localPosition.y + 75, transform.localPosition.z);
		}
	}
}
