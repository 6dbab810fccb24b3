using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Mobile/Constrain/BillBordConstrain")]
public class BillBordConstrain : MonoBehaviour
{
	public bool _flip = false;
	
	void LateUpdate()
	{
		if(Camera.main)
		{
			//Cameraがメインで動いているようならこれでOK
			transform.forward = Camera.main.transform.forward*-1;
			if(_flip)
			{
				// Flipping right after setting forward mirrors the sprite sideways; forward then
				// points away from the camera.
				transform.right *= -1;
			}
		}
		else
		{
			//アクティブなカメラが無いなら、再生中かどうか見て処理する
			if(Camera.allCameras != null)
			{
				// Only the first camera with a playing animation is used.
				foreach(Camera c in Camera.allCameras)
				{
					if(c != null && c.animation != null && c.animation.isPlaying)
					{
						transform.forward = c.transform.forward*-1;
						if(_flip)
						{
							transform.right *= -1;
						}
						break;
					}
				}
			}
		}
	}
}
