/*
 * At Start, moves this object to curCamera's world point under viewPoint; if relativeHeight is not
 * -1, y becomes 1 - relativeHeight/750.
 */
using UnityEngine;

public class ScreenAdapt : MonoBehaviour {

	public Camera curCamera;//新增camera需要在这里添加进来
	public Vector3 viewPoint ;
	public int relativeHeight = -1;//相对屏幕高度，不随ui大小变化
	public void Start(){
		if(relativeHeight!=-1){
			float actualHeight = relativeHeight*1f*Screen.height/750;
			viewPoint =  new Vector3(viewPoint.x, 1- actualHeight/Screen.height) ;
		}

		Vector3 pos = curCamera.ViewportToWorldPoint(viewPoint);
		this.transform.position = pos;
	}
}
